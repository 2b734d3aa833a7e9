// Stand-in for the Android device behind Unity's bridge (and for the Java half of the vendored Android plugin): it
// answers the calls made on Java objects from what was set on them, and holds the notification manager's state:
// channels, channel groups, posted and scheduled notifications, and the dialogs on screen. The host and the tests
// read that state here. A bare device: no other apps, no optional hardware, no app resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace AndroidDevice
{
    // A notification the device has posted, or holds to post at When.
    public sealed class DeviceNotification
    {
        internal DeviceNotification(int id, DateTime when, AndroidJavaObject notification)
        {
            Id = id;
            When = when;
            Notification = notification;
        }

        public int Id { get; }
        public DateTime When { get; }
        public AndroidJavaObject Notification { get; }
        public string ChannelId => Notification.Get<string>("ChannelId");
        public string Title => Notification.Get<string>("ContentTitle");
        public string Info => Notification.Get<string>("ContentInfo");
        public string Text => Notification.Get<string>("ContentText");

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "#{0} {1:yyyy-MM-dd HH:mm:ss} [{2}] {3} | {4} | {5}",
                Id, When, ChannelId, Title, Info, Text);
        }
    }

    public static class Device
    {
        /// <summary>
        /// A fixed API level for every run, which Build$VERSION.SDK_INT gives back here. A real
        /// device reports its own level, so here every check against a level up to 30 passes.
        /// </summary>
        public const int SdkInt = 30;

        // The Java class of the plugin's own scheduler (its Java half), which posts a notification at its time.
        internal const string SchedulerClass = "com.bravomex.androidgoodies.notifications.ScheduledNotifications";

        const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";
        const string IntentClass = "android.content.Intent";
        const string UriClass = "android.net.Uri";
        const string ListClass = "java.util.ArrayList";

        static readonly List<AndroidJavaObject> channels = new List<AndroidJavaObject>();
        static readonly List<AndroidJavaObject> channelGroups = new List<AndroidJavaObject>();
        static readonly List<DeviceNotification> posted = new List<DeviceNotification>();
        static readonly List<DeviceNotification> scheduled = new List<DeviceNotification>();
        static readonly List<AndroidJavaObject> dialogs = new List<AndroidJavaObject>();

        static AndroidJavaObject activity, notificationManager, packageManager, resources;

        public static IReadOnlyList<AndroidJavaObject> Channels => channels;
        public static IReadOnlyList<AndroidJavaObject> ChannelGroups => channelGroups;
        /// <summary>
        /// Scheduled notifications move to Posted only when Posted, Scheduled or Lines is read
        /// after their When has passed. Nothing is posted on its own at its time, as a device would
        /// do. So a notification scheduled 5 seconds ahead appears in Posted only on a read made 5
        /// or more seconds later.
        /// </summary>
        public static IReadOnlyList<DeviceNotification> Posted { get { DeliverDue(); return posted; } }
        public static IReadOnlyList<DeviceNotification> Scheduled { get { DeliverDue(); return scheduled; } }
        public static IReadOnlyList<AndroidJavaObject> Dialogs => dialogs;

        // What the device shows: its dialogs, notification channels and groups, posted and scheduled notifications.
        public static List<string> Lines()
        {
            var lines = new List<string>();
            foreach (var d in dialogs) lines.Add("android dialog: " + d);
            foreach (var g in channelGroups) lines.Add("notification channel group: " + g);
            foreach (var c in channels) lines.Add("notification channel: " + c);
            foreach (var n in Posted) lines.Add("notification: " + n);
            foreach (var n in Scheduled) lines.Add("scheduled notification: " + n);
            return lines;
        }

        static AndroidJavaObject Activity
        {
            get
            {
                if (activity == null)
                {
                    activity = new AndroidJavaObject(ActivityClass, (Dictionary<string, object>)null);
                    activity.fields["Intent"] = LaunchIntent();
                }
                return activity;
            }
        }

        static AndroidJavaObject Service(ref AndroidJavaObject service, string className)
        {
            return service ?? (service = new AndroidJavaObject(className, (Dictionary<string, object>)null));
        }

        static AndroidJavaObject LaunchIntent()
        {
            var intent = new AndroidJavaObject(IntentClass, "android.intent.action.MAIN");
            intent.fields["Package"] = Application.identifier;
            return intent;
        }

        static void DeliverDue()
        {
            var now = DateTime.Now;
            foreach (var n in scheduled.Where(n => n.When <= now).ToList())
            {
                scheduled.Remove(n);
                Put(posted, n);
            }
        }

        static void Put(List<DeviceNotification> list, DeviceNotification n)
        {
            // A notification under an id already in use replaces it, as on Android.
            list.RemoveAll(x => x.Id == n.Id);
            list.Add(n);
        }

        // ---- object creation ----

        internal static void Construct(AndroidJavaObject obj, object[] args)
        {
            var f = obj.fields;
            switch (obj.className)
            {
                case "android.app.NotificationChannel":
                    f["Id"] = args[0]; f["Name"] = args[1]; f["Importance"] = args[2];
                    return;
                case "android.app.NotificationChannelGroup":
                    f["Id"] = args[0]; f["Name"] = args[1];
                    return;
                case "android.app.Notification$Builder":
                    f["ChannelId"] = args[1];
                    f["When"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    return;
                case "android.app.Notification$Action$Builder":
                    f["Icon"] = args[0]; f["Title"] = args[1]; f["Intent"] = args[2];
                    return;
                case IntentClass:
                case "android.content.IntentFilter":
                    f["Action"] = args.Length > 0 ? args[0] : null;
                    if (args.Length > 1) f["Data"] = args[1];
                    return;
                case "java.io.File":
                    f["Path"] = args[0];
                    return;
                case "android.app.ProgressDialog":
                    f["Theme"] = args[1];
                    return;
            }
            // A class with no case above is made without arguments under any name, even one that
            // does not exist. Through Unity on a device, an unknown class throws instead.
            if (args.Length > 0)
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + obj.className +
                                               " takes " + args.Length + " arguments");
        }

        // ---- instance calls ----

        internal static object Invoke(AndroidJavaObject obj, string method, object[] args)
        {
            switch (obj.className)
            {
                case ActivityClass: return ActivityCall(method, args);
                case "android.app.NotificationManager": return NotificationManagerCall(method, args);
                case "android.content.pm.PackageManager":
                    // No optional hardware on this device.
                    if (method == "hasSystemFeature") return false;
                    if (method == "getLaunchIntentForPackage")
                        return (string)args[0] == Application.identifier ? LaunchIntent() : null;
                    break;
                case "android.content.res.Resources":
                    // The app's Android resources are not on this device: every lookup answers 0, "not found".
                    if (method == "getIdentifier") return 0;
                    break;
                case IntentClass:
                    if (method == "putExtra")
                    {
                        Extras(obj)[(string)args[0]] = args[1];
                        return obj;
                    }
                    if (method == "hasExtra") return Extras(obj).ContainsKey((string)args[0]);
                    // No other apps are installed, so no activity handles an intent.
                    if (method == "resolveActivity") return null;
                    break;
                case UriClass:
                    if (method == "getPath") return UriPath((string)obj.fields["UriString"]);
                    break;
                case ListClass:
                    var elements = (List<object>)obj.fields["Elements"];
                    if (method == "size") return elements.Count;
                    // An index out of range throws .NET's ArgumentOutOfRangeException here, not an
                    // AndroidJavaException carrying Java's IndexOutOfBoundsException.
                    if (method == "get") return elements[Convert.ToInt32(args[0])];
                    break;
                case "android.app.NotificationChannel":
                    if (method == "setSound")
                    {
                        obj.fields["Sound"] = args[0];
                        obj.fields["AudioAttributes"] = args[1];
                        return null;
                    }
                    if (method == "shouldShowLights") return Field(obj, "Lights") ?? false;
                    if (method == "shouldVibrate") return Field(obj, "Vibration") ?? false;
                    break;
                case "android.app.NotificationChannelGroup":
                    if (method == "getChannels") return JavaList((IEnumerable<AndroidJavaObject>)Field(obj, "Channels") ?? new AndroidJavaObject[0]);
                    break;
                case "android.app.ProgressDialog":
                    if (method == "show")
                    {
                        if (!dialogs.Contains(obj)) dialogs.Add(obj);
                        return null;
                    }
                    if (method == "dismiss")
                    {
                        dialogs.Remove(obj);
                        return null;
                    }
                    break;
            }
            // A builder's build() makes the built object from the values set on the builder.
            if (method == "build" && args.Length == 0 && obj.className.EndsWith("$Builder"))
                return new AndroidJavaObject(obj.className.Substring(0, obj.className.Length - "$Builder".Length), obj.fields);
            // A real Java class throws NoSuchMethodError for a method it lacks, but here every
            // getter and one-argument call is answered. So a misspelt setter stores its value
            // under the wrong key, and a misspelt getter gives null.
            return Bean(obj, method, args);
        }

        // Setters and getters of plain values: setX(v) / enableX(v) / addX(v) keep a value under X, getX() / isX() /
        // canX() read it back; any other one-argument call (bigText, bigPicture, ...) keeps its value under
        // its own name. Setters return the object itself, as Java builders do.
        static object Bean(AndroidJavaObject obj, string method, object[] args)
        {
            if (args.Length == 0)
            {
                if (method == "toString") return Describe(obj);
                if (method == "hashCode") return RuntimeHelpers.GetHashCode(obj);
                foreach (var prefix in new[] { "get", "is", "can" })
                    if (IsVerb(method, prefix)) return Field(obj, method.Substring(prefix.Length));
                return Field(obj, method);
            }
            foreach (var prefix in new[] { "set", "enable" })
                if (IsVerb(method, prefix) && args.Length == 1)
                {
                    obj.fields[method.Substring(prefix.Length)] = args[0];
                    return obj;
                }
            if (IsVerb(method, "add"))
            {
                var key = method.Substring(3);
                var list = Field(obj, key) as List<object>;
                if (list == null) obj.fields[key] = list = new List<object>();
                list.Add(args.Length == 1 ? args[0] : args);
                return obj;
            }
            if (args.Length == 1)
            {
                obj.fields[method] = args[0];
                return obj;
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + obj.className + "." + method);
        }

        static bool IsVerb(string method, string prefix)
        {
            return method.Length > prefix.Length && method.StartsWith(prefix, StringComparison.Ordinal) &&
                   char.IsUpper(method[prefix.Length]);
        }

        static object Field(AndroidJavaObject obj, string key)
        {
            object value;
            return obj.fields.TryGetValue(key, out value) ? value : null;
        }

        static Dictionary<string, object> Extras(AndroidJavaObject intent)
        {
            var extras = Field(intent, "Extras") as Dictionary<string, object>;
            if (extras == null) intent.fields["Extras"] = extras = new Dictionary<string, object>();
            return extras;
        }

        static object ActivityCall(string method, object[] args)
        {
            switch (method)
            {
                case "getSystemService":
                    // Only the notification service exists here. Any other name, such as location,
                    // gives null, where Android hands back that service.
                    return (string)args[0] == "notification" ? Service(ref notificationManager, "android.app.NotificationManager") : null;
                case "getPackageManager":
                    return Service(ref packageManager, "android.content.pm.PackageManager");
                case "getResources":
                    return Service(ref resources, "android.content.res.Resources");
                case "getPackageName":
                    return Application.identifier;
                case "getIntent":
                    return Activity.fields["Intent"];
                case "startActivity":
                    // Every intent fails here, even one a device could resolve, so each
                    // startActivity reaches its caller as this exception.
                    throw new AndroidJavaException("android.content.ActivityNotFoundException: No Activity found to handle " + args[0]);
                case "registerReceiver":
                    // No broadcast has been sent on this device, so there is no sticky intent to hand back.
                    return null;
            }
            return Bean(Activity, method, args);
        }

        static object NotificationManagerCall(string method, object[] args)
        {
            switch (method)
            {
                case "createNotificationChannelGroup":
                    Create(channelGroups, (AndroidJavaObject)args[0]);
                    return null;
                case "createNotificationChannel":
                    Create(channels, (AndroidJavaObject)args[0]);
                    return null;
                case "getNotificationChannel":
                {
                    var channel = channels.FirstOrDefault(c => Equals(c.fields["Id"], args[0]));
                    return channel == null ? null : Copy(channel);
                }
                case "getNotificationChannelGroup":
                {
                    var group = channelGroups.FirstOrDefault(g => Equals(g.fields["Id"], args[0]));
                    if (group == null) return null;
                    var copy = Copy(group);
                    copy.fields["Channels"] = channels.Where(c => Equals(Field(c, "Group"), args[0])).Select(Copy).ToList();
                    return copy;
                }
                case "cancelAll":
                    posted.Clear();
                    return null;
            }
            // Android's NotificationManager also has notify, cancel and deleteNotificationChannel,
            // among others. Here any method not listed above throws NoSuchMethodError.
            throw new AndroidJavaException("java.lang.NoSuchMethodError: android.app.NotificationManager." + method);
        }

        // Creating a channel or group that exists keeps its settings, as Android does: only its name, description and
        // (a channel's) unset group are updated.
        static void Create(List<AndroidJavaObject> list, AndroidJavaObject obj)
        {
            var existing = list.FirstOrDefault(x => Equals(x.fields["Id"], obj.fields["Id"]));
            if (existing == null)
            {
                list.Add(Copy(obj));
                return;
            }
            existing.fields["Name"] = obj.fields["Name"];
            existing.fields["Description"] = Field(obj, "Description");
            if (list == channels && Field(existing, "Group") == null) existing.fields["Group"] = Field(obj, "Group");
        }

        // The device keeps its own copy, as Android does: later changes to the app's object do not reach it.
        static AndroidJavaObject Copy(AndroidJavaObject obj)
        {
            return new AndroidJavaObject(obj.className, obj.fields);
        }

        static AndroidJavaObject JavaList(IEnumerable<AndroidJavaObject> items)
        {
            var list = new AndroidJavaObject(ListClass, (Dictionary<string, object>)null);
            list.fields["Elements"] = items.Cast<object>().ToList();
            return list;
        }

        // ---- static calls and fields ----

        internal static object InvokeStatic(string className, string method, object[] args)
        {
            switch (className + "." + method)
            {
                case UriClass + ".parse":
                    return NewUri((string)args[0]);
                case UriClass + ".fromFile":
                    return NewUri("file://" + ((AndroidJavaObject)args[0]).fields["Path"]);
                case "android.app.PendingIntent.getActivity":
                {
                    var pending = new AndroidJavaObject("android.app.PendingIntent", (Dictionary<string, object>)null);
                    pending.fields["RequestCode"] = args[1];
                    pending.fields["Intent"] = args[2];
                    pending.fields["Flags"] = args[3];
                    return pending;
                }
                case "android.location.Location.distanceBetween":
                {
                    var results = (float[])args[4];
                    results[0] = Distance(Convert.ToDouble(args[0]), Convert.ToDouble(args[1]), Convert.ToDouble(args[2]), Convert.ToDouble(args[3]));
                    return null;
                }
                case SchedulerClass + ".scheduleNotification":
                {
                    var when = DateTimeOffset.FromUnixTimeMilliseconds(Convert.ToInt64(args[3])).LocalDateTime;
                    Put(scheduled, new DeviceNotification(Convert.ToInt32(args[1]), when, (AndroidJavaObject)args[2]));
                    return null;
                }
                case SchedulerClass + ".cancelAll":
                    scheduled.Clear();
                    return null;
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + method);
        }

        internal static object GetStatic(string className, string field)
        {
            switch (className + "." + field)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity": return Activity;
                case "android.os.Build$VERSION.SDK_INT": return SdkInt;
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + field);
        }

        static AndroidJavaObject NewUri(string uriString)
        {
            var uri = new AndroidJavaObject(UriClass, (Dictionary<string, object>)null);
            uri.fields["UriString"] = uriString;
            return uri;
        }

        static string UriPath(string uriString)
        {
            Uri uri;
            return Uri.TryCreate(uriString, UriKind.Absolute, out uri) ? Uri.UnescapeDataString(uri.AbsolutePath) : uriString;
        }

        // Great-circle distance in metres on a sphere of the Earth's mean radius.
        static float Distance(double lat1, double lon1, double lat2, double lon2)
        {
            // Android's Location.distanceBetween measures on the WGS84 ellipsoid and, when results
            // has room, also writes the initial and final bearings into results[1] and results[2].
            // This stub measures on a sphere, so its distances differ slightly, and it writes only
            // results[0].
            const double radius = 6371008.8;
            double p1 = lat1 * Math.PI / 180, p2 = lat2 * Math.PI / 180;
            double dp = p2 - p1, dl = (lon2 - lon1) * Math.PI / 180;
            double a = Math.Sin(dp / 2) * Math.Sin(dp / 2) + Math.Cos(p1) * Math.Cos(p2) * Math.Sin(dl / 2) * Math.Sin(dl / 2);
            return (float)(2 * radius * Math.Asin(Math.Min(1, Math.Sqrt(a))));
        }

        // ---- values ----

        internal static T As<T>(object value)
        {
            if (value == null) return default(T);
            if (value is T) return (T)value;
            if (typeof(T) == typeof(string)) return (T)(object)value.ToString();
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        // The Java toString(): a Uri gives its text, any other object its class and values.
        internal static string Describe(AndroidJavaObject obj)
        {
            if (obj.className == UriClass) return (string)obj.fields["UriString"];
            var name = obj.className.Substring(obj.className.LastIndexOf('.') + 1);
            return name + "{" + string.Join(", ", obj.fields.Select(kv => kv.Key + "=" + Value(kv.Value))) + "}";
        }

        static string Value(object value)
        {
            if (value == null) return "null";
            if (value is string) return (string)value;
            if (value is IDictionary)
            {
                var dict = (IDictionary)value;
                return "{" + string.Join(", ", dict.Keys.Cast<object>().Select(k => k + "=" + Value(dict[k]))) + "}";
            }
            if (value is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Value)) + "]";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
