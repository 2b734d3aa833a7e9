/*
 * A button that flips a boolean on each click, reports the new value to a callback, and shows it
 * as ON in green or OFF in black.
 */
using AFramework;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour
{
    private bool isOn;

    private Action<bool> onClickCallBack;

    private static Color ON_COLOR  = new Color(0.06666667f, 0.67058825f, 0.16470589f);
    private static Color OFF_COLOR = Color.black;

    /// <summary>
    /// Must be called before use, because it wires the click handler and draws the starting state.
    /// </summary>
    public void Init(bool isOn, Action<bool> onClickCallBack)
    {
        this.isOn = isOn;
        this.onClickCallBack = onClickCallBack;

        this.GetComponent<Button>().onClick.AddListener(OnClickCallback);

        updateText();
    }

    private void updateText()
    {
        GetComponentInChildren<Text>().text = isOn ? "ON" : "OFF";
        GetComponent<Button>().image.color = isOn ? ON_COLOR : OFF_COLOR;
    }

    private void OnClickCallback()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        
        isOn = !isOn;
        
        // The callback receives the value after it has been flipped. With a null callback the
        // button only toggles its look.
        if(onClickCallBack != null)
        {
            onClickCallBack(isOn);
        }

        updateText();
    }
}
