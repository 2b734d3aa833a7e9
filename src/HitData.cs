using System;
using UnityEngine;

/// <summary>
/// One entry of a fighter level's hit list, found by index (BaseCharacter.GetHitData).
/// </summary>
[Serializable]
public class HitData
{
    public HitDataIndexName index;
    public HitType hitType;
    public HitDirection hitDirection;
    public int dame;
    public float pushForce;
    public float moveTime;
    public float friction;
    public float stunTime;
    public bool canCounter;
    public bool canBreakBlock;
    public Transform hitFx;
    public SoundIndex hitSound;

    /// <summary>
    /// A copy that deals multi of the damage, e.g. 0.5 of 30 gives 15.
    /// </summary>
    public HitData Share(float multi)
    {
        HitData share = (HitData)MemberwiseClone();
        share.dame = (int)(dame * multi);
        return share;
    }
}

/// <summary>
/// The move a hit comes from.
/// </summary>
public enum HitDataIndexName
{
    ATK_COMBO_1,
    ATK_COMBO_2,
    ATK_COMBO_3,
    ATK_COMBO_4,
    SUPER_ATK_1,
    SUPER_ATK_PUSH,
    DASH_ATK,
    COUNTER,
    COUNTER_ATK,
    NORMAL_MOVE,
    ULTIMATE_MOVE_0,
    ULTIMATE_MOVE_1,
    ULTIMATE_MOVE_LOSE,
    LOSE_FIGHT_AI,
    LOSE_FIGHT_PLAYER,
    SAYAN4_ULTIMATE_MOVE_DELIVER2,
}

/// <summary>
/// How a hit is taken: Normal and Hard can be blocked or countered (Hard leads to the hit-hard
/// state); Broken goes through a block.
/// </summary>
public enum HitType
{
    Normal,
    Hard,
    Broken,
}

/// <summary>
/// Picks the hit animation (Vertical or Horizontal); None plays none and shakes no camera.
/// </summary>
public enum HitDirection
{
    None,
    Horizontal,
    Vertical,
}
