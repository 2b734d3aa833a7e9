using System;
using UnityEngine;

/// <summary>
/// One fighter sound as CharacterInfo lists it; Sound plays it through its own AudioSource.
/// </summary>
[Serializable]
public class SoundData
{
	public SoundIndex soundIndex;

	public AudioClip clip;

	public bool isLoop;

	[Range(0f, 1f)]
	public float volume = 1f;

	[Range(0.5f, 1.5f)]
	public float pitch = 1f;
}
