using Spine;
using UnityEngine;

/// <summary>
/// Reload state paramer.
/// </summary>
public class ReloadStateParam
{
    /// <summary>
    /// Base type for ReloadState arguments; ReloadState also takes null.
    /// </summary>
    public ReloadStateParam()
    {
    }
}

public class AtkReloadParam : ReloadStateParam
{
    public bool isHitOP; ////hit opponent //nếu chưa trúng đối thủ thì reload, ngược lại thì tiếp thục combo
    public bool isHitBlock; //// attack forntward

    public AtkReloadParam(bool isHitOP_, bool isHitBlock_)
    {
        this.isHitOP = isHitOP_;
        this.isHitBlock = isHitBlock_;
    }
}

public class SuperSkillReloadParam : ReloadStateParam
{
    public bool isEndSkill; //// state character chuyển trạng thái sang superskill
    public bool isHitSuperSkill;
    public bool isLosehitFight; //// superskill3

    /// <summary>
    /// All flags default to false, so a call with no arguments means no skill ended and nothing was
    /// hit.
    /// </summary>
    public SuperSkillReloadParam(bool isEndSkill_ = false, bool isHitSuperSkill_ = false, bool isLosehitFight_ = false)
    {
        this.isEndSkill = isEndSkill_;
        this.isHitSuperSkill = isHitSuperSkill_;
        this.isLosehitFight = isLosehitFight_; //// superskill3
    }
}

/// <summary>
/// No constructor, so both flags start false unless set after construction.
/// </summary>
public class GrabReloadParam : ReloadStateParam
{
    public bool isGrab;
    public bool isGrabAtk;
}
