/*
 * Lists every fighter the player may see as a card and keeps the balance and count labels current.
 * Preload runs once: it copies the config records, drops the hidden ones, sorts the rest by
 * currency and then by price, and clones one FighterCollectionElement per record. Init and
 * UpdateUI then redraw the labels and every card. The store and back buttons act through the
 * global loading view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AFramework;
using AFramework.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CollectionMenu : BaseUIMenu
{

    public Text TitleText;
    public Button ZenieButton;
    public Button DiamondButton;
    public Text ZenieText;
    public Text DiamondText;
    public Button BackButton;
    public Button IAPStoreButton;
    public RectTransform FighterContent;

    public FighterCollectionElement FighterCollectionElementPrefab;
    /// <summary>
    /// Cards created in Preload, in sorted display order; UpdateUI walks this list so each card
    /// redraws its own lock state.
    /// </summary>
    private List<FighterCollectionElement> mFighterUIs;

    public override void Preload()
    {
        base.Preload();
        mFighterUIs = new List<FighterCollectionElement>();
        // The filter and sort work on a copy, so the shared config list keeps its own order and
        // count, which UpdateUI still uses as the title's total.
        List<ConfigFighterRecord> records = new List<ConfigFighterRecord>(ConfigDataManager.configFighter.records);
        // Coming-soon fighters never appear, and holiday gift fighters appear only once the player
        // has unlocked them.
        records.RemoveAll(x => x.price_type == CurrencyType.COMMING_SOON || (x.price_type == CurrencyType.NOEL_GIFT && false == SingletonMono<DataManager>.I.IsUnlockCharacter(x.name)));
        records.Sort(delegate (ConfigFighterRecord x, ConfigFighterRecord y)
        {
            // Rank comes from the currency's position in sFighterOrderByCurrency; a currency
            // missing from that array gets -1 and sorts before every listed one.
            int xorder = Array.FindIndex(sFighterOrderByCurrency ,xf => xf == x.price_type);
            int yorder = Array.FindIndex(sFighterOrderByCurrency, yf => yf == y.price_type);
            if (xorder > yorder)
                return 1;
            else if (xorder < yorder)
                return -1;
            else
            {
                bool invert = false;
                if (x.price_type == CurrencyType.DIAMOND)
                {
                    // A negative diamond price flips the price comparison: with prices -1 and 50,
                    // -1 < 50 would return -1, but inverted it returns 1, so the -1 entry lands
                    // after the 50 entry.
                    if (x.unlock_price < 0 || y.unlock_price < 0)
                        invert = true;
				}
				if (x.unlock_price > y.unlock_price)
					return invert ? -1 : 1;
                else if (x.unlock_price < y.unlock_price)
                    return invert ? 1 : -1;
				else
                    return 0;
			}

		});
        FighterCollectionElement fighterUI = null;
        for (int i = 0; i < records.Count; i++)
        {
            fighterUI = Instantiate(FighterCollectionElementPrefab, FighterContent);
            fighterUI.Init(records[i]);
            mFighterUIs.Add(fighterUI);
        }
        // The template is hidden only after cloning, so the clones keep the active state it had
        // when they were copied.
        FighterCollectionElementPrefab.gameObject.SetActive(false);
        BackButton.onClick.AddListener(OnBackButton);
        IAPStoreButton.onClick.AddListener(OnIAPStoreButton);
        ZenieButton.onClick.AddListener(OnIAPStoreButton);
        DiamondButton.onClick.AddListener(OnIAPStoreButton);
    }

    public override void Init(params object[] initParams)
    {
        base.Init(initParams);
        UpdateUI();
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        ZenieText.text = DataManager.I.zeni.ToString();
        DiamondText.text = DataManager.I.diamond.ToString();
        // The total counts every config record, including the filtered-out ones, so it can exceed
        // the number of cards shown.
        TitleText.text = string.Format("CHARACTER: {0}/{1}", SingletonMono<DataManager>.I.GetNumUnlockedCharacter(), ConfigDataManager.configFighter.records.Count);
        for (int i = 0; i < mFighterUIs.Count; i++)
        {
            mFighterUIs[i].UpdateUI();
        }
    }

    void OnIAPStoreButton()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() =>
        {
            CanvasManager.Push("IAPStoreMenu", null);
        });
    }

    private static CurrencyType[] sFighterOrderByCurrency = new CurrencyType[]
    {
        CurrencyType.DIRECT_ADS,
        CurrencyType.ZENIE,
        CurrencyType.DIAMOND,
        CurrencyType.CASINO,
        CurrencyType.NOEL_GIFT,
        CurrencyType.ADS,
        CurrencyType.COMMING_SOON,
    };

    void OnBackButton()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(()=> 
        {
            Pop();
        });
    }

}
