/*
 * Wraps an android.app.NotificationChannelGroup Java object, held in ajo, and reads or writes its
 * fields through Android bridge calls. Every getter checks the API 26 flag before calling into
 * Java, because the Java class was added in API level 26. Below that level a getter returns an
 * empty string, an empty list or false, and the description setter drops its value.
 */
using System;
using BravoMex.AndroidGoodies.Internal;
using JetBrains.Annotations;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    /// <summary>
    /// <a href="https://developer.android.com/reference/android/app/NotificationChannelGroup?hl=en">NotificationChannelGroup</a>
    /// </summary>
    public partial class NotificationChannelGroup
    {
        /// <summary>
        /// Every bridge call goes through this Java object. It is set by a constructor or by the
        /// AJO setter.
        /// </summary>
        AndroidJavaObject ajo;


        /// <summary>
        /// Creates a new AG notification channel group from a native java object.
        /// The provided java object should be a valid instance of 'android.app.NotificationChannelGroup'.
        /// </summary>
        public NotificationChannelGroup([NotNull] AndroidJavaObject ajo)
        {
            // Rejects null here, so the problem surfaces at construction rather than at the first
            // getter that touches the Java object.
            if (ajo == null) throw new ArgumentNullException("ajo");
            this.ajo = ajo;
        }

        public AndroidJavaObject AJO
        {
            get => ajo;
            set => ajo = value;
        }

        public string Name => GetNameJAVA();

        public string Id => GetIdJAVA();

        public string Description
        {
            get => GetDescriptionJAVA();
            set => SetDescriptionJAVA(value);
        }

        public bool IsBlocked => GetIsBlockedJAVA();

        #region ApiCheck

        /// <summary>
        /// Computed once, when the class is first used, and shared by all instances. It gates each
        /// Java call in this class.
        /// </summary>
        static bool ApiCheck { get; } = AGUtils.IsApi26OrAbove();

        string GetIdJAVA()
        {
            // Returns string.Empty rather than null below API 26, so callers can format or compare
            // the result without a null check.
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
            // Returns at once when AGUtils.IsNotAndroidCheck reports true, before the API flag is
            // even consulted.
            if (AGUtils.IsNotAndroidCheck()) return;

            if (ApiCheck)
                AJO.Call("setDescription", value);
        }

        bool GetIsBlockedJAVA()
        {
            // The && short-circuits, so isBlocked is only called at API 26 and above; below that
            // the result is false.
            return ApiCheck && AJO.Call<bool>("isBlocked");
        }
        #endregion
        public override string ToString()
        {
            // Each property here makes a fresh bridge call, so the string shows the Java object as
            // it is at call time.
            return string.Format("Id: {0}, Name: {1}, Description: {2}, Channels: {3}, IsBlocked: {4}", Id,
                Name, Description, Channels, IsBlocked);
        }
    }
}
