// Stand-in for the vendored Android plugin's internal helpers (namespace BravoMex.AndroidGoodies.Internal), whose
// core is not in the repository: written from the game's calls, working through the Android bridge stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BravoMex.AndroidGoodies.Internal
{
    public static class AGUtils
    {
        const int ColorChannelMax = 255;

        public static AndroidJavaObject Activity
        {
            get { return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"); }
        }

        // True, with a warning, when not running on Android: the callers then skip their native calls.
        public static bool IsNotAndroidCheck()
        {
            if (Application.platform == RuntimePlatform.Android) return false;
            Debug.LogWarning("This works only on Android.");
            return true;
        }

        public static bool IsApi26OrAbove()
        {
            return Application.platform == RuntimePlatform.Android &&
                   new AndroidJavaClass("android.os.Build$VERSION").GetStatic<int>("SDK_INT") >= 26;
        }

        public static bool HasSystemFeature(string feature)
        {
            return Activity.CallAJO("getPackageManager").CallBool("hasSystemFeature", feature);
        }

        // Starts the activity; when no app handles the intent, logs a warning (the callers give no fallback).
        public static void StartActivity(AndroidJavaObject intent, Action fallback)
        {
            try
            {
                Activity.Call("startActivity", intent);
            }
            catch (AndroidJavaException e)
            {
                Debug.LogWarning(e.Message);
            }
        }

        // Android packs a colour into one int as 0xAARRGGBB.
        public static int ColorToInt(Color color)
        {
            return (Channel(color.a) << 24) | (Channel(color.r) << 16) | (Channel(color.g) << 8) | Channel(color.b);
        }

        public static Color IntToColor(int color)
        {
            return new Color(((color >> 16) & 0xFF) / (float)ColorChannelMax, ((color >> 8) & 0xFF) / (float)ColorChannelMax,
                (color & 0xFF) / (float)ColorChannelMax, ((color >> 24) & 0xFF) / (float)ColorChannelMax);
        }

        static int Channel(float value)
        {
            return Mathf.RoundToInt(Mathf.Clamp01(value) * ColorChannelMax);
        }

        // The engine stand-in draws nothing, so a texture has no pixels: the bitmap keeps the texture it stands for.
        public static AndroidJavaObject Texture2DToAndroidBitmap(Texture2D tex, ImageFormat format)
        {
            var bitmap = new AndroidJavaObject("android.graphics.Bitmap");
            bitmap.Set("texture", tex);
            bitmap.Set("format", format.ToString());
            return bitmap;
        }
    }

    public static class AndroidGoodiesExtensions
    {
        public static AndroidJavaObject CallAJO(this AndroidJavaObject ajo, string methodName, params object[] args)
        {
            return ajo.Call<AndroidJavaObject>(methodName, args);
        }

        public static string CallStr(this AndroidJavaObject ajo, string methodName, params object[] args)
        {
            return ajo.Call<string>(methodName, args);
        }

        public static int CallInt(this AndroidJavaObject ajo, string methodName, params object[] args)
        {
            return ajo.Call<int>(methodName, args);
        }

        public static long CallLong(this AndroidJavaObject ajo, string methodName, params object[] args)
        {
            return ajo.Call<long>(methodName, args);
        }

        public static bool CallBool(this AndroidJavaObject ajo, string methodName, params object[] args)
        {
            return ajo.Call<bool>(methodName, args);
        }

        // A null Java object reads as null.
        public static string JavaToString(this AndroidJavaObject ajo)
        {
            return ajo == null ? null : ajo.Call<string>("toString");
        }
    }

    public class AndroidIntent
    {
        public AndroidJavaObject AJO { get; private set; }

        public AndroidIntent(string action)
        {
            AJO = new AndroidJavaObject("android.content.Intent", action);
        }

        public AndroidIntent(string action, AndroidJavaObject uri)
        {
            AJO = new AndroidJavaObject("android.content.Intent", action, uri);
        }

        public AndroidIntent PutExtra(string name, bool value)
        {
            AJO.CallAJO("putExtra", name, value);
            return this;
        }

        public AndroidIntent PutExtra(string name, int value)
        {
            AJO.CallAJO("putExtra", name, value);
            return this;
        }

        public AndroidIntent PutExtra(string name, string value)
        {
            AJO.CallAJO("putExtra", name, value);
            return this;
        }

        public AndroidIntent PutExtra(string name, string[] value)
        {
            AJO.CallAJO("putExtra", name, value);
            return this;
        }

        public AndroidIntent SetData(AndroidJavaObject uri)
        {
            AJO.CallAJO("setData", uri);
            return this;
        }
    }

    public static class AndroidUri
    {
        public static AndroidJavaObject Parse(string uriString)
        {
            return new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", uriString);
        }
    }

    public static class AGFileUtils
    {
        // The engine stand-in draws nothing: the image is a blank texture named after its uri.
        public static Texture2D ImageUriToTexture2D(string uri)
        {
            return uri == null ? null : new Texture2D { name = uri };
        }
    }

    public static class R
    {
        // The id of the app's drawable with that name, 0 when the app has none.
        public static int GetAppDrawableId(string name)
        {
            var activity = AGUtils.Activity;
            return activity.CallAJO("getResources").CallInt("getIdentifier", name, "drawable", activity.CallStr("getPackageName"));
        }
    }

    public static class JsonUtils
    {
        public static string GetStr(this Dictionary<string, object> dic, string key)
        {
            object value;
            return dic.TryGetValue(key, out value) ? value as string : null;
        }
    }

    public static class CommonUtils
    {
        static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long ToMillisSinceEpoch(DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - Epoch).TotalMilliseconds;
        }

        public static DateTime DateTimeFromMillisSinceEpoch(long millis)
        {
            return Epoch.AddMilliseconds(millis).ToLocalTime();
        }
    }

    // Runs the plugin's callbacks in the next Update, on the engine's frame loop.
    public class GoodiesSceneHelper : MonoBehaviour
    {
        static readonly List<Action> queued = new List<Action>();
        static GoodiesSceneHelper instance;

        public static void Queue(Action action)
        {
            if (instance == null)
            {
                var go = new GameObject("GoodiesSceneHelper");
                instance = go.AddComponent<GoodiesSceneHelper>();
                DontDestroyOnLoad(go);
            }
            queued.Add(action);
        }

        void Update()
        {
            var actions = queued.ToArray();
            queued.Clear();
            foreach (var action in actions) action();
        }
    }
}
