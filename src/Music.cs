/*
 * Holds one music track: SetSource binds the clip and makes the source loop, then Play and Stop
 * control it, with volume and pitch reapplied on each Play.
 */
using System;
using UnityEngine;

[Serializable]
public class Music
{
	public MusicIndex musicIndex;

	public AudioClip clip;

	private AudioSource source;

	[Range(0f, 1f)]
	public float volume = 1f;

	[Range(0.5f, 1.5f)]
	public float pitch = 1f;

	public void SetSource(AudioSource _source)
	{
		source = _source;
		source.clip = clip;
		_source.loop = true;
	}

	public void Play()
	{
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
	}

	public void Stop()
	{
		source.Stop();
	}
}
