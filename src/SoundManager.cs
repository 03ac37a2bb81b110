/*
 * Runs a single, scene-persistent sound hub. Awake builds a pool of sourcecounts SFX sources. Each
 * play request takes the first idle source, and the request is dropped if all of them are busy.
 * Volumes come from a GameSetting on DataHolder when that object exists. Music can fade in or out,
 * and fadeOutVolume lets a new track cancel a fade without inheriting its lowered volume. Each
 * scene load stops the pool and the music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class SoundManager : MonoBehaviour
{
	private GameSetting setting;
	/// <summary>
	/// The first Awake sets this, and every caller reaches the manager through it.
	/// </summary>
	public static SoundManager instance = null;
	public float lowPitch = .9f;
	public float highPitch = 1.1f;
	public int sourcecounts = 7;
	public AudioSource musicSource;
	public AudioSource loopsfxSource;
	public AudioSource[] typingSources;
	public AudioClip deadSound;
	public List<AudioSource> sfxSources;
	// The volume a running fade-out started from, or -1 while none runs.
	private float fadeOutVolume = -1f;

	public void PlayDeadSound()
	{
		PlaySingleSFX(deadSound);
	}

	/// <summary>
	/// Plays the first idle typing source with whatever clip that source already holds; if every
	/// typing source is busy, the call is silently skipped.
	/// </summary>
	public void PlayTypingSound()
	{
		foreach (AudioSource source in typingSources)
		{
			if(!source.isPlaying)
			{
				source.Play();
				break;
			}
		}
	}

	public void PlayLoopSFX(AudioClip clip)
	{
		loopsfxSource.clip = clip;
		loopsfxSource.Play();
	}

	public void StopLoopSFX()
	{
		loopsfxSource.Stop();
	}

	public void PlaySingleUISFX(AudioClip clip)
	{
		foreach (AudioSource source in sfxSources)
		{
			if(!source.isPlaying)
			{
				// The pitch is reset because PlaySingleSFX leaves a random pitch on pooled
				// sources.
				source.pitch = 1f;
				source.clip = clip;
				source.Play();
				break;
			}
		}
	}

	/// <summary>
	/// Counts the pool sources that are not playing; for example, 7 sources with 2 playing gives 5.
	/// </summary>
	public int IdleCount()
	{
		int count = 0;
		foreach (AudioSource source in sfxSources)
		{
			if(!source.isPlaying)
			{
				count++;
			}
		}
		return count;
	}

    void Awake()
    {
		if (instance == null)
		{
			instance = this;
			// Only the first instance subscribes, so the scene handler is registered once.
			SceneManager.sceneLoaded += WhenLevelLoaded;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}

        DontDestroyOnLoad(gameObject);

		sfxSources = new List<AudioSource>(sourcecounts);
		for (int i = 0; i < sourcecounts; i++)
		{
			AudioSource newSource = this.gameObject.AddComponent<AudioSource>();
			sfxSources.Add(newSource);
		}
    }

    void Start()
    {
		// Without a DataHolder, the volumes stay at their inspector values.
		if(GameObject.Find("DataHolder"))
		{
			setting = GameObject.Find("DataHolder").GetComponent<GameSetting>();
			SetSeVolume(setting.seVolume);
			SetMusicVolume(setting.musicVolume);
		}
    }

	public void PlaySingleSFX(AudioClip clip)
	{
		// One pitch is drawn per call; with the defaults it lies between 0.9 and 1.1.
		float randomPitch = UnityEngine.Random.Range(lowPitch, highPitch);
		
		foreach (AudioSource source in sfxSources)
		{
			if(!source.isPlaying)
			{
				source.pitch = randomPitch;
				source.clip = clip;
				source.Play();
				break;
			}
		}
	}

	/// <summary>
	/// Sets the volume of the pool, the loop source and the typing sources, but not the music.
	/// </summary>
	public void SetSeVolume(float volume)
	{
		foreach (AudioSource source in sfxSources)
		{
			source.volume = volume;
		}
		loopsfxSource.volume = volume;
		foreach (AudioSource source in typingSources)
		{
			source.volume = volume;
		}
	}

	public void SetMusicVolume(float volume)
	{
		musicSource.volume = volume;
	}

	public void MusicFadeOut()
	{
		StartCoroutine("VolumeFadeOut");
	}

	/// <summary>
	/// Lerps music volume to 0 over 2 seconds, then stops and restores the starting volume so the
	/// next track plays at the normal level; a track played before then ends the fade.
	/// </summary>
	IEnumerator VolumeFadeOut()
	{
		float currentVolume = musicSource.volume;
		fadeOutVolume = currentVolume;
		float startTime = Time.time;
		while (Time.time < startTime + 2f)
		{
			musicSource.volume = Mathf.Lerp(currentVolume, 0f, (Time.time - startTime) / 2f);
			yield return null;
		}

		musicSource.Stop();
		musicSource.volume = currentVolume;
		fadeOutVolume = -1f;
	}

	public void PlaySingleMusic(AudioClip clip, bool fadein, bool isloop)
	{
		// Restores the level from before the fade, so the new track, and any fade-in, starts from
		// the normal volume instead of a partly faded one.
		if (fadeOutVolume >= 0f)
		{
			StopCoroutine("VolumeFadeOut");
			musicSource.volume = fadeOutVolume;
			fadeOutVolume = -1f;
		}
		if (fadein)
		{
			// StartCoroutine runs VolumeFadeIn up to its first yield immediately, so the volume is
			// already 0 when Play starts below.
			StartCoroutine("VolumeFadeIn");
		}
		musicSource.loop = isloop;
		musicSource.clip = clip;
		musicSource.Play();
	}

	/// <summary>
	/// Ramps from 0 back to the volume at call time over 2 seconds, then sets that level.
	/// </summary>
	IEnumerator VolumeFadeIn()
	{
		float currentVolume = musicSource.volume;

		musicSource.volume = 0f;
		float startTime = Time.time;
		while (Time.time < startTime + 2f)
		{
			musicSource.volume = Mathf.Lerp(0f, currentVolume, (Time.time - startTime) / 2f);
			yield return null;
		}
		musicSource.volume = currentVolume;
	}

	/// <summary>
	/// Stops the pool and the music on each scene load; the loop and typing sources keep playing.
	/// </summary>
	void WhenLevelLoaded(Scene scene, LoadSceneMode mode)
	{
		foreach (AudioSource source in sfxSources)
		{
			source.Stop();
		}
		musicSource.Stop();
	}
}
