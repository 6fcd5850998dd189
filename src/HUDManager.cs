using UnityEngine;

/// <summary>
/// Draws the texts GameManager sends by SendMessage; sits beside GameManager on its object. The
/// counters show only between ShowInGameUI and HideInGameUI, the other texts whenever set.
/// </summary>
public class HUDManager : MonoBehaviour
{
	private bool showInGameUI = false;

	private string score = string.Empty;
	private string time = string.Empty;
	private string magicCrystals = string.Empty;
	private string keyDoor = string.Empty;
	private string keyChest = string.Empty;
	private string magicScroll = string.Empty;
	private string gameText = string.Empty;
	private string instructionText = string.Empty;
	private string objectsText = string.Empty;

	private void SetScore(string text)
	{
		score = text;
	}

	private void SetTime(string text)
	{
		time = text;
	}

	private void SetMagicCrystals(string text)
	{
		magicCrystals = text;
	}

	private void SetKeyDoor(string text)
	{
		keyDoor = text;
	}

	private void SetKeyChest(string text)
	{
		keyChest = text;
	}

	private void SetMagicScroll(string text)
	{
		magicScroll = text;
	}

	private void SetGameText(string text)
	{
		gameText = text;
	}

	private void SetInstructionText(string text)
	{
		instructionText = text;
	}

	private void SetObjects(string text)
	{
		objectsText = text;
	}

	private void ShowInGameUI()
	{
		showInGameUI = true;
	}

	private void HideInGameUI()
	{
		showInGameUI = false;
	}

	private void Reset()
	{
		score = string.Empty;
		time = string.Empty;
		magicCrystals = string.Empty;
		keyDoor = string.Empty;
		keyChest = string.Empty;
		magicScroll = string.Empty;
		gameText = string.Empty;
		instructionText = string.Empty;
		objectsText = string.Empty;
	}

	/// <summary>
	/// The HUD's pause button. PauseSession also calls it to pause; pressed again while paused it
	/// resumes and brings the button bar back.
	/// </summary>
	public void HandlePauseButtonOnTouchUpInside()
	{
		if (GameManager.Instance.gameMode == GameManager.GameMode.Playing)
		{
			GameManager.Instance.gameMode = GameManager.GameMode.Paused;
		}
		else if (GameManager.Instance.gameMode == GameManager.GameMode.Paused)
		{
			GameManager.Instance.gameMode = GameManager.GameMode.Playing;
			GameManager.Instance.PlayPauseButtonSound();
		}
	}

	private void OnGUI()
	{
		if (showInGameUI)
		{
			GUI.Label(new Rect(10, 10, 200, 30), "Score " + score);
			GUI.Label(new Rect(10, 40, 200, 30), "Time " + time);
			GUI.Label(new Rect(10, 70, 200, 30), "Crystals " + magicCrystals);
			GUI.Label(new Rect(10, 100, 200, 30), "Door keys " + keyDoor);
			GUI.Label(new Rect(10, 130, 200, 30), "Chest keys " + keyChest);
			GUI.Label(new Rect(10, 160, 200, 30), "Scrolls " + magicScroll);
		}

		// GUI.Label draws nothing for an empty text.
		GUI.Label(new Rect(Screen.width / 2 - 200, 100, 400, 90), gameText);
		GUI.Label(new Rect(Screen.width / 2 - 200, 200, 400, 60), instructionText);
		GUI.Label(new Rect(Screen.width / 2 - 200, 270, 400, 90), objectsText);

		if (GameManager.Instance.showTimeBonusText)
		{
			GUI.Label(new Rect(Screen.width / 2 - 200, 370, 400, 30), "Time Bonus");
		}

		if (GameManager.Instance.gameMode == GameManager.GameMode.Paused)
		{
			GUI.Label(new Rect(Screen.width / 2 - 200, 400, 400, 30), "Paused");
		}
	}
}
