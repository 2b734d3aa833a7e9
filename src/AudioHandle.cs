/*
 * Gives one object a set of sound channels. InitAudio builds one Sound with its own AudioSource
 * per SoundData entry, and LoadAudio swaps their data. The play, stop, pause and resume methods
 * find a channel by SoundIndex and forward the call. The sound setting is read only in InitAudio;
 * when it is off, no channels exist and every method returns at once.
 */
using AFramework;
using UnityEngine;

public class AudioHandle : MonoBehaviour
{
    private Sound[] soundList;
    private bool isSoundOff = false;

    public void InitAudio(SoundData[] _soundList)
    {
        // InitAudio must run before the other methods; if it never runs, isSoundOff stays false
        // and they read a null soundList.
        isSoundOff = !SingletonMono<DataManager>.I.isSoundOn;

        if (isSoundOff)
        {
            return;
        }

        int count = _soundList.Length;
        soundList = new Sound[count];
        for (int i = 0; i < soundList.Length; i++)
        {
            soundList[i] = new Sound(_soundList[i]);
            // Each channel gets its own new GameObject and AudioSource. For example, the third
            // entry on an object named Enemy gets "Enemy_sound_2".
            GameObject source = new GameObject(gameObject.name + "_sound_" + i);
            soundList[i].SetSource(source.AddComponent<AudioSource>());
        }
    }

    public void LoadAudio(SoundData[] _soundList)
    {
        if (isSoundOff)
        {
            return;
        }
        // Entries are matched by position, so _soundList must not be longer than the array built
        // by InitAudio; a shorter one leaves the remaining channels unchanged.
        int count = _soundList.Length;
        for (int i = 0; i < count; i++)
        {
            soundList[i].SetSoundData(_soundList[i]);
        }
    }

    public void PlaySound(SoundIndex _index)
    {
        if (isSoundOff)
        {
            return;
        }
        int count = soundList.Length;
        // This is a linear search: only the first channel with a matching index is played, and an
        // unknown index does nothing.
        for (int i = 0; i < count; i++)
        {
            if (soundList[i].soundData.soundIndex == _index)
            {
                soundList[i].Play();
                return;
            }
        }
    }

    public void StopSound(SoundIndex _index)
    {
        if (isSoundOff)
        {
            return;
        }
        int count = soundList.Length;
        for (int i = 0; i < count; i++)
        {
            if (soundList[i].soundData.soundIndex == _index)
            {
                soundList[i].Stop();
                return;
            }
        }
    }

    public void StopSoundSmooth(SoundIndex _index)
    {
        if (isSoundOff)
        {
            return;
        }
        int count = soundList.Length;
        for (int i = 0; i < count; i++)
        {
            if (soundList[i].soundData.soundIndex == _index)
            {
                soundList[i].StopSmooth();
                return;
            }
        }
    }

    public void PauseSound(SoundIndex _index)
    {
        if (isSoundOff)
        {
            return;
        }
        int count = soundList.Length;
        for (int i = 0; i < count; i++)
        {
            if (soundList[i].soundData.soundIndex == _index)
            {
                soundList[i].Pause();
                return;
            }
        }
    }

    public void ResumeSound(SoundIndex _index)
    {
        if (isSoundOff)
        {
            return;
        }
        int count = soundList.Length;
        for (int i = 0; i < count; i++)
        {
            if (soundList[i].soundData.soundIndex == _index)
            {
                soundList[i].Resume();
                return;
            }
        }
    }
}
