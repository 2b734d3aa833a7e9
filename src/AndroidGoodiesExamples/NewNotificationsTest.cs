/*
 * Shows a horizontal progress dialog from the SimulteDelay coroutine, waits a fixed number of
 * frames while counting, and then dismisses it.
 */
using System;
using System.Collections;
using BravoMex.AndroidGoodies;
using BravoMex.AndroidGoodies.Internal;
using UnityEngine;

namespace AndroidGoodiesExamples
{
    /// <summary>
    /// Examples of showing notifications on Android
    /// </summary>
    public class NewNotificationsTest : MonoBehaviour
    {
        private IEnumerator SimulteDelay()
        {
            var dialog = AGProgressDialog.CreateHorizontalDialog(
                "Progress bar",
                "Call Dismiss() to cancel",
                438,
                AGDialogTheme.Default);
            dialog.Show();
            var progress = 262f;
            // The count starts at 262 and rises by one each frame until it reaches 1185, so the
            // dialog is dismissed after 923 frames.
            while (progress < 1185f)
            {
                progress += 1;
                yield return new WaitForEndOfFrame();
            }

            dialog.Dismiss();
        }
    }
}
