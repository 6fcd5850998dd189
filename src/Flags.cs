/// <summary>
/// The PlayerPrefs keys of the saved dress colour and of the unlock of all levels.
/// </summary>
public static class Flags
{
	public const string saveId_activeDressColor = "ActiveDressColor";
	public const string saveId_allLevelsUnlocked = "AllLevelsUnlocked";
}
