using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sound of the whole game, kept in the SceneManager scene: effects, a voice channel and one
/// looping BGM channel, each with its own volume from 0 to 1. Clips are found by name in clips;
/// a name not there gets a silent placeholder clip of that name.
/// </summary>
public class SoundControl : MonoBehaviour
{
	public static SoundControl instance = null;

	public AudioClip[] clips;

	AudioSource effect;
	AudioSource voice;
	AudioSource bgm;

	Dictionary<string, AudioClip> clipTable = new Dictionary<string, AudioClip>();

	void Awake()
	{
		instance = this;
		effect = gameObject.AddComponent<AudioSource>();
		voice = gameObject.AddComponent<AudioSource>();
		bgm = gameObject.AddComponent<AudioSource>();
		bgm.loop = true;

		if(clips != null)
		{
			for(int i = 0; i < clips.Length; i++)
			{
				if(clips[i] != null)
					clipTable[clips[i].name] = clips[i];
			}
		}
	}

	AudioClip GetClip(string name)
	{
		AudioClip clip;
		if(!clipTable.TryGetValue(name, out clip))
		{
			clip = AudioClip.Create(name, 44100, 1, 44100, false, false);
			clipTable[name] = clip;
		}
		return clip;
	}

	/// <summary>
	/// An effect on the effect channel; it cuts the effect playing there, so the same name again
	/// starts over.
	/// </summary>
	public void Play(string name)
	{
		effect.Stop();
		effect.clip = GetClip(name);
		effect.Play();
	}

	/// <summary>
	/// An effect laid over whatever plays, cutting nothing. It plays at the effect channel's
	/// volume.
	/// </summary>
	public void PlayWithNoStop(string name)
	{
		effect.PlayOneShot(GetClip(name), 1f);
	}

	public void PlayVoice(string name)
	{
		voice.Stop();
		voice.clip = GetClip(name);
		voice.Play();
	}

	/// <summary>
	/// Replaces the music with this track, looping.
	/// </summary>
	public void PlayBGM(string name)
	{
		bgm.Stop();
		bgm.clip = GetClip(name);
		bgm.Play();
	}

	public void StopAll()
	{
		effect.Stop();
		voice.Stop();
		bgm.Stop();
	}

	public void SetVolume(float volume)
	{
		effect.volume = volume;
	}

	public void SetVoiceVolume(float volume)
	{
		voice.volume = volume;
	}

	public void SetBGMVolume(float volume)
	{
		bgm.volume = volume;
	}
}
