/*
 * Builds and runs a fighter-selection screen. Preload creates one list element for each fighter
 * config record it keeps, adds one extra element at the end, and wires up the buttons. Init resets
 * every element for the requested game mode and restores the last chosen hero. Clicking an element
 * either moves the highlight and updates the player or NPC skeleton skin, or opens a purchase or
 * info dialog for a fighter that cannot be chosen. Versus and training modes use two stages,
 * player pick then enemy pick, tracked by mIsPlayerSelect, and UpdateUI recomputes which buttons
 * are visible and the list order.
 */
using System;
using System.Collections.Generic;
using AFramework;
using AFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using UnityEngine.SceneManagement;

public class SelectFighterMenu : BaseUIMenu
{
	/// <summary>
	/// True for the modes that need a second, enemy pick after the player pick.
	/// </summary>
	private bool NeedChooseEnemy => mCurrentMode == GameMode.VERSUS || mCurrentMode == GameMode.TRANING;

	public SkeletonGraphic PlayerImage;
	public Button ChooseButton;
	public Button TrialButton;
	public SkeletonGraphic NPCImage;
	public Button FightButton;

	public Transform CharacterContent;
	public SelectCharacterElement SelectCharacterElementPrefab;

	public Button BackButton;

	/// <summary>
	/// Holds one element per kept fighter record in config order, with the extra element added
	/// last; UpdateUI relies on that last position.
	/// </summary>
	private List<SelectCharacterElement> mCharacterUIList;
	/// <summary>
	/// The highlighted element: the player's pick while mIsPlayerSelect is true, the enemy's pick
	/// otherwise. It is first set in Init, so the button handlers assume Init has already run.
	/// </summary>
	private SelectCharacterElement mCurrentFighterUI;

	private bool mIsPlayerSelect = true;
	private GameMode mCurrentMode;
	/// <summary>
	/// Trial is offered only in versus mode when GameDataManager reports a trial available, and it
	/// is computed once per Init.
	/// </summary>
	private bool mCanTrial;

