/// <summary>
/// A fighter's sounds, matched against SoundData.soundIndex by AudioHandle.
/// </summary>
public enum SoundIndex
{
    HIT_2,
    HIT_3,
    JUMP,
    TELEPORT,
    COUNTER,
    GROUND_SMASH,
    KI_CHARGE_START,
    KI_CHARGE_LOOP,
    TRANSFORM,
    NORMAL_SKILL,
    EXCUSE_1,
    EXCUSE_2,
    EXCUSE_3,
    EXCUSE_4,
    FINAL_SKILL_CHARGE,
    FINAL_SKILL_LAUNCH,
    ULTIMATE_B,
    ULTIMATE_S2,
    ULTIMATE_S3,
}

/// <summary>
/// Menu sounds, matched against MenuSound.soundIndex by AudioManager.
/// </summary>
public enum MenuSoundIndex
{
    CLICK,
    CHOOSE,
    BACK,
    READY,
    FIGHT,
    KO,
    YOU_WIN,
    YOU_LOSE,
}

/// <summary>
/// Music tracks, matched against Music.musicIndex by AudioManager.
/// </summary>
public enum MusicIndex
{
    BATTLE,
}
