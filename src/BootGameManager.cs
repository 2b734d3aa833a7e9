/*
 * Boots the game on Start by capping the frame rate and initializing DOTween, then chaining the
 * config, save-data and game manager initializations through nested callbacks, so each starts only
 * after the previous one reports completion. After a half-second pause it either sends the player
 * into an easy tutorial versus match, when GameDataManager's ShowControlTutorial is false, or
 * shows the main menu background.
 */
using System.Collections;
using System.Collections.Generic;
using AFramework;
using DG.Tweening;
using UnityEngine;

public class BootGameManager :MonoBehaviour
{

       private void Start ()
       {
            Application.targetFrameRate = 30;
            DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
            
            // The order matters: DataManager's save loading reads ConfigDataManager.configFighter,
            // so the config tables must finish loading before DataManager.Init runs.
            SingletonMono<ConfigDataManager>.I.Init(() =>
            {
                  SingletonMono<DataManager>.I.Init(() =>
                  {
                        SingletonMono<GameManager>.I.Init(() =>
                        {
                              StartCoroutine(StartupSequence());
                        });
                  });
            });
       }

       private IEnumerator StartupSequence()
       {
            yield return new WaitForSeconds(0.5f);
            if (Singleton<GameDataManager>.I.ShowControlTutorial == false)
            {
                  SingletonMono<GameManager>.I.gameMode = GameMode.VERSUS;
                  SingletonMono<DataManager>.I.saveData.gameDifficult = GameDifficult.EASY;
                  SingletonMono<GameManager>.I.IsTutorialMatch = true;
                  SingletonMono<GameManager>.I.player = 0;
                  SingletonMono<GameManager>.I.npc = 1;
                  SingletonMono<GlobalGUI>.I.loadMainMenu.gameObject.SetActive(false);
                  // The main menu loader is hidden first so that only the battle loader is shown;
                  // once the battle is entered, the EmptyMenu canvas is pushed.
                  SingletonMono<GlobalGUI>.I.loadBattle.EnterBattle(() =>
                  {
                        AFramework.UI.CanvasManager.Push("EmptyMenu");
                  });

            }
            else
                  SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
       }
}
