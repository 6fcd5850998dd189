using UnityEngine;
using System.Collections;

/// <summary>
/// An achievement badge: slides in when its achievement is unlocked and out again when
/// GameManager clears the achievement text.
/// </summary>
public class AchievementControl : MonoBehaviour
{
	public Vector3 shownPosition;
	public Vector3 hiddenPosition;

	private float slideSpeedInSeconds = 0.5f;

	public void ShowAchLife()
	{
		StartCoroutine(ShowAchievement());
	}

	public void ShowAchTime()
	{
		StartCoroutine(ShowAchievement());
	}

	public void ShowAchPearl()
	{
		StartCoroutine(ShowAchievement());
	}

	public void ShowAchTrap()
	{
		StartCoroutine(ShowAchievement());
	}

	public void ShowAchObjects()
	{
		StartCoroutine(ShowAchievement());
	}

	public void ShowAchScrolls()
	{
		StartCoroutine(ShowAchievement());
	}

	public void ShowAchScepter()
	{
		StartCoroutine(ShowAchievement());
	}

	public void ShowAchMirror()
	{
		StartCoroutine(ShowAchievement());
	}

	public void ShowAchVase()
	{
		StartCoroutine(ShowAchievement());
	}

	private IEnumerator ShowAchievement()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", shownPosition, "time", slideSpeedInSeconds, "easetype", "linear"));

		// DeleteAchievementText clears the text 2.5 seconds after it is shown.
		yield return new WaitForSeconds(2.5f);

		iTween.MoveTo(gameObject, iTween.Hash("position", hiddenPosition, "time", slideSpeedInSeconds, "easetype", "linear"));
	}
}
