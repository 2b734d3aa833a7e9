// Stand-in for the vendored Android plugin's notification types (Notification and its Builder, Action, enums;
// AudioAttributes), whose core is not in the repository: written from the game's calls, working through the Android
// bridge stand-in. Enum values are Android's own, as they are sent to Android as ints.
using System.Collections.Generic;
using BravoMex.AndroidGoodies.Internal;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    public class Notification
    {
        // The extra the app's launch intent carries when it is opened from one of its notifications.
        public const string OpenedViaNotificationExtra = "opened_via_notification";

        // PendingIntent.FLAG_UPDATE_CURRENT
        const int FlagUpdateCurrent = 0x08000000;

        internal Notification(AndroidJavaObject ajo)
        {
            AJO = ajo;
        }

        public AndroidJavaObject AJO { get; private set; }

        public enum Visibility
        {
            /// <summary>
            /// Android also has a secret visibility, -1, which this stub does not declare.
            /// </summary>
            Private = 0,
            Public = 1
        }

        public enum Priority
        {
            /// <summary>
            /// Only High is declared; Android's priorities run from -2, the lowest, through 0, the
            /// default, to 2, the highest.
            /// </summary>
            High = 1
        }

        public enum Default
        {
            /// <summary>
            /// Android's separate defaults, sound 1, vibrate 2 and lights 4, are not declared here;
            /// -1 sets them all.
            /// </summary>
            All = -1
        }

        public enum GroupAlert
        {
            All = 0
        }

        public enum BadgeIcon
        {
            /// <summary>
            /// Android's badge types also include none, 0, and large, 2, which this stub leaves
            /// out.
            /// </summary>
            Small = 1
        }

        public class Builder
        {
            readonly AndroidJavaObject ajo;

            // Tapping the notification opens the app with the given extras.
            public Builder(string channelId, Dictionary<string, string> extras)
            {
                var activity = AGUtils.Activity;
                ajo = new AndroidJavaObject("android.app.Notification$Builder", activity, channelId);
                var intent = activity.CallAJO("getPackageManager").CallAJO("getLaunchIntentForPackage", activity.CallStr("getPackageName"));
                intent.CallAJO("putExtra", OpenedViaNotificationExtra, true);
                foreach (var extra in extras) intent.CallAJO("putExtra", extra.Key, extra.Value);
                var pendingIntent = new AndroidJavaClass("android.app.PendingIntent")
                    .CallStatic<AndroidJavaObject>("getActivity", activity, 0, intent, FlagUpdateCurrent);
                ajo.CallAJO("setContentIntent", pendingIntent);
            }

            Builder Set(string methodName, object value)
            {
                ajo.CallAJO(methodName, value);
                return this;
            }

            public Builder SetAutoCancel(bool value) { return Set("setAutoCancel", value); }
            public Builder SetBadgeIconType(BadgeIcon value) { return Set("setBadgeIconType", (int)value); }
            public Builder SetChannelId(string value) { return Set("setChannelId", value); }
            public Builder SetColor(Color value) { return Set("setColor", AGUtils.ColorToInt(value)); }
            public Builder SetColorized(bool value) { return Set("setColorized", value); }
            public Builder SetContentInfo(string value) { return Set("setContentInfo", value); }
            public Builder SetContentText(string value) { return Set("setContentText", value); }
            public Builder SetContentTitle(string value) { return Set("setContentTitle", value); }
            public Builder SetDefaults(Default value) { return Set("setDefaults", (int)value); }
            public Builder SetGroup(string value) { return Set("setGroup", value); }
            public Builder SetGroupAlertBehavior(GroupAlert value) { return Set("setGroupAlertBehavior", (int)value); }
            public Builder SetLocalOnly(bool value) { return Set("setLocalOnly", value); }
            public Builder SetPriority(Priority value) { return Set("setPriority", (int)value); }
            public Builder SetShowWhen(bool value) { return Set("setShowWhen", value); }
            public Builder SetSmallIcon(string value) { return Set("setSmallIcon", R.GetAppDrawableId(value)); }
            public Builder SetSortKey(string value) { return Set("setSortKey", value); }
            public Builder SetSound(string value) { return Set("setSound", AGFile.CreateFileUri(value).AJO); }
            public Builder SetVibrate(long[] value) { return Set("setVibrate", value); }
            public Builder SetVisibility(Visibility value) { return Set("setVisibility", (int)value); }
            public Builder SetWhen(long value) { return Set("setWhen", value); }

            public Notification Build()
            {
                return new Notification(ajo.CallAJO("build"));
            }
        }

        public class Action
        {
            public Action(AndroidJavaObject ajo)
            {
                AJO = ajo;
            }

            public AndroidJavaObject AJO { get; private set; }

            /// <summary>
            /// Empty in this stub, so no semantic action can be named; Android numbers them upward
            /// from none, 0, and reply, 1.
            /// </summary>
            public enum SemanticAction
            {
            }

            public class Builder
            {
                readonly AndroidJavaObject ajo;

                public Builder(int icon, string title, AndroidIntent intent)
                {
                    var pendingIntent = new AndroidJavaClass("android.app.PendingIntent")
                        .CallStatic<AndroidJavaObject>("getActivity", AGUtils.Activity, 0, intent.AJO, FlagUpdateCurrent);
                    ajo = new AndroidJavaObject("android.app.Notification$Action$Builder", icon, title, pendingIntent);
                }

                public Action Build()
                {
                    return new Action(ajo.CallAJO("build"));
                }
            }
        }

        public class MessagingStyle
        {
            /// <summary>
            /// Only the wrapped Java object is kept here; Android builds a message from its text,
            /// time and sender.
            /// </summary>
            public class Message
            {
                public AndroidJavaObject AJO;
            }
        }
    }

    public class AudioAttributes
    {
        public AndroidJavaObject AJO;

        public AudioAttributes(AndroidJavaObject ajo)
        {
            AJO = ajo;
        }

        public enum ContentType
        {
            Music = 2
        }

        [System.Flags]
        public enum Flags
        {
            AudibilityEnforced = 0x1,
            HwAvSyncForHwSyncId = 0x10,
            BypassInterruptionPolicy = 0x40,
            BypassMute = 0x80,
            Low = 0x100,
            FlagAll = 0x3FF
        }

        public enum Usage
        {
            Notification = 5
        }

        public class Builder
        {
            readonly AndroidJavaObject ajo = new AndroidJavaObject("android.media.AudioAttributes$Builder");

            public Builder SetContentType(ContentType value)
            {
                ajo.CallAJO("setContentType", (int)value);
                return this;
            }

            public Builder SetFlags(Flags value)
            {
                ajo.CallAJO("setFlags", (int)value);
                return this;
            }

            public Builder SetUsage(Usage value)
            {
                ajo.CallAJO("setUsage", (int)value);
                return this;
            }

            public AudioAttributes Build()
            {
                return new AudioAttributes(ajo.CallAJO("build"));
            }
        }
    }
}
