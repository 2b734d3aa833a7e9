/*
 * Store screen that shows the diamond and zeni balances, forwards pack purchases to the shop
 * manager by index, and offers rewarded videos that grant currency. Preload wires the back button
 * and Init refreshes the view through UpdateUI. The ad handlers add the reward, save it and
 * refresh the menus before showing the player what they got.
 */
using AFramework;
using AFramework.UI;
using UnityEngine;
using UnityEngine.UI;


public class IAPStoreMenu : AFramework.UI.BaseUIMenu
{
    public Button BackButton;
    public Text DiamondText;
    public Text ZenieText;

    /// <summary>
    /// Badges that are shown only while the game data manager reports a first-purchase bonus;
    /// UpdateUI sets them all together.
    /// </summary>
    public GameObject[] FirstPurchase;

    public override void Preload()
    {
        base.Preload();

        // Back plays the click sound and pops this menu only once the loading view calls back.
        this.BackButton.onClick.AddListener(delegate ()
        {
            AudioManager.I.PlaySound(MenuSoundIndex.CLICK);

            GlobalGUI.I.loadUIView.StartLoadView(() =>
            {
                Pop();
            });
        });
    }

    public override void Init(object[] initParams)
    {
        base.Init(initParams);
        UpdateUI();
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        this.DiamondText.text = DataManager.I.diamond.ToString();
        this.ZenieText.text = DataManager.I.zeni.ToString();

        // Passing true also finds CheckIAP components on inactive children, so every one of them
        // is switched back on at each refresh.
        var listCheckIAP = GetComponentsInChildren<CheckIAP>(true);
        for (int i = 0; i < listCheckIAP.Length; i++)
        {
            listCheckIAP[i].enabled = true;
        }

        for (int i = 0; i < FirstPurchase.Length; i++)
        {
            FirstPurchase[i].SetActive(Singleton<GameDataManager>.I.HasFirstPurchaseBonus());
        }
    }

    /// <summary>
    /// Called from the UI with a pack index, which goes unchanged to ShopManager.BuyAGamePack.
    /// </summary>
    public void OnButtonBuyPack(int index)
    {
        AudioManager.I.PlaySound(MenuSoundIndex.CLICK);
        ShopManager.I.BuyAGamePack(index);
    }

    public void OnWatchAdsDiamond()
    {
        AudioManager.I.PlaySound(MenuSoundIndex.CLICK);
        MessageWithOptionDialogParams param = new MessageWithOptionDialogParams();
        param.isWatchAds = true;
        param.option = "Watch";
        param.defaultOption = "Back";
        param.OnBackButton = () => { };
        // Only the Watch option plays a video, and Back closes with an empty handler. The 5
        // diamonds are added inside the video callback, then saved and the menus refreshed before
        // the confirmation dialog appears.
        param.OnOptionButton = () =>
        {
            AdsManager.I.ShowVideo((error) =>
            {
                DataManager.I.AddDiamond(5);

                DataManager.I.SaveGameData();
                CanvasManager.RefreshMenu();

                MessageDialogParams messageParams = new MessageDialogParams();
                messageParams.msg = "You get 5 Diamond!";
                DialogManager.Show(DialogIndex.MessageDialog, messageParams);
            });
        };
        param.msg = "Watch short video to get 5 Diamond";
        DialogManager.Show(DialogIndex.MessageWithOptionDialog, param);
    }

    /// <summary>
    /// Same flow as the diamond offer, but the video callback adds 20 zeni, which the dialogs call
    /// Coin.
    /// </summary>
    public void OnWatchAdsCoin()
    {
        AudioManager.I.PlaySound(MenuSoundIndex.CLICK);
        MessageWithOptionDialogParams param = new MessageWithOptionDialogParams();
        param.isWatchAds = true;
        param.option = "Watch";
        param.defaultOption = "Back";
        param.OnBackButton = () => { };
        param.OnOptionButton = () =>
        {
            AdsManager.I.ShowVideo((error) =>
            {
                DataManager.I.AddZeni(20);
                DataManager.I.SaveGameData();

                CanvasManager.RefreshMenu();

                MessageDialogParams messageParams = new MessageDialogParams();
                messageParams.msg = "You get 20 Coin!";
                DialogManager.Show(DialogIndex.MessageDialog, messageParams);
            });
        };

        param.msg = "Watch short video to get 20 Coin";
        DialogManager.Show(DialogIndex.MessageWithOptionDialog, param);
    }

}
