/*
 * Slides the player image and then the NPC image horizontally with OutSine easing, and calls Go
 * after the second slide's wait.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class PrepareFightMenu
{
	private IEnumerator PlayIntro()
	{
		DOTweenModuleUI.DOAnchorPosX(this.PlayerImage.GetComponent<RectTransform>(), 1101f, 0.37f, false).SetEase(Ease.OutSine);
		yield return new WaitForSeconds(1.01f);
		DOTweenModuleUI.DOAnchorPosX(this.NPCImage.GetComponent<RectTransform>(), -1547f, 1.089f, false).SetEase(Ease.OutSine);
		yield return new WaitForSeconds(1.098f);
		this.Go();
	}
}
