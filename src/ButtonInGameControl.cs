using UnityEngine;

/// <summary>
/// The in-game button bar: moved out of the screen while the game is paused or a prompt is shown,
/// and back in afterwards.
/// </summary>
public class ButtonInGameControl : MonoBehaviour
{
	public Vector3 insidePosition;
	public Vector3 outsidePosition;

	private float moveSpeedInSeconds = 0.5f;

	public void MoveOutsideScreen()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", outsidePosition, "time", moveSpeedInSeconds, "easetype", "linear"));
	}

	public void MoveInsideScreen()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", insidePosition, "time", moveSpeedInSeconds, "easetype", "linear"));
	}
}
