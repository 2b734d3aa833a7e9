/*
 * Handles the buttons of a rating prompt. Each handler plays the menu click sound and hides the
 * dialog through DialogManager. RateNow and OnYes also send a "RATING" tracking event, write a
 * value into the saved data's rating counter and open a store page.
 */
using UnityEngine;
using UnityEngine.UI;
using AFramework;

public class RatingDialog : BaseDialog
{

    public Text msg;
    
    System.Action onYesOption;
    System.Action onNoOption;

    public void RateNow()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        SingletonMono<TrackingManager>.I.TrackEvent("RATING");
		// Writes 45 here, where OnYes writes 12 to the same field.
		SingletonMono<DataManager>.I.saveData.ratingCounter = 45;
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.sellarel.stickfighter.saiyan");
    }
	
	public override void Setup( DialogParams dialogParams )
	{

	}

	public void OnYes()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        SingletonMono<TrackingManager>.I.TrackEvent("RATING");
		SingletonMono<DataManager>.I.saveData.ratingCounter = 12;
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.sellarel.stickfighter.saiyan");
	}

	public void OnNo()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
	}

	public void CloseDialog()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
	}
}
