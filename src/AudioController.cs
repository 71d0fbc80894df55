/*
 * Keeps one audio object across scenes, with a looping music source and a one-shot sound source,
 * reached through the static Instance property. Instance finds an existing controller, or else
 * instantiates the audio prefab or makes a bare object, adding the component when it is missing.
 * Init keeps the object across scene loads and adds any missing source. The static play methods go
 * through Instance and do nothing when it is null or the clip is null. Delayed menu music runs as
 * one coroutine, which a stop or a new delay cancels.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the menu and level music on one source and the sounds on another. It lives across scenes,
/// made from the Prefabs/Audio/AudioController prefab, or bare when there is none.
/// </summary>
public class AudioController : MonoSingleton<AudioController>
{
	public AudioSource musicSource;
	public AudioSource soundSource;

	public AudioClip menuMusic;
	public AudioClip introSound;
	public AudioClip swapPositionSound;

	/// <summary>
	/// The pending PlayMenuMusicLater coroutine, cleared when it finishes or is stopped, so at most
	/// one delayed start is pending.
	/// </summary>
	private Coroutine delayedMusic;

	public static AudioController Instance
	{
		get
		{
			// Outside play mode nothing is searched or created, so the stored instance, possibly
			// null, is returned.
			if (instance == null && Application.isPlaying)
			{
				instance = FindObjectOfType(typeof(AudioController)) as AudioController;
				if (instance == null)
				{
					GameObject prefab = ResourcesManager.GetAudioPrefab();
					GameObject audio = prefab != null ? Instantiate(prefab) : new GameObject("AudioController");
					instance = audio.GetComponent<AudioController>();
					if (instance == null)
					{
						instance = audio.AddComponent<AudioController>();
					}
				}
			}
			return instance;
		}
	}

	public static void StopMusic()
	{
		if (Instance == null)
		{
			return;
		}
		Instance.StopDelayedMusic();
		Instance.musicSource.Stop();
	}

	public static void PlayMenuMusic()
	{
		if (Instance != null)
		{
			PlayMusic(Instance.menuMusic);
		}
	}

	/// <summary>
	/// The delay is counted in real time, since the menu may be entered while the game is paused.
	/// </summary>
	public static void PlayMenuMusic(float aDelay)
	{
		if (Instance == null)
		{
			return;
		}
		Instance.StopDelayedMusic();
		Instance.delayedMusic = Instance.StartCoroutine(Instance.PlayMenuMusicLater(aDelay));
	}

	public static void PlayMusic(AudioClip aClip)
	{
		if (Instance == null || aClip == null)
		{
			return;
		}
		AudioSource source = Instance.musicSource;
		// A clip that is already playing is left alone, so a repeated call does not restart it.
		if (source.isPlaying && source.clip == aClip)
		{
			return;
		}
		source.clip = aClip;
		source.loop = true;
		source.Play();
	}

	public static void PlaySound(AudioClip aClip, float aVolume)
	{
		if (Instance == null || aClip == null)
		{
			return;
		}
		Instance.soundSource.PlayOneShot(aClip, aVolume);
	}

	public static void PlayIntroSound()
	{
		if (Instance != null)
		{
			PlaySound(Instance.introSound, 1.0f);
		}
	}

	public static void PlaySwapPositionSound()
	{
		if (Instance != null)
		{
			PlaySound(Instance.swapPositionSound, 1.0f);
		}
	}

	protected override void Init()
	{
		DontDestroyOnLoad(gameObject);
		if (musicSource == null)
		{
			musicSource = gameObject.AddComponent<AudioSource>();
		}
		if (soundSource == null)
		{
			soundSource = gameObject.AddComponent<AudioSource>();
		}
	}

	private IEnumerator PlayMenuMusicLater(float aDelay)
	{
		yield return StartCoroutine(Utilities.WaitForSeconds(aDelay));
		// Cleared before playing, so a later StopDelayedMusic does not stop a finished coroutine.
		delayedMusic = null;
		PlayMenuMusic();
	}

	private void StopDelayedMusic()
	{
		if (delayedMusic != null)
		{
			StopCoroutine(delayedMusic);
			delayedMusic = null;
		}
	}
}
