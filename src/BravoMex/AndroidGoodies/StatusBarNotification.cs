using BravoMex.AndroidGoodies.Internal;
using JetBrains.Annotations;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    /// <summary>
    /// Wrapping Android's Notification.
    /// https://developer.android.com/reference/android/app/Notification.html
    /// </summary>
    public class StatusBarNotification
    {
        /// <summary>
        /// Every getter below calls into this object, so it must be assigned before any property is
        /// read.
        /// </summary>
        public AndroidJavaObject AJO { get; set; }

        [PublicAPI]
        public static Notification.Action CreateOpenUrlAction(string url, string iconName, string buttonName)
        {
            // The URL is passed to the intent as its data. With the view action, Android opens it
            // in an app that handles that URI, usually the browser.
            var uri = AndroidUri.Parse(url);
            var intent = new AndroidIntent("android.intent.action.VIEW");
            intent.SetData(uri);
            // iconName is passed to R.GetAppDrawableId, and that result becomes the button icon.
            // The intent then fires when the button is tapped.
            return new Notification.Action.Builder(R.GetAppDrawableId(iconName), buttonName, intent).Build();
        }

        /// <summary>
        /// Gets the notification's large icon.
        /// Big icon that might show up on the notification when it is shown in its expanded form.
        /// https://developer.android.com/reference/android/app/Notification.html#getLargeIcon()
        /// </summary>
        public Texture2D LargeIcon
        {
            get
            {
                // The Android Icon is read back through its URI. Icon.getUri applies only to icons
                // created from a URI.
                var icon = AJO.CallAJO("getLargeIcon");
                var uriString = icon.CallAJO("getUri").JavaToString();
                return AGFileUtils.ImageUriToTexture2D(uriString);
            }
        }

        /// <summary>
        /// Gets the notification's small icon.
        /// https://developer.android.com/reference/android/app/Notification.html#icon
        /// </summary>
        public Texture2D SmallIcon
        {
            get
            {
                // Same URI-based read as LargeIcon, so the same rule on icon type applies.
                var icon = AJO.CallAJO("getSmallIcon");
                var uriString = icon.CallAJO("getUri").JavaToString();
                return AGFileUtils.ImageUriToTexture2D(uriString);
            }
        }

        /// <summary>
        /// Gets the notification's channel ID.
        /// Returns the id of this notification's channel unique within its package.
        /// Before oreo, this will always return null or the value passed to setChannel.
        /// https://developer.android.com/reference/android/app/Notification.html#getChannelId()
        /// </summary>
        public string ChannelId
        {
            get { return AJO.CallStr("getChannelId"); }
        }

        /// <summary>
        /// Gets the notification's timeout in milliseconds.
        /// https://developer.android.com/reference/android/app/Notification.Builder.html#setTimeoutAfter(long)
        /// </summary>
        public long TimeoutAfter
        {
            get { return AJO.CallLong("getTimeoutAfter"); }
        }

        /// <summary>
        /// Specifies the group this notification belongs to.
        /// All notifications belonging to the same group should use the same string.
        /// https://developer.android.com/reference/android/support/v4/app/NotificationCompat.Builder.html#setGroup(java.lang.String)
        /// </summary>
        public string Group
        {
            get { return AJO.CallStr("getGroup"); }
        }

        /// <summary>
        /// Specifies the group alert behaviour for this notification.
        /// Use this method to mute this notification if alerts for this notification's group should be handled by a different notification.
        /// https://developer.android.com/reference/android/support/v4/app/NotificationCompat.Builder#setGroupAlertBehavior(int)
        /// </summary>
        public Notification.GroupAlert GroupAlertBehaviour
        {
            // The Java int is cast straight to the enum, so values without a matching member pass
            // through unchecked.
            get { return (Notification.GroupAlert) AJO.CallInt("getGroupAlertBehavior"); }
        }

        /// <summary>
        /// Specifies the order of this notification relative to other notifications.
        /// Normally, notifications are sorted by their post time with the most recent notification on top.
        /// Setting a rank allows you to organize the notifications independent of post time.
        /// https://developer.android.com/reference/android/support/v4/app/NotificationCompat.Builder#setSortKey(java.lang.String)
        /// </summary>
        public string SortKey
        {
            get { return AJO.CallStr("getSortKey"); }
        }

        public Notification.BadgeIcon BadgeIconType
        {
            // Raw int cast: unknown badge values are kept rather than rejected.
            get { return (Notification.BadgeIcon) AJO.CallInt("getBadgeIconType"); }
        }
    }
}
