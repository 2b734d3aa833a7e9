/// <summary>
/// The fighters' animations. The skeleton data names each animation after its eAnimationIndex.
/// </summary>
public class AnimationIndex
{
    /// <summary>
    /// Members take values from 0 upward in listed order, IDLE 0 through HIT_HARD 43.
    /// </summary>
    public enum eAnimationIndex
    {
        IDLE,
        INTRO,
        SHOW_UP,
        PREPARE,
        WIN,
        DEAD,
        FALL,
        MOVE_FORWARD,
        MOVE_BACK,
        MOVE_UP,
        MOVE_DOWN,
        JUMP_DOWN,
        RUN_FORWARD,
        RUN_BACKWARD,
        ATK_1,
        ATK_COMBO_0,
        ATK_COMBO_1,
        ATK_COMBO_2,
        ATK_COMBO_3,
        SUPER_ATK,
        SUPER_ATK_DASH,
        STR_ATK_0_PUSH,
        STR_ATK_0_END,
        BLOCK,
        COUNTER_PREPARE,
        COUNTER,
        TELEPORT,
        TELEPORT_ATK_UP,
        TELEPORT_ATK_DOWN,
        TELEPORT_ATK_FORWARD,
        TELEPORT_ATK_BACK,
        TELEPORT_ATK_OPPOSITE,
        CHARGE,
        TRANSFORM,
        NORMAL_SKILL_0,
        NORMAL_SKILL_1,
        NORMAL_MOVE_1_1,
        NORMAL_MOVE_1_2,
        NORMAL_MOVE_1_3,
        ULTIMATE_MOVE,
        ULTIMATE_SKILL,
        HIT_NORMAL_0,
        HIT_NORMAL_1,
        HIT_HARD,
    }

    /// <summary>
    /// Returns the member's own name, so ATK_COMBO_2 gives "ATK_COMBO_2", and renaming a member
    /// breaks its match with the skeleton data. A value outside the enum, such as
    /// (eAnimationIndex)50, gives its digits, "50".
    /// </summary>
    public static string FindAnimationName(eAnimationIndex index)
    {
        return index.ToString();
    }
}
