#if UNITY_ANDROID

using JetBrains.Annotations;
using UnityEngine;

namespace BravoMex.AndroidGoodies.Internal
{
    public class FingerprintListener
    {
        private readonly System.Action<string> onSuccessCallback;
        private readonly System.Action<AGFingerprintScanner.Warning> onWarningCallback;
        private readonly System.Action<AGFingerprintScanner.Error> onErrorCallback;

        [UsedImplicitly]
        void onWarning(AndroidJavaObject warning)
        {
            GoodiesSceneHelper.Queue(
                () => onWarningCallback(
                    (AGFingerprintScanner.Warning) warning.Call<int>("getWarning")));
        }

        [UsedImplicitly]
        void onScanWarning(AndroidJavaObject warning)
        {
            GoodiesSceneHelper.Queue(
                () => onWarningCallback(
                    (AGFingerprintScanner.Warning) warning.Call<int>("getWarning")));
        }


        [UsedImplicitly]
        void onError(AndroidJavaObject error)
        {
            GoodiesSceneHelper.Queue(() =>
                onErrorCallback(
                    (AGFingerprintScanner.Error) error.Call<int>("getError")));
        }

        [UsedImplicitly]
        void onAuthenticated(string value)
        {
            GoodiesSceneHelper.Queue(() => onSuccessCallback(value));
        }

        [UsedImplicitly]
        void onSuccess(string value)
        {
            GoodiesSceneHelper.Queue(() => onSuccessCallback(value));
        }

        [UsedImplicitly]
        void onFailure(AndroidJavaObject error)
        {
            GoodiesSceneHelper.Queue(() =>
                onErrorCallback(
                    (AGFingerprintScanner.Error) error.Call<int>("getError")));
        }

        [UsedImplicitly]
        void onHelp(AndroidJavaObject warning)
        {
            GoodiesSceneHelper.Queue(
                () => onWarningCallback(
                    (AGFingerprintScanner.Warning) warning.Call<int>("getWarning")));
        }

        [UsedImplicitly]
        void onScanError(AndroidJavaObject error)
        {
            GoodiesSceneHelper.Queue(() =>
                onErrorCallback(
                    (AGFingerprintScanner.Error) error.Call<int>("getError")));
        }
    }
}

#endif
