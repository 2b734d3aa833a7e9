/// <summary>
/// Plays one fighter SoundData through a single AudioSource. Binding a source copies the data's
/// clip and loop flag, and each play applies its volume and pitch. soundData must be assigned
/// through the public field before the first bind, since binding reads its clip. SetSoundData and
/// ApplySoundData then swap the data on an already bound source. Fade-outs run as DOTween tweens on
/// the source's volume.
/// </summary>
public class SoundPlayer {
    public SoundData soundData;
    private UnityEngine.AudioSource audioSource;
    public void SetSoundData(SoundData _data) {
        soundData = _data;
        audioSource.clip = soundData.clip;
        audioSource.loop = soundData.isLoop;
    }
    /// <summary>
    /// Runs as the completion callback of the fade tweens, stopping the source once the volume
    /// reaches 0.
    /// </summary>
    private void StopAfterFade() {
        audioSource.Stop();
    }
    public void Play() {
        // Kills any running fade on this source without completing it. Otherwise a pending fade
        // would keep lowering the volume and stop the sound right after it restarts.
        DG.Tweening.ShortcutExtensions.DOKill(audioSource, false);
        audioSource.volume = soundData.volume;
        audioSource.pitch = soundData.pitch;
        audioSource.Play();
    }
    public void ApplySoundData(SoundData _data) {
        soundData = _data;
        audioSource.clip = soundData.clip;
        audioSource.loop = soundData.isLoop;
    }
    public void StopSmooth() {
        // Fades the volume to 0 over 0.4 seconds, then stops. The volume stays at 0 until the next
        // play resets it from soundData.
        DG.Tweening.TweenSettingsExtensions.OnComplete<DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>>(DG.Tweening.DOTweenModuleAudio.DOFade(audioSource, 0f, 0.4f), new DG.Tweening.TweenCallback(StopAfterFade));
    }
    public void Pause() {
        // Pause keeps the playback position, so a later UnPause continues from there. Stop, by
        // contrast, rewinds.
        audioSource.Pause();
    }
    public void Resume() {
        audioSource.UnPause();
    }
    public void PauseSource() {
        audioSource.Pause();
    }
    public void Stop() {
        audioSource.Stop();
    }
    public void AssignAudioSource(UnityEngine.AudioSource _source) {
        audioSource = _source;
        audioSource.clip = soundData.clip;
        audioSource.loop = soundData.isLoop;
    }
    public void PlayFromStart() {
        DG.Tweening.ShortcutExtensions.DOKill(audioSource, false);
        audioSource.volume = soundData.volume;
        audioSource.pitch = soundData.pitch;
        audioSource.Play();
    }
    public void StopSource() {
        audioSource.Stop();
    }
    public void FadeOut() {
        DG.Tweening.TweenSettingsExtensions.OnComplete<DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions>>(DG.Tweening.DOTweenModuleAudio.DOFade(audioSource, 0f, 0.4f), new DG.Tweening.TweenCallback(StopAfterFade));
    }
    public void SetSource(UnityEngine.AudioSource _source) {
        audioSource = _source;
        audioSource.clip = soundData.clip;
        audioSource.loop = soundData.isLoop;
    }
    public void ResumeSource() {
        audioSource.UnPause();
    }
    public void BindAudioSource(UnityEngine.AudioSource _source) {
        audioSource = _source;
        audioSource.clip = soundData.clip;
        audioSource.loop = soundData.isLoop;
    }
    public void PauseAudio() {
        audioSource.Pause();
    }
}
