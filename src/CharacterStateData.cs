/*
 * Plain holders of one fighter level's tuning, one class per state, stored inside a CharacterInfo
 * asset. They have no logic and no field initializers, so every value comes from the asset.
 */
using System;

// The per-level data of the fighter states, as CharacterInfo holds them. Times are seconds from
// the state's entry, speeds world units per second, kiCost KI spent on entry.

[Serializable]
public class AtkStateData
{
    public float spdMax;
    public float friction;
    public float moveTime;
    public float changeTime;
    public float endTime;
    /// <summary>
    /// Picks which of the level's SoundData entries plays, matched by its SoundIndex.
    /// </summary>
    public SoundIndex atkSound;
}

/// <summary>
/// Unity stores a nested class inline in an asset only when it is marked [Serializable]. Without
/// the attribute these fields would not be saved.
/// </summary>
[Serializable]
public class DashStateData
{
    public float kiCost;
    public float waitTime;
    public float changeTime;
    public float endTime;
}

[Serializable]
public class CounterStateData
{
    public float spd;
    public float friction;
    public float moveTime;
    public float counterTime;
    public float endTime;
    /// <summary>
    /// These are arrays, so a counter can spawn any number of effects. A normal move, by contrast,
    /// holds a single particle effect and a single projectile.
    /// </summary>
    public FighterEffectItem[] particleFx;
    public FighterEffectItem[] projectile;
}

[Serializable]
public class ChargeEnergyData
{
    public float waitTime;
    public float tranformTime;
    public float recoverySpd;
}

[Serializable]
public class NormalMoveData
{
    public float kiCost;
    public float endTime;
    /// <summary>
    /// Single items, not arrays: each normal move has exactly one effect and one projectile.
    /// </summary>
    public FighterEffectItem particleFx;
    public FighterEffectItem projectile;
}

[Serializable]
public class SuperMoveData
{
    public float spdMax;
    public float friction;
    public float moveTime;
    public float endMoveTime;
    public float endAtkTime;
    public SoundIndex atkSound;
    public SoundIndex pushSound;
}

[Serializable]
public class UltimateMoveData
{
    public string animationName;
    public float kiCost;
    public float chargeEnergyTime;
    public float endTime;
    public float pushSpeed;
    /// <summary>
    /// UltimateMoveState.AddPrefabs reads Length on both prepareFx and auraFx without a null check,
    /// so the asset must supply both arrays, even if empty.
    /// </summary>
    public FighterEffectItem[] prepareFx;
    public FighterEffectItem[] auraFx;
    public FighterEffectItem projectile;
}

[Serializable]
public class UltimateMoveS1Data
{
    public string animationName;
    public float kiCost;
    public float chargeEnergyTime;
    public float endTime;
    public float pushSpeed;
    public FighterEffectItem projectile;
}

[Serializable]
public class UltimateMoveS2Data
{
    public string animationName;
    public float kiCost;
    public float chargeEnergyTime;
    public float endTime;
    public int numProjectile;
    public bool randomPos;
    public FighterEffectItem chargeAuraPrefab;
    public FighterEffectItem projectile;
}

[Serializable]
public class UltimateMoveS3Data
{
    public string animationName;
    public float kiCost;
    public float chargeEnergyTime;
    public float endTime;
    public int numProjectile;
    public FighterEffectItem chargeAuraPrefab;
    public FighterEffectItem projectile;
}
