/*
 * Drives a fighter's Spine skeleton and turns the animation's "Hit" events into attack hits. Awake
 * caches the fighter, the child SkeletonAnimation and a deep child named ATK_COLLIDER, and Start
 * subscribes to the animation state's events. Public Play records the animation index and starts
 * its clip on track 0. Each clip start turns the attack collider off, and each "Hit" event picks
 * the fighter's hit data from the recorded index and turns the collider back on.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using AFramework;
using AFramework.ExtensionMethods;

public class SpineAnimator : MonoBehaviour
{
    /// <summary>
    /// Set by public Play even when a custom clip name is used, and read when a "Hit" event fires.
    /// </summary>
    private AnimationIndex.eAnimationIndex currentAnimation = AnimationIndex.eAnimationIndex.IDLE;

    void Awake()
    {
        fighter = GetComponent<BaseCharacter>();
        skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
        atkCollider = transform.FindDeepChild("ATK_COLLIDER").gameObject;
    }

    void Start()
    {
        skeletonAnimation.state.Event += TrackedEntryEvent;
        skeletonAnimation.state.Start += TrackedEntryStart;
        skeletonAnimation.state.Complete += TrackedEntryComplete;
    }

    void TrackedEntryStart(TrackEntry entry)
    {
        atkCollider.SetActive(false);
    }

    void TrackedEntryEvent(TrackEntry entry, Spine.Event e)
    {
        // Each combo animation selects the next combo's hit data, so ATK_COMBO_0 maps to
        // ATK_COMBO_1. All four teleport attacks share DASH_ATK.
        if (e.Data.Name == "Hit")
        {
            switch (currentAnimation)
            {
                //콤보 
                case AnimationIndex.eAnimationIndex.ATK_COMBO_0:
                    fighter.SetHitDataIndex(HitDataIndexName.ATK_COMBO_1);
                    break;
                case AnimationIndex.eAnimationIndex.ATK_COMBO_1:
                    fighter.SetHitDataIndex(HitDataIndexName.ATK_COMBO_2);
                    break;
                case AnimationIndex.eAnimationIndex.ATK_COMBO_2:
                    fighter.SetHitDataIndex(HitDataIndexName.ATK_COMBO_3);
                    break;
                case AnimationIndex.eAnimationIndex.ATK_COMBO_3:
                    fighter.SetHitDataIndex(HitDataIndexName.ATK_COMBO_4);
                    break;

                //특수기 
                case AnimationIndex.eAnimationIndex.SUPER_ATK:
                    fighter.SetHitDataIndex(HitDataIndexName.SUPER_ATK_1);
                    break;
                case AnimationIndex.eAnimationIndex.SUPER_ATK_DASH:
                    fighter.SetHitDataIndex(HitDataIndexName.SUPER_ATK_PUSH);
                    break;

                //닷지후 
                case AnimationIndex.eAnimationIndex.TELEPORT_ATK_UP:
                case AnimationIndex.eAnimationIndex.TELEPORT_ATK_DOWN:
                case AnimationIndex.eAnimationIndex.TELEPORT_ATK_FORWARD:
                case AnimationIndex.eAnimationIndex.TELEPORT_ATK_BACK:
                    fighter.SetHitDataIndex(HitDataIndexName.DASH_ATK);
                    break;

                //카운터 
                case AnimationIndex.eAnimationIndex.COUNTER_PREPARE:
                    fighter.SetHitDataIndex(HitDataIndexName.COUNTER_ATK);
                    break;

                // Any other animation firing "Hit" logs its name as an error, yet the collider is
                // still enabled with whatever hit data index was set before.
                default:
                    Debug.LogError(currentAnimation.ToString());
                    break;
            }

            atkCollider.SetActive(true);
        }
    }

    static void TrackedEntryComplete(TrackEntry entry)
    {
    }
    public void ChangeSkin(string _name)
    {
        skeletonAnimation.skeleton.SetSkin(_name);
        // Resetting slots to the setup pose makes the new skin's attachments show at once.
        skeletonAnimation.skeleton.SetSlotsToSetupPose();
    }

    SkeletonAnimation skeletonAnimation;

    BaseCharacter fighter;

    GameObject atkCollider;


    void Play(string _name)
    {
        // Requesting the clip that is already playing does nothing, so repeated calls do not
        // restart it.
        if (skeletonAnimation.AnimationName == _name)
            return;

        // Only the idle clip loops, and every other clip plays once.
        skeletonAnimation.state.SetAnimation(0, _name, _name == AnimationIndex.FindAnimationName(AnimationIndex.eAnimationIndex.IDLE));
    }

    public void Play(AnimationIndex.eAnimationIndex index, string customAniName = "")
    {
        currentAnimation = index;
        // An empty customAniName falls back to the clip name mapped from the index.
        Play(string.IsNullOrEmpty(customAniName) ? AnimationIndex.FindAnimationName(currentAnimation) : customAniName);
    }
}
