/*
 * Shows a carousel of fighter packs sold through ShopManager, one page per position in the
 * parallel AGAMEPACK arrays. It lets the player page through the packs still on sale and buy the
 * current one. Setup builds the list of available page positions, wires the three buttons and then
 * calls Display. Display lays out the current page, or hides the dialog when that page is not
 * available. Update runs the starter countdown and closes the dialog when the countdown reaches
 * zero.
 */
using AFramework;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BuyFighterPackDialog : BaseDialog
{
    public Text DialogTitleText;
    public Text DialogDescriptionText;
    public Text DiscountText;
    public Button BuyButton;
    public Button NextButton;
    public Button BackButton;
    public RectTransform PackContents;
    public Text StarterPackTimeText;

    /// <summary>
    /// The five arrays are parallel: position i describes one page, and AGAMEPACK_INDEX[i] picks
    /// the ShopManager.AGamePack entry that page sells. AGAMEPACK_COUNT takes the shortest length,
    /// so no page reads past any array.
    /// </summary>
    private static string[] AGAMEPACK_DESCRIPTION = new string[] { "Contains 24 special characters in the game!"
        , "Don't miss it. Limited time only!"
        , "Feel the power of Ultra Instinct!"
        , "You are old if you know all of them!" };
    private static string[] AGAMEPACK_NAME = new string[] { "Universal Pack", "Starter Pack", "Ultra Instinct Pack", "Old God Pack" };
    private static int[] AGAMEPACK_DISCOUNT = new int[] { 90, 50, 40, 70 };
    private static int[] AGAMEPACK_INDEX = new int[] { 17, 6, 12, 25 };
    private static string[] AGAMEPACK_PRICE = new string[] { "$9.99", "$0.99", "$1.99", "$1.99" };
    private static int AGAMEPACK_COUNT = Mathf.Min(AGAMEPACK_INDEX.Length, AGAMEPACK_DISCOUNT.Length, AGAMEPACK_NAME.Length, AGAMEPACK_DESCRIPTION.Length, AGAMEPACK_PRICE.Length);

    private int _packIndex;
    /// <summary>
    /// Positions of the pages still on sale, in ascending order. Next and Back step through this
    /// list rather than through all pages.
    /// </summary>
    private List<int> _packIndexs;

    public override void Setup(DialogParams dialogParams)
    {
        var param = dialogParams as BuyFighterPackDialogParams;

        _packIndex = param.PackIndex;

        _packIndexs = new List<int>();
        for (int i = 0; i < AGAMEPACK_COUNT; i++)
        {
            // A page is left out when its pack is already bought. The page whose shop index is 6
            // is also left out once 86400 seconds (24 hours) have passed since
            // saveData.starterPackTime.
            if (Singleton<GameDataManager>.I.IsBoughtIAPPack(ShopManager.AGamePack[AGAMEPACK_INDEX[i]]) 
                || (AGAMEPACK_INDEX[i] == 6 && (TimeUtility.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds >= 86400)
                )
            {
                continue;
            }
            _packIndexs.Add(i);
        }

        // Listeners are cleared first, so calling Setup again does not stack handlers on the
        // buttons.
        BuyButton.onClick.RemoveAllListeners();
        BuyButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            DialogManager.Hide();
            SingletonMono<ShopManager>.I.BuyAGamePack(AGAMEPACK_INDEX[_packIndex]);
        });
        NextButton.onClick.RemoveAllListeners();
        NextButton.onClick.AddListener(() =>
        {
            // Moves to the neighbouring position in _packIndexs. Display hides the button that
            // would step past either end of the list.
            int current = _packIndexs.FindIndex(x => x == _packIndex);
            _packIndex = _packIndexs[current + 1];
            Display();
        });
        BackButton.onClick.RemoveAllListeners();
        BackButton.onClick.AddListener(() =>
        {
            int current = _packIndexs.FindIndex(x => x == _packIndex);
            _packIndex = _packIndexs[current - 1];
            Display();
        });

        Display();
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    private void Display()
    {
        // Clamps the page into the arrays' range. The dialog then closes if nothing is on sale or
        // the requested page is not on sale.
        _packIndex = Mathf.Clamp(_packIndex, 0, AGAMEPACK_COUNT - 1);

        if (_packIndexs.Count == 0 || !_packIndexs.Contains(_packIndex)) 
        {
            DialogManager.Hide();
            return;
        }

        StarterPackTimeText.gameObject.SetActive(_packIndex == 1);

        // Each page is 1024 units wide, so page 2 scrolls the contents to x = -2048.
        PackContents.anchoredPosition = new Vector2(-1024 * _packIndex, 0);
        DialogTitleText.text = AGAMEPACK_NAME[_packIndex];
        DialogDescriptionText.text = AGAMEPACK_DESCRIPTION[_packIndex];
        DiscountText.text = $"-{AGAMEPACK_DISCOUNT[_packIndex]}%";
        BuyButton.GetComponentInChildren<Text>().text = AGAMEPACK_PRICE[_packIndex];

        int currenIndex = _packIndexs.FindIndex(x => x == _packIndex);
        NextButton.gameObject.SetActive(currenIndex < _packIndexs.Count - 1);
        BackButton.gameObject.SetActive(currenIndex > 0);
    }

    /// <summary>
    /// Does its work each frame only while the countdown text is shown, which is on page position
    /// 1.
    /// </summary>
    private void Update()
    {
        if (!StarterPackTimeText.gameObject.activeSelf)
            return;
        // Remaining time is 24 hours minus the time since starterPackTime. For example, 3661
        // seconds left is shown as 01:01:01.
        double secondsLeft = 24.0 * 60.0 * 60.0 - (TimeUtility.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds;

        if (secondsLeft <= 0)
        {
            DialogManager.Hide();
            return;
        }

        StarterPackTimeText.text = $"Countdown: {Timespan((int)secondsLeft)}";
    }

    private string Timespan(int time)
    {
        int second = time % 60;
        int minus = time / 60 % 60;
        int hour = time / 3600;
        return $"{hour:D2}:{minus:D2}:{second:D2}";
    }

    /// <summary>
    /// Returns the page position whose pack string matches, or -1 when no page sells that pack.
    /// </summary>
    public static int FindPackIndex(string pack) {
        return Array.FindIndex(AGAMEPACK_INDEX, x => ShopManager.AGamePack[x] == pack);
    }
}
