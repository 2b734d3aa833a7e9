/*
 * Builds the pre-fight screen. It looks up the player's and the NPC's fighter records, applies
 * each record's skin to a Spine graphic, slides both graphics in, then enters the battle.
 */
using AFramework;
using AFramework.UI;
using DG.Tweening;

public partial class PrepareFightMenu : AFramework.UI.BaseUIMenu
{
    public Spine.Unity.SkeletonGraphic PlayerImage;
    public Spine.Unity.SkeletonGraphic NPCImage;

    public override void Init(object[] initParams)
    {
        base.Init(initParams);

        var playerConfig = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.player];
        PlayerImage.Skeleton.SetSkin(playerConfig.skin_name);
        // Resetting the slots after SetSkin makes them show the new skin's attachments.
        PlayerImage.Skeleton.SetSlotsToSetupPose();

        var npcConfig = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.npc];
        NPCImage.Skeleton.SetSkin(npcConfig.skin_name);
        NPCImage.Skeleton.SetSlotsToSetupPose();
        StartCoroutine(SlideFightersIn());
    }

    System.Collections.IEnumerator SlideFightersIn()
    {
        // Timeline from Init: the player slides from 0 to 1s, the NPC from 0.5 to 1.5s, and Go
        // runs at 3.5s. WaitForSeconds uses scaled time.
        PlayerImage.GetComponent<UnityEngine.RectTransform>().DOAnchorPosX(250, 1).SetEase(DG.Tweening.Ease.OutSine);
        yield return new UnityEngine.WaitForSeconds(0.5f);
        NPCImage.GetComponent<UnityEngine.RectTransform>().DOAnchorPosX(-250, 1).SetEase(DG.Tweening.Ease.OutSine);
        // This leaves 2s after the NPC slide ends before the battle loads.
        yield return new UnityEngine.WaitForSeconds(3);
        Go();
    }

    /// <summary>
    /// Once the battle is entered, its callback pushes "EmptyMenu".
    /// </summary>
    void Go() { 
        SingletonMono<GlobalGUI>.I.loadBattle.EnterBattle(() => CanvasManager.Push("EmptyMenu", null));
    }
}
