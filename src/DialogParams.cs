/*
 * Empty base type for dialog arguments; each subclass carries the data one dialog kind needs and
 * is passed through DialogManager.Show to Setup.
 */
using UnityEngine;

public class DialogParams {

}

public class BuyFighterDialogParams : DialogParams {
    public int FighterIndex;
}
public class BuyFighterPackDialogParams : DialogParams {
    public int PackIndex;
}
public class ShowIAPCharacterDialogParams : DialogParams {
    public int FighterIndex;
    public int PackDialogIndex;
}

public class MessageDialogParams : DialogParams {
    public string msg;
    public System.Action OnButtonOK;
}
