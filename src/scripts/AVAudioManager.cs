/*
 * Plays sound effects, a looped sound and music through one scene instance reached by static
 * methods. Start loads every AudioClip under the Resources folders "Sounds" and "Music" into
 * name-keyed tables. It also adds three AudioSources, one each for one-shot sounds, the looped
 * sound and music, with volumes from PlayerData. Each static call first checks for the instance,
 * and when none exists it loads the "AudioManager" prefab; most methods then drop the call.
 */
using UnityEngine;
using System.Collections.Generic;

public class AVAudioManager : MonoBehaviour
{
	private static AVAudioManager m_Instance = null;
	
	private AudioSource m_SoundSource;
	private AudioSource m_LoopedSource;
	private AudioSource m_MusicSource;

	/// <summary>
	/// Keyed by asset name. LoadData fills these in Start, so lookups made before Start find
	/// nothing.
	/// </summary>
	private Dictionary<string, AudioClip> m_SoundClips = new Dictionary<string, AudioClip>();
	private Dictionary<string, AudioClip> m_MusicClips = new Dictionary<string, AudioClip>();

	/// <summary>
	/// Holds music asked for while the instance existed but Start had not yet created the music
	/// source. Start plays it and clears it.
	/// </summary>
	private string m_MusicRequested = string.Empty;
	
	// Use this for initialization
	void Awake ()
	{

		m_Instance = this;
	}
	
	void Start()
	{
		LoadData("Sounds", m_SoundClips);
		LoadData("Music", m_MusicClips);
		if (m_SoundSource == null)
		{
			m_SoundSource = gameObject.AddComponent<AudioSource>();
		}
		if (m_MusicSource == null)
		{
			m_MusicSource = gameObject.AddComponent<AudioSource>();
		}
		if (m_LoopedSource == null)
		{
			m_LoopedSource = gameObject.AddComponent<AudioSource>();
		}
		m_SoundSource.volume = PlayerData.AudioSoundVolume;
		m_LoopedSource.volume = PlayerData.AudioSoundVolume;
		m_MusicSource.volume = PlayerData.AudioMusicVolume;

		if (m_MusicRequested != string.Empty)
		{
			Debug.Log ("Playing requested music: " + m_MusicRequested);
			PlayMusic(m_MusicRequested);
			m_MusicRequested = string.Empty;
		}
	}

	void OnDestroy()
	{
		// Clearing the instance makes the next static call load the prefab again.
		m_Instance = null;
	}
	#region Static Controls
	/// <summary>
	/// Returns false after loading the prefab, so callers that test the result skip their request
	/// even if an instance now exists.
	/// </summary>
	static bool CheckInstance()
	{
		if (m_Instance == null)
		{
			InstantiateAudioManager();
			return false;
		}
		return true;
	}

	static void InstantiateAudioManager()
	{
		AVUtility.LoadPrefab("AudioManager");
	}
	#endregion
	
	#region Private methods
	private void LoadData(string folder, Dictionary<string, AudioClip> dictionary)
	{
		// Two clips with the same name make Dictionary.Add throw.
		Object[] clipObjects = Resources.LoadAll(folder, typeof(AudioClip));
		if (clipObjects != null)
		{
			foreach(Object o in clipObjects)
			{
				if(o is AudioClip)
				{
					dictionary.Add(o.name, o as AudioClip);
				}
			}
		}
	}
	#endregion
	
	#region Static Audio Methods
	/// <summary>
	/// Unlike the play and stop methods, this continues after CheckInstance whatever its result.
	/// </summary>
	public static void SetSoundVolume(float volume)
	{
		CheckInstance();
		if (m_Instance.m_SoundSource != null)
		{
			m_Instance.m_SoundSource.volume = volume;
		}
		if (m_Instance.m_LoopedSource != null)
		{
			m_Instance.m_LoopedSource.volume = volume;
		}
	}
	
	public static void SetMusicVolume(float volume)
	{
		CheckInstance();
		if (m_Instance.m_MusicSource != null)
		{
			m_Instance.m_MusicSource.volume = volume;
		}
	}
	
