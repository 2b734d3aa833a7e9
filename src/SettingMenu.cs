/*
 * Settings screen. Preload wires the back button, an external fan page link, feedback mail, the
 * gift code and help dialogs, and three toggles. The toggles mirror DataManager's sound, music and
 * vibration flags. Feedback opens a mailto URI that SendMail builds, with the device model and a
 * short device id in the body.
 */
using AFramework;
using AFramework.UI;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SettingMenu : BaseUIMenu
{
    public Button BackButton;

    public ToggleButton SoundToggle;
    public ToggleButton MusicToggle;
    public ToggleButton VibrateToggle;

    public Button FBButton;
    public Button MailButton;

    public Button GiftCodeButton;
    public Button ControlButton;

    public override void Preload()
    {
        base.Preload();
        //Add Listenner
        BackButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
            // Pop runs inside the loading view's callback and returns to the menu beneath this
            // one.
            SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() =>
            {
                Pop();
            }
            );
        });

        FBButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            Application.OpenURL("https://fanpage.example/game");
        });

        MailButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            SendMail();
        });

        GiftCodeButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            DialogManager.Show(DialogIndex.GiftCodeDialog);
        });

        ControlButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            DialogManager.Show(DialogIndex.HelpDialog);
        });

        // Each toggle starts from the stored flag. Its callback writes the new state back to that
        // same flag, so the toggle and the flag stay in step.
        SoundToggle.Init(SingletonMono<DataManager>.I.isSoundOn, (isOn) =>
        {
            SingletonMono<DataManager>.I.isSoundOn = isOn;
        }
        );

        MusicToggle.Init(SingletonMono<DataManager>.I.isMusicOn, (isOn) =>
        {
            SingletonMono<DataManager>.I.isMusicOn = isOn;
        }
        );

        VibrateToggle.Init(SingletonMono<DataManager>.I.isVibrateOn, (isOn) =>
        {
            SingletonMono<DataManager>.I.isVibrateOn = isOn;
        }
        );
    }

    private void SendMail()
    {
        // sb becomes the whole mailto URI; body holds the message text that is escaped into it.
        StringBuilder sb = new StringBuilder();

        StringBuilder body = new StringBuilder();

        // The body ends with the device model and the short id from GiftCodeManager, which
        // identify the sending device.
        body.Append("Feedback ...\n\n\n\n")
        .Append("-------------------------------\n")
        .Append("We'd love to know how we make Stick Shadow better. \n\n")
        .Append("-------------------------------\n")
        .Append("Sent from ")
        .Append(SystemInfo.deviceModel)
        .Append("\n")
        .Append("Id: ")
        .Append(SingletonMono<GiftCodeManager>.I.GetShortUDID());

        sb.Append("mailto:").Append("feedback@mail.example");
        // Subject and body go through Uri.EscapeDataString, so spaces, newlines, brackets and any
        // & or ? become percent escapes and cannot break the query part.
        sb.Append("?subject=").Append(System.Uri.EscapeDataString("[FB] Feedback User"));
        sb.Append("&body=").Append(System.Uri.EscapeDataString(body.ToString()));

        Application.OpenURL(sb.ToString());
    }
}
