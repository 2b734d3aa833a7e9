/// <summary>
/// Pairs a menu clip with its volume and pitch and plays it on an AudioSource given later.
/// SetSource or AttachSource must run before Play or PlayEntry, because source starts as null.
/// </summary>
[System.Serializable]
public class MenuSoundEntry {
    public MenuSoundIndex soundIndex;
    public UnityEngine.AudioClip clip;
    public float volume;
    public float pitch;
    private UnityEngine.AudioSource source;
    public void SetSource(UnityEngine.AudioSource _source) {
        source = _source;
        source.clip = clip;
    }
    public void Play() {
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }
    public void AttachSource(UnityEngine.AudioSource _source) {
        source = _source;
        source.clip = clip;
    }
    public void PlayEntry() {
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }
}
