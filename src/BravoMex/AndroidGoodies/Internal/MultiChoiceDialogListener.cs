#if UNITY_ANDROID

using JetBrains.Annotations;
using UnityEngine;

namespace BravoMex.AndroidGoodies.Internal
{
    class MultiChoiceDialogListener
    {
        private readonly System.Action<int, bool> onChoiceClicked;

        [UsedImplicitly]
        void onClick(AndroidJavaObject dialog, int which, bool isChecked)
        {
            GoodiesSceneHelper.Queue(() => onChoiceClicked(which, isChecked));
        }

        [UsedImplicitly]
        void onChoiceClick(AndroidJavaObject dialog, int which, bool isChecked)
        {
            GoodiesSceneHelper.Queue(() => onChoiceClicked(which, isChecked));
        }

        [UsedImplicitly]
        void onItemChecked(AndroidJavaObject dialog, int which, bool isChecked)
        {
            GoodiesSceneHelper.Queue(() => onChoiceClicked(which, isChecked));
        }
    }
}

#endif
