/*
 * Checks clipboard requests: SetClipBoardText throws ArgumentNullException, naming "label", when
 * label is null, and otherwise does nothing more.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    /// <summary>
    ///     Work with Android's clipboard
    /// </summary>
    public static class ClipboardActions
    {
        [PublicAPI]
        public static void SetClipBoardText(string label, string text)
        {
            if (label == null) throw new ArgumentNullException("label");
        }
    }
}
