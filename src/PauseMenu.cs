using UnityEngine;

/// <summary>
/// Turns the pause button into a paused session while a level allows it; sits beside GameManager
/// on its object.
/// </summary>
public class PauseMenu : MonoBehaviour
{
	// Set by GameManager: true once a level has loaded, false while it is being completed or lost.
	public static bool canPause = false;

	private void Update()
	{
		// PauseActivated only raises pauseButton; the press is used up here either way.
		if (GameManager.Instance.pauseButton)
		{
			GameManager.Instance.pauseButton = false;

			if (canPause)
			{
				GameManager.Instance.PauseSession();
			}
		}
	}
}
