/*
 * Shows one fighter slot in a character-selection grid as a button whose look reflects lock, trial
 * and chosen state. Init finds the slot's index in the fighter config list and wires the click,
 * which passes this element to the owner's callback and then redraws. The other setters (except
 * SetInteractable) change a flag and call UpdateUI, which recomputes grayscale and frame sprite
 * from those flags and the live unlock state in DataManager. An index equal to the record count
 * marks an extra slot with no fighter, treated as unlocked.
 */
using AFramework;
using AFramework.UI;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SelectCharacterElement : BaseUIComp
{
    private int fighterIndex = -1;
    private bool isPlayerSelect = true;
    private bool isChosen;
    public Image CharacterImage;
    public Sprite SPR_ACTIVE;
    public Sprite SPR_NORMAL;
    public Sprite SPR_TRIAL;
    private bool canTrial;
    private Action<SelectCharacterElement> callback;

    public void Init(ConfigFighterRecord fighterConfig, Action<SelectCharacterElement> callback)
    {
        if (fighterConfig == null)
        {
            // With no config, the index is set one past the last record, for example 10 when there
            // are 10 records; later checks test for this before indexing the records.
            fighterIndex = ConfigDataManager.configFighter.records.Count;
            CharacterImage.sprite = Resources.Load<Sprite>(string.Format("UI/MenuAvatar/{0}", "black"));
        }
        else
        {
            this.fighterIndex = ConfigDataManager.configFighter.records.FindIndex(x => x.name == fighterConfig.name);
            CharacterImage.sprite = Resources.Load<Sprite>(string.Format("UI/MenuAvatar/{0}", fighterConfig.image));
        }
        this.callback = callback;
        CharacterImage.preserveAspect = true;
        GetComponent<Button>().interactable = true;
        GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (this.callback != null)
            {
                this.callback(this);
            }
            UpdateUI();
        });
        UpdateUI();
    }

    public void SetChoosed(bool isChoosed)
    {
        isChosen = isChoosed;
        UpdateUI();
    }

    public void SetIsPlayerSelect(bool isPlayerSelect)
    {
        this.isPlayerSelect = isPlayerSelect;
        UpdateUI();
    }

    public void SetInteractable(bool interactable_)
    {
        // Only the button changes here; the grayscale material is not refreshed until UpdateUI
        // runs again.
        GetComponent<Button>().interactable = interactable_;
    }

    public void SetCanTrail(bool canTrial)
    {
        if (fighterIndex >= ConfigDataManager.configFighter.records.Count)
        {
            this.canTrial = false;
            UpdateUI();
            return;
        }
        ConfigFighterRecord fighterConfig = ConfigDataManager.configFighter.records[fighterIndex];
        bool isUnlocked = DataManager.I.IsUnlockCharacter(fighterConfig.name);
        // Trial needs three things: the caller's flag, a locked fighter, and a gold or diamond
        // price above zero.
        bool hasTrialPrice = (fighterConfig.price_type == CurrencyType.GOLD || fighterConfig.price_type == CurrencyType.DIAMOND) && fighterConfig.unlock_price > 0;
        this.canTrial = canTrial && !isUnlocked && hasTrialPrice;
        UpdateUI();
    }

    public void UpdateUI()
    {
        bool unlocked = true;
        if (fighterIndex < ConfigDataManager.configFighter.records.Count)
        {
            unlocked = DataManager.I.IsUnlockCharacter(ConfigDataManager.configFighter.records[fighterIndex].name);
        }
        // Full colour needs the fighter unlocked, or trialable while the player is selecting, and
        // the button interactable; any other case is grayed.
        CharacterImage.material = (unlocked || (canTrial && isPlayerSelect)) && GetComponent<Button>().interactable ? null : GlobalGUI.I.GrayscaleMaterial;
        GetComponent<Button>().image.material = (unlocked || (canTrial && isPlayerSelect)) && GetComponent<Button>().interactable ? null : GlobalGUI.I.GrayscaleMaterial;

        // Chosen wins over trial, so a chosen fighter shows the active sprite even when it is
        // locked and trialable.
        if (isChosen)
        {
            GetComponent<Button>().image.sprite = SPR_ACTIVE;
        }
        else
        {
            GetComponent<Button>().image.sprite = canTrial && isPlayerSelect && !unlocked ? SPR_TRIAL : SPR_NORMAL;
        }

    }

    public int FighterIndex
    {
        get
        {
            return fighterIndex;
        }
    }

    public bool CanTrial
    {
        get
        {
            return canTrial;
        }
    }

    public bool CanChoose
    {
        get
        {
            // The index check comes before the lookup, so the extra slot returns true without
            // reading past the end of the list.
            return canTrial && isPlayerSelect ||
                fighterIndex >= ConfigDataManager.configFighter.records.Count ||
                DataManager.I.IsUnlockCharacter(ConfigDataManager.configFighter.records[fighterIndex].name);
        }
    }
}