	public override void Preload()
	{
		base.Preload();
		// In the enemy stage, Back returns to the player stage instead of leaving. It
		// re-highlights the element of the stored GameManager player and re-enables it, because
		// entering the enemy stage may have disabled it.
		BackButton.onClick.AddListener(() =>
		{
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);

            if (mIsPlayerSelect)
			{
				mCurrentFighterUI.SetChoosed(false);
				SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() => Pop());
			}
			else
			{
				mIsPlayerSelect = true;
				mCurrentFighterUI.SetChoosed(false);
				mCurrentFighterUI = mCharacterUIList.Find(x => x.FighterIndex == SingletonMono<GameManager>.I.player);
				mCurrentFighterUI.SetChoosed(true);
				mCurrentFighterUI.SetInteractable(true);
                // Indexes at or past the record count have no config record, so the fallback skin
                // is used.
                if (mCurrentFighterUI.FighterIndex < ConfigDataManager.configFighter.records.Count)
                {
                    PlayerImage.Skeleton.SetSkin(ConfigDataManager.configFighter.records[mCurrentFighterUI.FighterIndex].skin_name);
                }
                else
                {
                    PlayerImage.Skeleton.SetSkin("Stickman");
                }
				PlayerImage.Skeleton.SetSlotsToSetupPose();
				UpdateUI();
			}
		});
		FightButton.onClick.AddListener(() =>
		{
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

            OnFightButton();
		});
		// In modes without an enemy pick, Choose acts directly as the fight action.
		ChooseButton.onClick.AddListener(() =>
		{
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

            if (NeedChooseEnemy)
			{
				OnChooseEnemyButton();
			}
			else
			{
				OnFightButton();
			}
		});
        TrialButton.onClick.AddListener(() =>
		{
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

            // The ad flag is cleared on every Init, so after one watched video, trial clicks skip
            // the ad dialog only until the menu is initialised again.
            if (SingletonMono<GameManager>.I.HaveViewAdsTrial)
            {
                OnChooseEnemyButton();
            }
            else
            {
                MessageWithOptionDialogParams param = new MessageWithOptionDialogParams();
                param.isWatchAds = true;
                param.option = "Watch";
                param.defaultOption = "Back";
                param.OnBackButton = () =>
                {

                };
                param.OnOptionButton = () =>
                {
                    if (SingletonMono<AdsManager>.I.IsVideoAvaiable())
                    {
                        // The video callback sets the flag, so later trial clicks skip this
                        // dialog, and then starts the enemy stage.
                        SingletonMono<AdsManager>.I.ShowVideo(error =>
                        {
                            SingletonMono<GameManager>.I.HaveViewAdsTrial = true;
                            OnChooseEnemyButton();
                        });
                    }
                    else
                    {
                        MessageDialogParams errorParams = new MessageDialogParams();
                        errorParams.msg = "Ads not available! Please come back later!";
                        DialogManager.Show(DialogIndex.MessageDialog, errorParams);
                    }
                };
                param.msg = String.Format("Watch ads video to try fighter!!\nYou can try fighter once per day!");
                DialogManager.Show(DialogIndex.MessageWithOptionDialog, param);
            }
		});

		mCharacterUIList = new List<SelectCharacterElement>();
		// Works on a copy of the records, so removing coming-soon fighters and locked gift
		// fighters does not change the config list itself.
		List<ConfigFighterRecord> FighterList = new List<ConfigFighterRecord>(ConfigDataManager.configFighter.records);
        FighterList.RemoveAll(x => x.price_type == CurrencyType.COMMING_SOON);
        FighterList.RemoveAll(x => x.price_type == CurrencyType.NOEL_GIFT && !SingletonMono<DataManager>.I.IsUnlockCharacter(x.name));
		for (int i = 0; i < FighterList.Count; i++)
		{
			SelectCharacterElement element = Instantiate(SelectCharacterElementPrefab, CharacterContent);
			element.Init(FighterList[i], CharacterUI_Click);
			mCharacterUIList.Add(element);
		}

		// The extra element is initialised with no config record and appended after all fighters,
		// which makes it the last list entry.
		SelectCharacterElement random = Instantiate(SelectCharacterElementPrefab, CharacterContent);
		mCharacterUIList.Add(random);
		random.Init(null, CharacterUI_Click);

		// The template is hidden after cloning, so only the instantiated elements are shown.
		SelectCharacterElementPrefab.gameObject.SetActive(false);
	}
	public override void Init(object[] initParams)
	{
		base.Init(initParams);
		// The first init parameter must be a GameMode.
		mCurrentMode = (GameMode)initParams[0];
        mCanTrial = mCurrentMode == GameMode.VERSUS && Singleton<GameDataManager>.I.IsTrialAvailable();
        SingletonMono<GameManager>.I.HaveViewAdsTrial = false;
        for (int i = 0; i < mCharacterUIList.Count; i++)
		{
			mCharacterUIList[i].SetInteractable(true);
			mCharacterUIList[i].SetIsPlayerSelect(true);
            mCharacterUIList[i].SetCanTrail(mCanTrial);
            mCharacterUIList[i].SetChoosed(false);
		}
		mIsPlayerSelect = true;

		NPCImage.transform.parent.gameObject.SetActive(NeedChooseEnemy);
		int lastChoose = AFramework.SingletonMono<DataManager>.I.saveData.lastHeroChoose;
        // Falls back to fighter 0 when the saved hero is locked, unless trial is available, in
        // which case a locked saved hero stays selected. Example: saved hero 3 is locked and trial
        // is off, so lastChoose becomes 0.
        if (!SingletonMono<DataManager>.I.IsUnlockCharacter(ConfigDataManager.configFighter.records[SingletonMono<DataManager>.I.saveData.lastHeroChoose].name)
            && !mCanTrial
		   )
		{
			lastChoose = 0;
		}
		mCurrentFighterUI = mCharacterUIList.Find(x => x.FighterIndex == lastChoose);
		mCurrentFighterUI.SetChoosed(true);

        PlayerImage.Skeleton.SetSkin(ConfigDataManager.configFighter.records[mCurrentFighterUI.FighterIndex].skin_name);
		PlayerImage.Skeleton.SetSlotsToSetupPose();

        // The NPC preview starts on record 1's skin; OnChooseEnemyButton later sets its own
        // default enemy.
        NPCImage.Skeleton.SetSkin(ConfigDataManager.configFighter.records[1].skin_name);
		NPCImage.Skeleton.SetSlotsToSetupPose();
		UpdateUI();
	}

	void CharacterUI_Click(SelectCharacterElement element)
	{
		if (element.CanChoose)
		{
            // The fallback skin covers an element whose index has no config record, such as the
            // extra element.
            string skin = "Stickman";
            if (element.FighterIndex < ConfigDataManager.configFighter.records.Count)
            {
                skin = ConfigDataManager.configFighter.records[element.FighterIndex].skin_name;
            }
            
			if (mCurrentFighterUI != null)
			{
				mCurrentFighterUI.SetChoosed(false);
			}
			mCurrentFighterUI = element;
			mCurrentFighterUI.SetChoosed(true);
			
			// The same click handler serves both stages; only the target preview skeleton changes.
			if (mIsPlayerSelect)
			{
				PlayerImage.Skeleton.SetSkin(skin);
				PlayerImage.Skeleton.SetSlotsToSetupPose();
			}
			else
			{
				NPCImage.Skeleton.SetSkin(skin);
				NPCImage.Skeleton.SetSlotsToSetupPose();
			}
			UpdateUI();
		}
		else
		{
            // Locked fighters open a dialog. The first fighter-pack list containing the name wins,
            // mapping packs 1 to 5 to pack indices 2 to 6. Otherwise, pack index 1 is offered for
            // diamond fighters whose unlock_price is -200 while fewer than 86400 seconds have
            // passed since starterPackTime. Casino fighters point to the spin menu, and anything
            // else opens the single-fighter purchase dialog.
            var fighterConfig = ConfigDataManager.configFighter.records[element.FighterIndex];
            BuyFighterPackDialogParams packParams = new BuyFighterPackDialogParams();
            if (Array.Exists(ShopManager.Pack1_Fighters, x => x == fighterConfig.name))
            {
                packParams.PackIndex = 2;
                DialogManager.Show(DialogIndex.BuyFighterPackAllDialog, packParams);
            }
            else if (Array.Exists(ShopManager.Pack2_Fighters, x => x == fighterConfig.name))
            {
                packParams.PackIndex = 3;
                DialogManager.Show(DialogIndex.BuyFighterPackAllDialog, packParams);
            }
            else if (Array.Exists(ShopManager.Pack3_Fighters, x => x == fighterConfig.name))
            {
                packParams.PackIndex = 4;
                DialogManager.Show(DialogIndex.BuyFighterPackAllDialog, packParams);
            }
            else if (Array.Exists(ShopManager.Pack4_Fighters, x => x == fighterConfig.name))
            {
                packParams.PackIndex = 5;
                DialogManager.Show(DialogIndex.BuyFighterPackAllDialog, packParams);
            }
            else if (Array.Exists(ShopManager.Pack5_Fighters, x => x == fighterConfig.name))
            {
                packParams.PackIndex = 6;
                DialogManager.Show(DialogIndex.BuyFighterPackAllDialog, packParams);
            }
            else if ((TimeUtility.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds < 86400d 
                     && fighterConfig.unlock_price == -200
                     && fighterConfig.price_type == CurrencyType.DIAMOND
                    )
            {
                packParams.PackIndex = 1;
                DialogManager.Show(DialogIndex.BuyFighterPackAllDialog, packParams);
            }
            else if (fighterConfig.price_type == CurrencyType.CASINO)
            {
                MessageWithOptionDialogParams param = new MessageWithOptionDialogParams();
                param.isWatchAds = false;
                param.msg = String.Format("{0} only unlock in Lucky Spin!!", fighterConfig.display_name);
                param.option = "SPIN";
                param.OnOptionButton = () =>
                {
                    // The casino menu is pushed through the loading view rather than immediately.
                    SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() =>
                    {
                        CanvasManager.Push("CasinoMenu", null);
                    });
                };
                DialogManager.Show(DialogIndex.MessageWithOptionDialog, param);
            }
            else
            {
                BuyFighterDialogParams param = new BuyFighterDialogParams();
                param.FighterIndex = element.FighterIndex;
                DialogManager.Show(DialogIndex.BuyFighterDialog, param);
            }
		}
	}

	void OnFightButton()
	{
		// In enemy-pick modes the player was already stored by OnChooseEnemyButton, so the
		// highlighted element is the NPC; in other modes it is the player.
		if (NeedChooseEnemy)
		{
			SingletonMono<GameManager>.I.npc = mCurrentFighterUI.FighterIndex;
		}
		else
		{
			SingletonMono<GameManager>.I.player = mCurrentFighterUI.FighterIndex;
		}

		if (mCurrentMode == GameMode.TRANING)
		{
			SingletonMono<GameManager>.I.OnPlay();
        }
        else if (mCurrentMode == GameMode.TOURNAMENT)
        {
            // An index equal to the record count triggers a random pick among unlocked fighters
            // before joining. Example: with 20 records and player 20, a random entry from
            // GetUnlockedFighter replaces it.
            if (SingletonMono<GameManager>.I.player == ConfigDataManager.configFighter.records.Count)
            {
                List<int> listUnlock = SingletonMono<GameManager>.I.GetUnlockedFighter();
                SingletonMono<GameManager>.I.player = listUnlock[UnityEngine.Random.Range(0, listUnlock.Count)];
            }
            string fighterName = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.player].name;
            Singleton<TournamentManager>.I.JoinTournament(fighterName);
            SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() =>
            {
                CanvasManager.Push("TournamentMainMenu", null);
            });
		}
		else if (Singleton<GameDataManager>.I.IsBoughtIAPPack("com.dragon.booster"))
		{
			DialogManager.Show(DialogIndex.BoosterDialogAfterBuyIAP);
		}
		else
		{
			DialogManager.Show(DialogIndex.BoosterDialog);
		}
	}
	void OnChooseEnemyButton()
	{
		// Stores the player pick before switching to the enemy stage; Back later uses this to
		// restore the highlight.
		SingletonMono<GameManager>.I.player = mCurrentFighterUI.FighterIndex;
		mIsPlayerSelect = false;

		if (NeedChooseEnemy)
		{
			// The player's own element is disabled so it cannot also be picked as the enemy,
			// except the element at the record-count index.
			if (mCurrentFighterUI.FighterIndex != ConfigDataManager.configFighter.records.Count)
			{
				mCurrentFighterUI.SetInteractable(false);
			}
			mCurrentFighterUI.SetChoosed(false);
			// The default enemy is fighter 1, or fighter 2 when the player is fighter 1, so the
			// two start out different.
			int enemyIndex = SingletonMono<GameManager>.I.player == 1 ? 2 : 1;
			mCurrentFighterUI = mCharacterUIList.Find(x => x.FighterIndex == enemyIndex);
			mCurrentFighterUI.SetChoosed(true);

            NPCImage.Skeleton.SetSkin(ConfigDataManager.configFighter.records[enemyIndex].skin_name);
			NPCImage.Skeleton.SetSlotsToSetupPose();

		}
		UpdateUI();
	}

	public override void UpdateUI()
	{
		base.UpdateUI();

		// In the player stage, Trial and Choose never show together: Trial appears only when the
		// highlighted fighter can be trialled.
		bool canTrial = mCurrentFighterUI.CanTrial;

		TrialButton.gameObject.SetActive(NeedChooseEnemy && canTrial && mIsPlayerSelect);
		ChooseButton.gameObject.SetActive(NeedChooseEnemy && !canTrial && mIsPlayerSelect);
		// Fight shows in modes without an enemy pick, or once the enemy stage has been reached.
		FightButton.gameObject.SetActive(!NeedChooseEnemy || !mIsPlayerSelect);
        FightButton.GetComponentInChildren<Text>().text = mCurrentMode == GameMode.TOURNAMENT ? "Join\nTournament" : "FIGHT";
		Vector2 sizeDelta = (FightButton.transform as RectTransform).sizeDelta;
        // The taller button height makes room for the two-line tournament label.
        sizeDelta.y = mCurrentMode == GameMode.TOURNAMENT ? 80 : 60;
		(FightButton.transform as RectTransform).sizeDelta = sizeDelta;

        // Reorders siblings: unlocked fighters first in list order, then the extra element, then,
        // if trial is on, locked fighters that can be trialled. Other elements keep later
        // positions. Both loops stop before the last list entry, which is the extra element.
        int setIndex = 0;
        for (int i = 0; i < mCharacterUIList.Count - 1; i++)
        {
            mCharacterUIList[i].SetIsPlayerSelect(mIsPlayerSelect);
            if (mCharacterUIList[i].FighterIndex < ConfigDataManager.configFighter.records.Count 
                && SingletonMono<DataManager>.I.IsUnlockCharacter(ConfigDataManager.configFighter.records[mCharacterUIList[i].FighterIndex].name))
            {
                mCharacterUIList[i].transform.SetSiblingIndex(setIndex++);
            }
		}
        mCharacterUIList[mCharacterUIList.Count - 1].transform.SetSiblingIndex(setIndex++);
        if (mCanTrial)
        {
            for (int i = 0; i < mCharacterUIList.Count - 1; i++)
            {
                if (mCharacterUIList[i].FighterIndex < ConfigDataManager.configFighter.records.Count 
                    && !SingletonMono<DataManager>.I.IsUnlockCharacter(ConfigDataManager.configFighter.records[mCharacterUIList[i].FighterIndex].name)
                    && mCharacterUIList[i].CanTrial)
                {
                    mCharacterUIList[i].transform.SetSiblingIndex(setIndex++);
                }
            }
        }
	}
}
