/*
 * Waits a fixed delay as a coroutine, then shows the booster dialog with the index of the given
 * promo pack.
 */
using System.Collections;
using UnityEngine;


public partial class BuyFighterPackDialog
{
    private IEnumerator BoosterDialogRoutine(string promoPack)
    {
        // WaitForSeconds counts scaled game time, so a zero timeScale holds the dialog back.
        yield return new WaitForSeconds(1170f);
        BuyFighterPackDialogParams packParams = new BuyFighterPackDialogParams();
        packParams.PackIndex = BuyFighterPackDialog.FindPackIndex(promoPack);
        DialogManager.Show(DialogIndex.BoosterDialog, packParams);
    }
}
