/*
 * Shows the tournament bracket and the main action for the current tournament state. Init reads
 * each round's fighter list from TournamentManager, fills five bracket columns, and marks fighters
 * missing from the next round as losers. It then sets the fight button to FIGHT, CLAIM REWARD or
 * QUIT, depending on whether the player is alive and whether rounds remain. The click handlers
 * capture that state, so Init must run again to reflect later changes. The header reward follows
 * GameManager's difficulty, while the claimed reward follows TournamentManager's CurrentDifficult.
 */
using AFramework;
using AFramework.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournamentMainMenu : AFramework.UI.BaseUIMenu
{
    public GameObject FighterReward;

    public Text DiamondRewardText;
    public Text CoinRewardText;

    public Button BackButton;
    public Button FightButton;

    /// <summary>
    /// Bracket columns run from the first round to the final. Only slot 0 of FighterRound4 is used.
    /// </summary>
    public TournamentFighterUI[] FighterRound0;
    public TournamentFighterUI[] FighterRound1;
    public TournamentFighterUI[] FighterRound2;
    public TournamentFighterUI[] FighterRound3;
    public TournamentFighterUI[] FighterRound4;

    public override void Preload()
    {
        base.Preload();
    }

    public override void Init(object[] initParams)
    {
        base.Init(initParams);
        // At HELL with the reward fighter still locked, the prize is that fighter and no currency
        // text is shown. Otherwise the diamond text shows above EASY and the coin text shows at
        // EASY or below.
        if (!SingletonMono<DataManager>.I.IsUnlockCharacter(TournamentManager.sFighterRewardName) && SingletonMono<GameManager>.I.gameDifficult == GameDifficult.HELL)
        {
            FighterReward.SetActive(true);

            DiamondRewardText.gameObject.SetActive(false);
            CoinRewardText.gameObject.SetActive(false);
        }
        else
        {
            FighterReward.SetActive(false);

            DiamondRewardText.gameObject.SetActive(SingletonMono<GameManager>.I.gameDifficult > GameDifficult.EASY);
            CoinRewardText.gameObject.SetActive(SingletonMono<GameManager>.I.gameDifficult <= GameDifficult.EASY);

            DiamondRewardText.text = string.Format("Champion Reward:     x{0}", Singleton<TournamentManager>.I.GetDiamondReward(SingletonMono<GameManager>.I.gameDifficult));
            CoinRewardText.text = string.Format("Champion Reward:     x{0}", Singleton<TournamentManager>.I.GetDiamondReward(SingletonMono<GameManager>.I.gameDifficult));
        }

        bool isPlayerAlive = Singleton<TournamentManager>.I.IsPlayerAlive();

        List<string> fighterRound0 = Singleton<TournamentManager>.I.GetFighterListAtRound(0);
        List<string> fighterRound1 = Singleton<TournamentManager>.I.GetFighterListAtRound(1);
        List<string> fighterRound2 = Singleton<TournamentManager>.I.GetFighterListAtRound(2);
        List<string> fighterRound3 = Singleton<TournamentManager>.I.GetFighterListAtRound(3);
        List<string> fighterRound4 = Singleton<TournamentManager>.I.GetFighterListAtRound(4);

        // The round 0 list is assumed non-null and at least as long as FighterRound0. Slots are
        // filled in reverse: with 8 slots, list entry 0 goes to slot 7 and entry 7 goes to slot 0.
        for (int i = 0; i < FighterRound0.Length; i++)
        {
            FighterRound0[FighterRound0.Length-1 - i].SetFighter(fighterRound0[i]);

            // A fighter absent from the next round's list lost that match. While the next list is
            // null, that round is unplayed and nobody is marked.
            if(fighterRound1 != null && !fighterRound1.Exists(x => x == fighterRound0[i]))
            {
                FighterRound0[FighterRound0.Length - 1 - i].SetLose();
            }
        }

        int currentRound = Singleton<TournamentManager>.I.GetRound();

        for (int i = 0; i < FighterRound1.Length; i++)
        {
            // Unreached rounds show empty slots. When a list exists, it must be at least as long
            // as its column.
            FighterRound1[FighterRound1.Length -1 - i].SetFighter(fighterRound1 == null ? string.Empty : fighterRound1[i]);
            if (fighterRound1 != null && fighterRound2 != null && !fighterRound2.Exists(x => x == fighterRound1[i]))
            {
                FighterRound1[FighterRound1.Length - 1 - i].SetLose();
            }
        }

        for (int i = 0; i < FighterRound2.Length; i++)
        {
            FighterRound2[FighterRound2.Length- 1 - i].SetFighter(fighterRound2 == null ? string.Empty : fighterRound2[i]);
            if (fighterRound2 != null && fighterRound3 != null && !fighterRound3.Exists(x => x == fighterRound2[i]))
            {
                FighterRound2[FighterRound2.Length - 1 - i].SetLose();
            }
        }

        for (int i = 0; i < FighterRound3.Length; i++)
        {
            FighterRound3[FighterRound3.Length - 1 - i].SetFighter(fighterRound3 == null ? string.Empty : fighterRound3[i]);

            if (fighterRound3 != null && fighterRound4 != null && !fighterRound4.Exists(x => x == fighterRound3[i]))
            {
                FighterRound3[FighterRound3.Length - 1 - i].SetLose();
               
            }
        }

        // A null final list means there is no champion yet, so the slot is cleared.
        if(fighterRound4 == null)
        {
            FighterRound4[0].SetFighter(null);
        }
        else
        {
            FighterRound4[0].SetFighter(fighterRound4[0]);
        }

        // Fighting needs a living player and a round below MaxRound. For example, a player still
        // alive at MaxRound gets CLAIM REWARD, and an eliminated player gets QUIT.
        bool canFight = isPlayerAlive && Singleton<TournamentManager>.I.GetRound() < TournamentManager.MaxRound;

        if (canFight)
        {
            FightButton.GetComponentInChildren<Text>().text = "FIGHT";
        }
        else
        {
            if(isPlayerAlive)
            {
                FightButton.GetComponentInChildren<Text>().text = "CLAIM REWARD";
            }
            else
            {
                FightButton.GetComponentInChildren<Text>().text = "QUIT";
            }
        }

        // Init can run on each show, so old listeners are removed first; otherwise one click would
        // run every earlier handler too.
        FightButton.onClick.RemoveAllListeners();
        FightButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            if (canFight)
            {
                // The tournament's player fighter is assigned before OnPlay, then
                // TournamentManager records the new game.
                SingletonMono<GameManager>.I.player = Singleton<TournamentManager>.I.GetPlayerFighterIndex();
                SingletonMono<GameManager>.I.OnPlay();
                Singleton<TournamentManager>.I.PlayerStartNewGame();
            }
            else
            {
                if (isPlayerAlive)
                {
                    MessageDialogParams param = new MessageDialogParams();
                    param.OnButtonOK += () =>
                    {
                        Singleton<TournamentManager>.I.Surrender();
                        SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(()=>
                        {
                            CanvasManager.PopAllLayer(eUILayer.Menu);
                            CanvasManager.Push("SelectModeMenu", null);
                        });

                    };

                    // The reward is granted and saved as soon as the claim is clicked, before the
                    // dialog is acknowledged. Pressing OK then ends the tournament through
                    // Surrender and returns to SelectModeMenu.
                    if (!SingletonMono<DataManager>.I.IsUnlockCharacter(TournamentManager.sFighterRewardName) && Singleton<TournamentManager>.I.CurrentDifficult == GameDifficult.HELL)
                    {
                        param.msg = "You have win Great Fighter SSJ4!!";
                        SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.ADS, 0, TournamentManager.sFighterRewardName);
                        SingletonMono<DataManager>.I.SaveGameData();
                    }
                    else if(Singleton<TournamentManager>.I.CurrentDifficult > GameDifficult.EASY)
                    {
                        param.msg = string.Format("You have win {0} Diamond!!", Singleton<TournamentManager>.I.GetDiamondReward(Singleton<TournamentManager>.I.CurrentDifficult));

                        SingletonMono<DataManager>.I.AddDiamond(Singleton<TournamentManager>.I.GetDiamondReward(Singleton<TournamentManager>.I.CurrentDifficult));
                        SingletonMono<DataManager>.I.SaveGameData();
                    }
                    else
                    {
                        // At EASY or lower, the same reward amount is paid as coins through
                        // AddZeni.
                        param.msg = string.Format("You have win {0} Coin!!", Singleton<TournamentManager>.I.GetDiamondReward(Singleton<TournamentManager>.I.CurrentDifficult));

                        SingletonMono<DataManager>.I.AddZeni(Singleton<TournamentManager>.I.GetDiamondReward(Singleton<TournamentManager>.I.CurrentDifficult));
                        SingletonMono<DataManager>.I.SaveGameData();
                    }

                    DialogManager.Show(DialogIndex.MessageDialog, param);
                }
                else
                {
                    // An eliminated player gets no reward, and the tournament ends straight away.
                    Singleton<TournamentManager>.I.Surrender();
                    SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() =>
                    {
                        CanvasManager.PopAllLayer(eUILayer.Menu);
                        CanvasManager.Push("SelectModeMenu", null);
                    });
                }
            }
        });

        // Back is offered only while the tournament can continue; otherwise the fight button is
        // the only way out.
        BackButton.gameObject.SetActive(canFight);
        BackButton.onClick.RemoveAllListeners();
        BackButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
            SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() => 
            {
                CanvasManager.PopAllLayer(eUILayer.Menu);
                CanvasManager.Push("SelectModeMenu", null);
            });
        });

        // The rating flag is consumed here even when no dialog shows. The counter advances on each
        // flagged visit until it reaches 12, and the dialog opens at counts 0, 3, 6 and 9, so at
        // most four times.
        if (SingletonMono<GameManager>.I.NeedShowRating)
        {
            SingletonMono<GameManager>.I.NeedShowRating = false;
            if (SingletonMono<DataManager>.I.saveData.ratingCounter < 12)
            {
                if (SingletonMono<DataManager>.I.saveData.ratingCounter % 3 == 0)
                {
                    DialogManager.Show(DialogIndex.RatingDialog);
                }
                ++SingletonMono<DataManager>.I.saveData.ratingCounter;
                SingletonMono<DataManager>.I.SaveGameData();
            }
        }
    }
}
