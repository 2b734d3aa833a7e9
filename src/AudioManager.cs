/*
 * Plays menu sounds and music by enum index, with one AudioSource per array entry. Start creates a
 * child GameObject with an AudioSource for every sounds and musics entry and hands it to that
 * entry. Play calls pick the first entry with the matching index and do nothing while DataManager
 * has sound or music off. The last music played is remembered so that StopMusic can stop it.
 */
using UnityEngine;

public class AudioManager : AFramework.SingletonMono<AudioManager>
{
	public MenuSound[] sounds;
	public Music[] musics;
	/// <summary>
	/// Set only when PlayMusic finds and plays a match; before that it holds the enum's default
	/// value, which StopMusic then looks for.
	/// </summary>
	private MusicIndex currentMusicIndex;

	void Start()
	{
		for (int i = 0, count = sounds.Length; i < count; ++i)
		{
			GameObject _go = new GameObject("sound_" + i);
			_go.transform.SetParent(this.transform);
			sounds[i].SetSource(_go.AddComponent<AudioSource>());
		}
		for (int i = 0, count = musics.Length; i < count; ++i)
		{
			GameObject _go = new GameObject("music_" + i);
			_go.transform.SetParent(this.transform);
			musics[i].SetSource(_go.AddComponent<AudioSource>());
		}
	}

	public void PlaySound(MenuSoundIndex _index)
	{
		// Checked on each call, so turning sound off affects only later calls.
		if (!DataManager.I.isSoundOn)
			return;

		// Only the first entry with this index plays; an index with no entry plays nothing.
		for (int i = 0, count = sounds.Length; i < count; ++i)
		{
			if (sounds[i].soundIndex == _index)
			{
				sounds[i].Play();
				break;
			}
		}
	}

	public void PlaySoundIfEnabled(MenuSoundIndex _index)
	{
		if (!DataManager.I.isSoundOn)
			return;

		for (int i = 0, count = sounds.Length; i < count; ++i)
		{
			if (sounds[i].soundIndex == _index)
			{
				sounds[i].Play();
				break;
			}
		}
	}

	public void PlayMusic(MusicIndex _index)
	{
		if (!DataManager.I.isMusicOn)
			return;
		
		for (int i = 0, count = musics.Length; i < count; ++i)
		{
			if (musics[i].musicIndex == _index)
			{
				musics[i].Play();
				// Recorded after Play, so StopMusic targets the last track started; a skipped call
				// (music off or no match) keeps the earlier index.
				currentMusicIndex = _index;
				break;
			}
		}
	}

	public void PlayMusicIfEnabled(MusicIndex _index)
	{
		if (!DataManager.I.isMusicOn)
			return;

		for (int i = 0, count = musics.Length; i < count; ++i)
		{
			if (musics[i].musicIndex == _index)
			{
				musics[i].Play();
				currentMusicIndex = _index;
				break;
			}
		}
	}

	/// <summary>
	/// Stops only the first entry matching currentMusicIndex, and does not check isMusicOn, so it
	/// also runs while music is off.
	/// </summary>
	public void StopMusic()
	{
		for (int i = 0, count = musics.Length; i < count; ++i)
		{
			if (musics[i].musicIndex == currentMusicIndex)
			{
				musics[i].Stop();
				break;
			}
		}
	}

	public void StopCurrentMusic()
	{
		for (int i = 0, count = musics.Length; i < count; ++i)
		{
			if (musics[i].musicIndex == currentMusicIndex)
			{
				musics[i].Stop();
				break;
			}
		}
	}
}
