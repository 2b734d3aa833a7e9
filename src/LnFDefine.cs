/*
 * Declares plain parameter classes for dialogs, each derived from DialogParams and holding only
 * public fields. BoosterDialog fills a MessageWithOptionDialogParams and passes it to
 * DialogManager.Show.
 */
using AFramework;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class MessageWithOptionDialogParams : DialogParams
{
    public string msg;
    /// <summary>
    /// BoosterDialog sets this to its ad-watching handler and labels that button through option,
    /// with defaultOption as the other choice.
    /// </summary>
    public System.Action OnOptionButton;
    public System.Action OnBackButton;
    public string option;
    public string defaultOption;
    public bool isWatchAds;
}

public class BuyZeniDialogParams : DialogParams
{
    public int zeni;
}

public class BuyDiamondDialogParams : DialogParams
{
    public int diamond;
}

public class BuyStarterPackDialogParams : DialogParams
{
    public int zeni;
    public int diamond;
    public string fighter;
}

public class YesNoDialogParams : DialogParams
{
    public string msg;
    public System.Action OnYesOption;
    public System.Action OnNoOption;
}
