using UnityEngine;

/// <summary>
/// Plays the menu and level music on one source and the effects on two more, so a second effect
/// does not cut off the first; sits beside GameManager on its object.
/// </summary>
public class MusicManager : MonoBehaviour
{
	private static MusicManager instance;

	public AudioClip menuMusic;
	public AudioClip levelMusic;

	private AudioSource musicSource;
	private AudioSource fxSource;
	private AudioSource fxSecondSource;

	public static MusicManager Instance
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
		musicSource = gameObject.AddComponent<AudioSource>();
		fxSource = gameObject.AddComponent<AudioSource>();
		fxSecondSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlayMenuMusic()
	{
		PlayMusic(menuMusic);
	}

	public void PlayLevelMusic()
	{
		PlayMusic(levelMusic);
	}

	private void PlayMusic(AudioClip music)
	{
		musicSource.clip = music;
		musicSource.loop = true;
		musicSource.Play();
	}

	public void StopLevelMusic()
	{
		musicSource.Stop();
	}

	public void StartFX(AudioClip clip)
	{
		fxSource.clip = clip;
		fxSource.Play();
	}

	public void StartFXSecond(AudioClip clip)
	{
		fxSecondSource.clip = clip;
		fxSecondSource.Play();
	}

	public void StopFX()
	{
		fxSource.Stop();
		fxSecondSource.Stop();
	}
}
