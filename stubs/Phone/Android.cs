// Stand-in for the phone's side of Unity's Java bridge: the Unity activity, Android's package
// manager, intents and toasts, and java.lang.String. Nothing is shown; what the phone would show is
// printed. The app is the free one; only a test's own call changes its package name.
using System;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();

        private static AndroidJavaProxy mChooserCallback;
        private static string mChooserMethod;

        /// <summary>A phone chooser is open until the host answers it.</summary>
        internal static void OpenChooser(string aWhat, AndroidJavaProxy aCallback, string aMethod)
        {
            mChooserCallback = aCallback;
            mChooserMethod = aMethod;
            EngineHost.Print("phone: " + aWhat + " open");
        }

        /// <summary>The player's choice in the open chooser goes to its callback.</summary>
        public static void AnswerChooser(string aValue)
        {
            AndroidJavaProxy callback = mChooserCallback;
            mChooserCallback = null;
            if (callback == null)
            {
                EngineHost.Print("phone: no chooser is open");
                return;
            }
            EngineHost.Print("phone: picked " + aValue);
            callback.Invoke(mChooserMethod, aValue);
        }
    }

    public class UnityPlayerActivity
    {
        /// <summary>Set by tests only, which restore it.</summary>
        public static string PackageName = "com.mmitpuzzles.picturepuzzle";

        public const string LABEL = "Picture Puzzle";

        public string getPackageName() { return PackageName; }

        /// <summary>Whether the code running now runs on the UI thread.</summary>
        internal static bool mIsOnUiThread;

        public android.content.pm.PackageManager getPackageManager() { return new android.content.pm.PackageManager(); }

        public void runOnUiThread(AndroidJavaRunnable aAction)
        {
            mIsOnUiThread = true;
            try
            {
                aAction();
            }
            finally
            {
                mIsOnUiThread = false;
            }
        }

        public void startActivity(android.content.Intent aIntent)
        {
            EngineHost.Print("phone: start " + aIntent);
        }
    }
}

namespace android.content.pm
{
    public class ApplicationInfo { }

    public class PackageInfo
    {
        public ApplicationInfo applicationInfo;
    }

    /// <summary>Only this app is installed on the stand-in phone.</summary>
    public class PackageManager
    {
        public const int GET_ACTIVITIES = 1;
        public const int GET_META_DATA = 128;

        public PackageInfo getPackageInfo(string aPackageName, int aFlags)
        {
            if (aPackageName != com.unity3d.player.UnityPlayerActivity.PackageName)
            {
                throw new InvalidOperationException("android.content.pm.PackageManager$NameNotFoundException: " + aPackageName);
            }
            return new PackageInfo { applicationInfo = new ApplicationInfo() };
        }

        public java.lang.String getApplicationLabel(ApplicationInfo aInfo)
        {
            return new java.lang.String(com.unity3d.player.UnityPlayerActivity.LABEL);
        }
    }
}

namespace android.content
{
    public class Intent
    {
        public const string ACTION_SEND = "android.intent.action.SEND";
        public const string EXTRA_TITLE = "android.intent.extra.TITLE";
        public const string EXTRA_SUBJECT = "android.intent.extra.SUBJECT";
        public const string EXTRA_TEXT = "android.intent.extra.TEXT";

        private string mText = string.Empty;

        public Intent setAction(string aAction) { mText += " action=" + aAction; return this; }
        public Intent setType(string aType) { mText += " type=" + aType; return this; }
        public Intent putExtra(string aName, string aValue) { mText += " " + aName + "=" + aValue; return this; }

        public override string ToString() { return "intent" + mText; }
    }
}

namespace android.widget
{
    /// <summary>As on the phone, a toast is made only on the UI thread.</summary>
    public class Toast
    {
        public const int LENGTH_SHORT = 0;
        public const int LENGTH_LONG = 1;

        private object mText;

        public static Toast makeText(object aContext, object aText, int aDuration)
        {
            if (!com.unity3d.player.UnityPlayerActivity.mIsOnUiThread)
            {
                throw new InvalidOperationException("java.lang.RuntimeException: Can't toast on a thread that has not called Looper.prepare()");
            }
            return new Toast { mText = aText };
        }

        public void show() { EngineHost.Print("toast: " + mText); }
    }
}

namespace java.lang
{
    public class String
    {
        private readonly string mValue;

        public String(string aValue) { mValue = aValue; }

        public string toString() { return mValue; }

        public override string ToString() { return mValue; }
    }
}
