/*
 * Keeps a stack of pooled dialog instances and treats its top as the current dialog. Show spawns a
 * dialog's prefab by name from the "DialogManager" spawn pool, configures it, pushes it and calls
 * WalkIn. Hide accepts only the current dialog; it calls WalkOut, removes and despawns the dialog,
 * unloads its listed textures, makes the next dialog down current and then runs an optional
 * callback. The static wrappers all go through the singleton instance, whose pool, name table and
 * stack exist only after Init has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AFramework;
using PathologicalGames;

public partial class DialogManager : SingletonMono<DialogManager>
{
    /// <summary>
    /// Maps each dialog ID to the prefab name spawned from the pool; an ID missing here makes
    /// ShowDialog throw on lookup.
    /// </summary>
    Dictionary<DialogIndex, string> Dialogs;
    /// <summary>
    /// The last element is the topmost, visible dialog; hiding removes that instance and exposes
    /// the one below.
    /// </summary>
    List<BaseDialog> dialogStack;

    BaseDialog currentDialog;

    SpawnPool pool;

    public static void Show(DialogIndex dialogID, DialogParams @params)
    {
        I.ShowDialog (dialogID, @params);
    }

    /// <summary>
    /// Init waits one frame so the "DialogManager" pool is registered before it is looked up; Show
    /// or Hide called before then finds a null pool and stack.
    /// </summary>
    IEnumerator Start()
    {

        yield return new WaitForEndOfFrame();

        Init();
    }

    void Init()
    {
        pool = PoolManager.Pools["DialogManager"];
        Dialogs = new Dictionary<DialogIndex, string>();
        Dialogs[DialogIndex.MessageDialog] = "MessageDialog";
        Dialogs[DialogIndex.ExitGameDialog] = "ExitGameDialog";
        Dialogs[DialogIndex.DailyLoginDialog] = "DailyLoginDialog";
        Dialogs[DialogIndex.BuyZeniDialog] = "BuyZeniDialog";
        Dialogs[DialogIndex.MessageWithOptionDialog] = "MessageWithOptionDialog";
        Dialogs[DialogIndex.BuyDiamondDialog] = "BuyDiamondDialog";

        Dialogs[DialogIndex.YesNoDialog] = "YesNoDialog";

        Dialogs[DialogIndex.BoosterDialog] = "BoosterDialog";

        Dialogs[DialogIndex.AchievementDialog] = "AchievementDialog";
        Dialogs[DialogIndex.BuyFighterPackAllDialog] = "BuyFighterPackAllDialog";

        Dialogs[DialogIndex.RatingDialog] = "RatingDialog";
        Dialogs[DialogIndex.GiftCodeDialog] = "GiftCodeDialog";
        Dialogs[DialogIndex.BoosterDialogAfterBuyIAP] = "BoosterDialogAfterBuyIAP";
        Dialogs[DialogIndex.DailyRewardDialog] = "DailyRewardDialog";

        Dialogs[DialogIndex.HelpDialog] = "HelpDialog";
        Dialogs[DialogIndex.ShowIAPCharacterDialog] = "ShowIAPCharacterDialog";

        Dialogs[DialogIndex.PremiumVersionDialog] = "PremiumVersionDialog";

        Dialogs[DialogIndex.BuyFighterDialog] = "BuyFighterDialog";
        Dialogs[DialogIndex.BuyDiamondPackDialog] = "BuyDiamondPackDialog";
        Dialogs[DialogIndex.BuyZenniPackDialog] = "BuyZenniPackDialog";
        Dialogs[DialogIndex.BuyBoosterDialog] = "BuyBoosterDialog";
        Dialogs[DialogIndex.InGameHelpDialog] = "InGameHelpDialog";

        dialogStack = new List<BaseDialog>();

        currentDialog = null;

    }

    public static void Show(DialogIndex dialogID)
    {
        Show(dialogID, null);
    }

    public static void Hide(BaseDialog dialog)
    {
        HideAndRun(dialog, null);
    }

    public static void HideAndRun(BaseDialog dialog, System.Action callback)
    {
        I.HideDialogAndRun(dialog, callback);
    }

    void HideDialogAndRun(BaseDialog dialog, System.Action callback)
    {
        if (dialog == null)
        {
            return;
        }

        // Only the top dialog can be hidden; a mismatched request logs both IDs and leaves the
        // stack and pool untouched.
        if (dialog != currentDialog) // Forgot to remove some dialog before forcing to transition to another state ?
        {
            Debug.LogError("[DialogManager] Hide wrong dialog!!!");
            Debug.LogError("Current dialog: " + (currentDialog != null ? currentDialog.dialogID : DialogIndex.None));
            Debug.LogError("Hide dialog: " + dialog.dialogID);
            return;
        }

        // The coroutine runs up to its first yield right away, so WalkOut is invoked on this
        // dialog before it is removed and despawned below.
        StartCoroutine (HideAndRunAfterWalkOut (dialog, callback));
        dialogStack.Remove(dialog);

        if (pool.IsSpawned(dialog.gameObject.transform))
        {
            pool.Despawn(dialog.gameObject.transform);
        }

        // force clean up some garbages
        Resources.UnloadUnusedAssets();

        // currentDialog still points at the dialog being hidden here, so these are its textures,
        // released before the next dialog on the stack takes over.
        if (currentDialog != null)
        {
            for (int i = 0; i < currentDialog.texturesUnloadWhenDestroy.Count; i++)
            {
                if (currentDialog.texturesUnloadWhenDestroy[i] != null)
                {
                    Resources.UnloadAsset(currentDialog.texturesUnloadWhenDestroy[i]);
                }
            }

            Resources.UnloadUnusedAssets();
        }



        // Example: with the stack [Help, YesNo], hiding YesNo leaves [Help], which becomes current
        // and gets WalkIn again; an empty stack leaves no current dialog.
        if (dialogStack.Count > 0)
        {
            currentDialog = dialogStack[dialogStack.Count - 1];

            StartCoroutine ("ExecuteWalkIn");
        }
        else
        {
            currentDialog = null;
        }

        if (callback != null)
        {
            callback();
        }


    }

    /// <summary>
    /// Hides whatever is on top; with nothing shown, the null check in HideDialogAndRun makes this
    /// do nothing.
    /// </summary>
    public static void Hide()
    {
        HideAndRun(I.currentDialog, null);
    }

    IEnumerator ExecuteWalkIn()
    {
        if (currentDialog != null)
        {
            currentDialog.WalkIn();
        }

        yield break;
    }

    public DialogIndex GetCurrentDialog()
    {
        if (dialogStack.Count == 0)
        {
            return DialogIndex.None;
        }

        return dialogStack[dialogStack.Count - 1].dialogID;
    }

    IEnumerator HideAndRunAfterWalkOut(BaseDialog dialog, System.Action callback)
    {
        if (currentDialog != null)
        {
            currentDialog.WalkOut();
        }

        yield break;
    }

    public static BaseDialog CurrentDialog()
    {
        return I.currentDialog;
    }

    private void ShowDialog(DialogIndex dialogID, DialogParams @params)
    {
        // Example: MessageDialog spawns the pool's "MessageDialog" prefab; if that instance has no
        // BaseDialog component, the error is logged and nothing is pushed.
        BaseDialog dialog = pool.Spawn(Dialogs[dialogID]).GetComponent<BaseDialog>();
        if (dialog == null)
        {
            Debug.LogError("View prefab not found " + dialogID.ToString());
            return;
        }

        dialog.transform_.SetParent(gameObject.transform);
        dialog.transform_.localScale = Vector3.one;
        dialog.transform_.localPosition = Vector3.zero;
        dialog.dialogID = dialogID;
        // Setup runs before the dialog is pushed, so it cannot see itself as current; params may
        // be null when the dialog is shown via Show(dialogID).
        dialog.Setup(@params);
        // The last sibling is drawn last by the UI, which puts the new dialog above those already
        // open.
        dialog.transform.SetAsLastSibling();

        dialogStack.Add(dialog);

        currentDialog = dialog;

        StartCoroutine("ExecuteWalkIn");
    }
}