	/// <summary>
	/// Restarts the music even when the same clip is already playing. It also resets the volume to
	/// PlayerData.AudioMusicVolume, replacing any value set by SetMusicVolume.
	/// </summary>
	public static void PlayMusic(string sound)
	{
		CheckInstance();
		if (!CheckInstance())
		{
			return;
		}
		if (m_Instance.m_MusicSource != null)
		{
			if (m_Instance.m_MusicClips.ContainsKey(sound))
			{
				m_Instance.m_MusicSource.Stop();
				m_Instance.m_MusicSource.loop = true;
				m_Instance.m_MusicSource.volume = PlayerData.AudioMusicVolume;
				m_Instance.m_MusicSource.clip = m_Instance.m_MusicClips[sound];
				m_Instance.m_MusicSource.Play();
			}
			else
			{
				Debug.LogError ("AVAudioManager: PlayMusic() - * Cannot find clip: '" + sound + "' *");
			}
		}
		else
		{
			Debug.LogWarning ("AVAudioManager: PlayMusic() - * m_Instance.m_MusicSource == null *");
			m_Instance.m_MusicRequested = sound;
		}
	}
	
	public static bool IsMusicPlaying()
	{
		if (!CheckInstance())
		{
			return false;
		}
		if (m_Instance.m_MusicSource != null)
		{
			return m_Instance.m_MusicSource.isPlaying;
		}
		else
		{
			Debug.LogError ("AVAudioManager: PlayMusic() - * m_Instance.m_MusicSource == null *");
		}
		return false;
	}
	
	public static void StopMusic()
	{
		if (!CheckInstance())
		{
			return;
		}
		if (m_Instance.m_MusicSource != null)
		{
			m_Instance.m_MusicSource.Stop();
		}
	}
	
	public static void PlaySound(string sound)
	{
		if (!CheckInstance())
		{
			return;
		}
		if (m_Instance.m_SoundSource != null)
		{
			if (m_Instance.m_SoundClips.ContainsKey(sound))
			{
				// PlayOneShot lets several sounds overlap on the same source.
				m_Instance.m_SoundSource.PlayOneShot(m_Instance.m_SoundClips[sound], 1.0f);
			}
			else
			{
				Debug.LogError ("AVAudioManager: PlaySound() - * Sound clips bank does not contain: '" + sound + "' *");
			}
		}
		else
		{
			Debug.LogError ("AVAudioManager: PlaySound() - * Sound audio source == null *");
		}
	}
	
	public static void PlayLoopedSound(string sound)
	{
		if (!CheckInstance())
		{
			return;
		}
		if (m_Instance.m_LoopedSource != null)
		{
			if (m_Instance.m_SoundClips.ContainsKey(sound))
			{
				AudioClip addedClip = m_Instance.m_SoundClips[sound];
				// The clip restarts only when the source is idle or the clip changes, so calling
				// this every frame with the same name keeps one uninterrupted loop.
				if ((!m_Instance.m_LoopedSource.isPlaying) || (m_Instance.m_LoopedSource.clip != addedClip))
				{
					m_Instance.m_LoopedSource.Stop();
					m_Instance.m_LoopedSource.loop = true;
					m_Instance.m_LoopedSource.clip = addedClip;
					m_Instance.m_LoopedSource.Play();
				}
			}
			else
			{
				Debug.LogError ("AVAudioManager: PlaySound() - * Sound clips bank does not contain:" + sound + " *");
			}
		}
		else
		{
			Debug.LogError ("AVAudioManager: PlaySound() - * Sound looped source == null *");
		}
	}
	
	public static void StopLoopedSound()
	{
		if (!CheckInstance())
		{
			return;
		}
		if (m_Instance.m_LoopedSource != null)
		{
			m_Instance.m_LoopedSource.Stop();
		}
	}
	
	public static bool IsSoundPlaying()
	{
		if (!CheckInstance())
		{
			return false;
		}
		if (m_Instance.m_SoundSource != null)
		{
			return m_Instance.m_SoundSource.isPlaying;
		}
		
		return false;
	}
	
	public static void StopSounds()
	{
		if (!CheckInstance())
		{
			return;
		}
		if (m_Instance.m_SoundSource != null)
		{
			m_Instance.m_SoundSource.Stop();
		}
	}
	#endregion
}
