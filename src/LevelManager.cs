using UnityEngine;

/// <summary>
/// Loads the level scenes; sits beside GameManager on its object.
/// </summary>
public class LevelManager : MonoBehaviour
{
	private static LevelManager instance;

	public static LevelManager Instance
	{
		get
		{
			return instance;
		}
	}

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			DestroyImmediate(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// LoadNextLevel's fade callback: the scene of a level is "Level" and its number.
	/// </summary>
	public void NextLevel()
	{
		Application.LoadLevel("Level" + GameManager.Instance.currentLevel);
	}
}
