/*
 * Wraps a java NotificationChannel object held in an AndroidJavaObject and forwards each C#
 * property get and set to the matching java method through JNI calls. Every call goes through a
 * private *JAVA helper that first checks the static ApiCheck flag. When the flag is false, getters
 * return fixed fallbacks (empty string, null, false, Default importance, Private visibility or
 * magenta) and setters do nothing. The wrapped object is set only by a constructor. SetSound turns
 * a file path into a file Uri before handing it to java.
 */
using System;
using BravoMex.AndroidGoodies.Internal;
using JetBrains.Annotations;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    /// <summary>
    /// <a href="https://developer.android.com/reference/android/app/NotificationChannel?hl=en">NotificationChannel</a>
    /// </summary>
    public class NotificationChannel
    {
        /// <summary>
        /// Backing field for AJO; only the constructors assign it, through the private setter.
        /// </summary>
        AndroidJavaObject ajo;

        internal AndroidJavaObject AJO
        {
            get => ajo;
            private set => ajo = value;
        }

        /// <summary>
        /// Creates a new AG notification channel from a native java object.
        /// The provided java object should be a valid instance of 'android.app.NotificationChannel'.
        /// </summary>
        public NotificationChannel([NotNull] AndroidJavaObject ajo)
        {
            // A null object would make every later JNI call fail, so it is rejected here; its java
            // type is not checked.
            if (ajo == null) throw new ArgumentNullException("ajo");
            AJO = ajo;
        }

        public NotificationChannel(string id, string name, AGNotificationManager.Importance importance)
        {
            // Empty strings are rejected too, and are reported as ArgumentNullException just like
            // null.
            if (string.IsNullOrEmpty(id)) throw new ArgumentNullException("id");
            if (string.IsNullOrEmpty(name)) throw new ArgumentNullException("name");

            // Importance is passed as its int value; GetImportanceJAVA casts the returned int back
            // to the same enum.
            AJO = new AndroidJavaObject("android.app.NotificationChannel", id, name, (int)importance);
        }

        /// <summary>
        /// Read-only here. Each read is a fresh JNI call rather than a cached value.
        /// </summary>
        public string Id => GetIdJAVA();

        public string Name => GetNameJAVA();

        public AGNotificationManager.Importance Importance
        {
            get => GetImportanceJAVA();
            set => SetImportanceJAVA(value);
        }

        public bool ShowBadge
        {
            get => GetShowBadgeJAVA();
            set => SetShowBadgeJAVA(value);
        }

        public bool BypassDnd
        {
            get => GetBypassDndJAVA();
            set => SetBypassDndJAVA(value);
        }

        public bool EnableLights
        {
            get => GetEnableLightsJAVA();
            set => SetEnableLightsJAVA(value);
        }

        public bool EnableVibration
        {
            get => GetEnableVibrationJAVA();
            set => SetEnableVibrationJAVA(value);
        }

        public string Description
        {
            get => GetDescriptionJAVA();
            set => SetDescriptionJAVA(value);
        }

        public string Group
        {
            get => GetGroupJAVA();
            set => SetGroupJAVA(value);
        }

        public Color LightColor
        {
            get => GetLightColorJAVA();
            set => SetLightColorJAVA(value);
        }

        public Notification.Visibility LockscreenVisibility
        {
            get => GetLockscreenVisibilityJAVA();
            set => SetLockscreenVisibilityJAVA(value);
        }

        /// <summary>
        /// Read-only here; the sound is changed through SetSound, which also takes audio
        /// attributes.
        /// </summary>
        public string Sound => GetSoundJAVA();

        public AudioAttributes AudioAttributes => GetAudioAttributesJAVA();

        public long[] VibrationPattern
        {
            get => GetVibrationPatternJAVA();
            set => SetVibrationPatternJAVA(value);
        }

        /// <summary>
        /// Set the sound that should be played for notifications sent to this NotificationChannel.
        /// </summary>
        [PublicAPI]
        public void SetSound([NotNull] string soundFilePath, [NotNull]AudioAttributes audioAttributes)
        {
            if (soundFilePath == null) throw new ArgumentNullException("soundFilePath");
            // AGFile converts the path into a java file Uri, and only its wrapped java object is
            // passed on to setSound.
            var uri = AGFile.CreateFileUri(soundFilePath).AJO;
            AJO.Call("setSound", uri, audioAttributes.AJO);
        }

        public override string ToString()
        {
            // Reads every property, so building the string makes a JNI call for each field; where
            // ApiCheck is false it shows the fallback values.
            return string.Format("Id: {0}, BypassDnd: {1}, ShowBadge: {2}, EnableLights: {3}, EnableVibration: {4}, AudioAttributes: {5}, Description: {6}, Group: {7}, Importance: {8}, LightColor: {9}, LockscreenVisibility: {10}, Name: {11}, Sound: {12}, VibrationPattern: {13}", 
                Id, BypassDnd, ShowBadge, EnableLights, EnableVibration, AudioAttributes,
                Description, Group, Importance, LightColor, LockscreenVisibility, Name, Sound, VibrationPattern);
        }

        #region ApiCheck

        /// <summary>
        /// Evaluated once, when the class is first used, and shared by all instances; every *JAVA
        /// helper below branches on it.
        /// </summary>
        static bool ApiCheck { get; } = AGUtils.IsApi26OrAbove();

        string GetIdJAVA()
        {
            return ApiCheck ? AJO.Call<string>("getId") : string.Empty;
        }

        string GetNameJAVA()
        {
            return ApiCheck ? AJO.Call<string>("getName") : string.Empty;
        }

        string GetDescriptionJAVA()
        {
            return ApiCheck ? AJO.Call<string>("getDescription") : string.Empty;
        }

        void SetDescriptionJAVA(string value)
        {
            if (ApiCheck)
                AJO.Call("setDescription", value);
        }

        string GetGroupJAVA()
        {
            return ApiCheck ? AJO.Call<string>("getGroup") : string.Empty;
        }

        void SetGroupJAVA(string value)
        {
            if (ApiCheck)
                AJO.Call("setGroup", value);
        }

        AGNotificationManager.Importance GetImportanceJAVA()
        {
            // The raw int from java is cast straight to the enum, so a value with no named member
            // still passes through as a number.
            return ApiCheck
                ? (AGNotificationManager.Importance)AJO.Call<int>("getImportance")
                : AGNotificationManager.Importance.Default;
        }

        AudioAttributes GetAudioAttributesJAVA()
        {
            // Each read wraps the returned java object in a new AudioAttributes instance.
            return ApiCheck ? new AudioAttributes(AJO.Call<AndroidJavaObject>("getAudioAttributes")) : null;
        }

        string GetSoundJAVA()
        {
            if (!ApiCheck) return null;
            // A channel with no sound yields a null Uri, which maps to a null path instead of
            // calling AGFile.
            var uri = AJO.Call<AndroidJavaObject>("getSound");
            return uri == null ? null : AGFile.GetAndroidFilePath(uri);
        }

        bool GetBypassDndJAVA()
        {
            // Short-circuit: when ApiCheck is false the java call is skipped and false is
            // returned.
            return ApiCheck && AJO.Call<bool>("canBypassDnd");
        }

        void SetBypassDndJAVA(bool value)
        {
            if (ApiCheck)
                AJO.Call("setBypassDnd", value);
        }

        Color GetLightColorJAVA()
        {
            // Java holds the colour as an int, and AGUtils converts it in both directions; magenta
            // is the fallback when ApiCheck is false.
            return ApiCheck ? AGUtils.IntToColor(AJO.Call<int>("getLightColor")) : Color.magenta;
        }

        void SetLightColorJAVA(Color value)
        {
            if (ApiCheck)
                AJO.Call("setLightColor", AGUtils.ColorToInt(value));
        }

        Notification.Visibility GetLockscreenVisibilityJAVA()
        {
            // The int from java is cast to the visibility enum; Private is the fallback when
            // ApiCheck is false.
            return ApiCheck ? (Notification.Visibility)AJO.Call<int>("getLockscreenVisibility") : Notification.Visibility.Private;
        }

        void SetLockscreenVisibilityJAVA(Notification.Visibility value)
        {
            if (ApiCheck)
                AJO.Call("setLockscreenVisibility", (int)value);
        }

        bool GetShowBadgeJAVA()
        {
            return ApiCheck && AJO.Call<bool>("canShowBadge");
        }

        void SetShowBadgeJAVA(bool value)
        {
            if (ApiCheck)
                AJO.Call("setShowBadge", value);
        }

        bool GetEnableLightsJAVA()
        {
            return ApiCheck && AJO.Call<bool>("shouldShowLights");
        }

        void SetEnableLightsJAVA(bool value)
        {
            if (ApiCheck)
                AJO.Call("enableLights", value);
        }

        bool GetEnableVibrationJAVA()
        {
            return ApiCheck && AJO.Call<bool>("shouldVibrate");
        }

        void SetEnableVibrationJAVA(bool value)
        {
            if (ApiCheck)
                AJO.Call("enableVibration", value);
        }

        long[] GetVibrationPatternJAVA()
        {
            // The array comes back from java as is; null is the fallback when ApiCheck is false.
            return ApiCheck ? AJO.Call<long[]>("getVibrationPattern") : null;
        }

        void SetVibrationPatternJAVA(long[] value)
        {
            if (ApiCheck)
                AJO.Call("setVibrationPattern", value);
        }

        void SetImportanceJAVA(AGNotificationManager.Importance value)
        {
            // Sends the enum's int value, matching the cast in the constructor and in
            // GetImportanceJAVA.
            if (ApiCheck)
                AJO.Call("setImportance", (int)value);
        }
        #endregion
    }
}
