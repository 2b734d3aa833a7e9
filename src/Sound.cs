/*
 * Wraps one AudioSource with swappable SoundData. SetSource must run before any playback call, and
 * StopSmooth fades the volume to zero over 0.4 seconds before stopping.
 */
using DG.Tweening;
using UnityEngine;

public class Sound
{
	private AudioSource source;

	public SoundData soundData;

	public Sound(SoundData _data)
	{
		soundData = _data;
	}

	public void SetSoundData(SoundData _data)
	{
		soundData = _data;
		source.clip = soundData.clip;
		source.loop = soundData.isLoop;
	}

	public void SetSource(AudioSource _source)
	{
		source = _source;
		source.clip = soundData.clip;
		source.loop = soundData.isLoop;
	}

	public void Play()
	{
		// Kills any running fade first, so a pending StopSmooth cannot silence or stop this new
		// playback; the volume is reset because a fade may have left it at zero.
		source.DOKill();
		source.volume = soundData.volume;
		source.pitch = soundData.pitch;
		source.Play();
	}

	public void StopSmooth()
	{
		source.DOFade(0f, 0.4f).OnComplete(StopSound);
	}

	public void Pause()
	{
		source.Pause();
	}

	public void Resume()
	{
		source.UnPause();
	}

	private void StopSound()
	{
		source.Stop();
	}

	public void Stop()
	{
		source.Stop();
	}
}
