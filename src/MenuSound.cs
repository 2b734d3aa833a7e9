/*
 * Pairs one menu clip with an AudioSource; SetSource must be called before Play, which reapplies
 * volume and pitch on every call.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuSound
{
	public MenuSoundIndex soundIndex;

	public AudioClip clip;

	private AudioSource source;

	[Range(0f, 1f)]
	public float volume = 0.7f;

	[Range(0.5f, 1.5f)]
	public float pitch = 1f;

	public void SetSource(AudioSource _source)
	{
		source = _source;
		source.clip = clip;
	}

	public void Play()
	{
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
	}
}
