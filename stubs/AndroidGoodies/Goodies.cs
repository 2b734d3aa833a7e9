// Stand-in for the vendored Android plugin's public helpers (files, location, dialogs, apps, activities, and the
// enums the game's plugin files name), whose core is not in the repository: written from the game's calls, working
// through the Android bridge stand-in.
using BravoMex.AndroidGoodies.Internal;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    public enum ImageFormat
    {
        PNG
    }

    public enum ImageResultSize
    {
    }

    // A dialog theme is sent to Android as its theme resource id; 0 is the device's default dialog theme.
    public enum AGDialogTheme
    {
        Default = 0
    }

    // A file's android.net.Uri.
    public class AGFile
    {
        AGFile(AndroidJavaObject ajo)
        {
            AJO = ajo;
        }

        public AndroidJavaObject AJO { get; private set; }

        public static AGFile CreateFileUri(string filePath)
        {
            var file = new AndroidJavaObject("java.io.File", filePath);
            return new AGFile(new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("fromFile", file));
        }

        public static string GetAndroidFilePath(AndroidJavaObject uri)
        {
            return uri.CallStr("getPath");
        }
    }

    public static class AGGPS
    {
        public class Location
        {
            public double Latitude;
            public double Longitude;
        }

        // Writes the distance in metres into results[0].
        public static void DistanceBetween(double startLatitude, double startLongitude, double endLatitude,
            double endLongitude, float[] results)
        {
            new AndroidJavaClass("android.location.Location")
                .CallStatic("distanceBetween", startLatitude, startLongitude, endLatitude, endLongitude, results);
        }

        // Reads an android.location.Location handed to a location listener.
        public static Location onLocationChanged(AndroidJavaObject location)
        {
            return new Location
            {
                Latitude = location.Call<double>("getLatitude"),
                Longitude = location.Call<double>("getLongitude")
            };
        }
    }

    public static class AGCalendar
    {
        public enum EventAvailability
        {
        }

        public enum EventAccessLevel
        {
        }
    }

    public static class AGPermissions
    {
        public enum PermissionStatus
        {
        }
    }

    public static class AGFingerprintScanner
    {
        public enum Error
        {
        }

        public enum Warning
        {
        }
    }

    public class AGProgressDialog
    {
        // ProgressDialog.STYLE_HORIZONTAL
        const int StyleHorizontal = 1;

        readonly AndroidJavaObject dialog;

        AGProgressDialog(AndroidJavaObject dialog)
        {
            this.dialog = dialog;
        }

        public static AGProgressDialog CreateHorizontalDialog(string title, string message, int maxProgress, AGDialogTheme theme)
        {
            var dialog = new AndroidJavaObject("android.app.ProgressDialog", AGUtils.Activity, (int)theme);
            dialog.Call("setTitle", title);
            dialog.Call("setMessage", message);
            dialog.Call("setProgressStyle", StyleHorizontal);
            dialog.Call("setMax", maxProgress);
            return new AGProgressDialog(dialog);
        }

        public void Show()
        {
            dialog.Call("show");
        }

        public void Dismiss()
        {
            dialog.Call("dismiss");
        }
    }

    public static class AGApps
    {
        // A view intent on the address the format makes of the profile id, for the app (or store page) that handles it.
        public static AndroidIntent MakeIntentOpenAppOrFallbackToStore(string fallbackFormatUri, string profileId)
        {
            return new AndroidIntent("android.intent.action.VIEW", AndroidUri.Parse(string.Format(fallbackFormatUri, profileId)));
        }
    }

    public static class AGActivityUtils
    {
        public static void TakePhoto(ImageResultSize maxSize, bool shouldGenerateThumbnails)
        {
            var intent = new AndroidIntent("android.media.action.IMAGE_CAPTURE")
                .PutExtra("EXTRAS_MAX_SIZE", (int)maxSize)
                .PutExtra("EXTRAS_GENERATE_THUMBNAILS", shouldGenerateThumbnails);
            AGUtils.StartActivity(intent.AJO, null);
        }
    }
}
