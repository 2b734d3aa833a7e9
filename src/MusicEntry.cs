/// <summary>
/// Holds a music track and plays it on an AudioSource supplied through SetSource or
/// AttachSourceLooped. One of those must run first, because source is null until then.
/// </summary>
[System.Serializable]
public class MusicEntry {
    public MusicIndex musicIndex;
    public UnityEngine.AudioClip clip;
    public float volume;
    public float pitch;
    private UnityEngine.AudioSource source;
    public void SetSource(UnityEngine.AudioSource _source) {
        source = _source;
        source.clip = clip;
        // Looping is set once when the source is bound, so the play methods never need to set it.
        _source.loop = true;
    }
    public void AttachSourceLooped(UnityEngine.AudioSource _source) {
        source = _source;
        source.clip = clip;
        _source.loop = true;
    }
    public void Stop() {
        source.Stop();
    }
    public void Play() {
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }
    public void PlayLooped() {
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }
    public void StopEntry() {
        source.Stop();
    }
    public void StopLooped() {
        source.Stop();
    }
}
