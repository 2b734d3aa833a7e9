/*
 * Runs in-match announcements and end-of-match flows as coroutines. The ready, fight and KO
 * banners pop in with short DOTween scale tweens while their sounds play. The end flows switch the
 * camera between the two players, then leave the scene or open the tournament reward menu. The NPC
 * wait polls the startShowDeadOne flag once per frame before spawning a new enemy.
 */
using AFramework;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class InGameGUI
{
	public IEnumerator Ready()
	{
		AFramework.SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.READY);
		// The scale tween takes 0.2 s, and the 1 s wait keeps the image on screen before it
		// shrinks back to zero.
		this.readyImg.transform.DOScale(1f, 0.2f);
		yield return new WaitForSeconds(1f);
		this.readyImg.transform.DOScale(0f, 0.2f);
		yield return new WaitForSeconds(0.5f);
		this.readyImg.gameObject.SetActive(false);
	}

	public IEnumerator FightMove()
	{
		AFramework.SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.FIGHT);
		this.fightImg.gameObject.SetActive(true);
		// Resetting the scale to zero makes the image grow from nothing each time it is shown.
		this.fightImg.transform.localScale = Vector3.zero;
		this.fightImg.transform.DOScale(1f, 0.2f);
		yield return new WaitForSeconds(1f);
		this.fightImg.gameObject.SetActive(false);
	}

	public IEnumerator Ko()
	{
		this.koImg.gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		AFramework.SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.KO);
		this.koImg.transform.DOScale(1f, 0.2f);
		yield return new WaitForSeconds(2f);
		this.koImg.gameObject.SetActive(false);
		this.winImg.gameObject.SetActive(true);
		AFramework.SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.YOU_WIN);
	}

	public IEnumerator EndTutorialGame()
	{
		AFramework.SingletonMono<CameraFxHandle>.I.ShowP2();
		yield return new WaitForSeconds(3f);
		AFramework.SingletonMono<CameraFxHandle>.I.ShowP1();
		yield return new WaitForSeconds(3f);
		// Only a tutorial match clears the flag, records tracking step 1 and returns to the main
		// menu.
		if (AFramework.SingletonMono<GameManager>.I.IsTutorialMatch)
		{
			AFramework.SingletonMono<GameManager>.I.IsTutorialMatch = false;
			AFramework.Singleton<GameDataManager>.I.TrackingStep(1);
			AFramework.SingletonMono<GameManager>.I.ClearToMainMenu();
			AFramework.SingletonMono<InGameManager>.I.ChangeScene();
		}
	}

	public IEnumerator EndTournamentGame()
	{
		AFramework.SingletonMono<CameraFxHandle>.I.ShowP1();
		yield return new WaitForSeconds(3f);
		AFramework.SingletonMono<CameraFxHandle>.I.ShowP2();
		yield return new WaitForSeconds(3f);
		if (AFramework.SingletonMono<GameManager>.I.gameMode == GameMode.TOURNAMENT)
		{
			AFramework.UI.CanvasManager.Push("TournamentRewardMenu", null);
		}
	}

	public IEnumerator WaitToCreateNpcEnemy()
	{
		AFramework.SingletonMono<CameraFxHandle>.I.ShowP2();
		// The flag is checked once per frame, and the enemy is created one second after it turns
		// true.
		while (!this.startShowDeadOne)
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		AFramework.SingletonMono<InGameManager>.I.CreateNewNpcEnemy();
	}
}
