// Stand-in for the game's Android helper libraries (com.outsource.*, com.sharelibrary.*): messages,
// dialogs, links, e-mail, the gallery/camera and country choosers, sharing and XML parsing. Dialogs and
// pages are not shown: what the phone would show is printed.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;

namespace com.outsource.alerthandler
{
    public class UtilityHandler
    {
        private static string[] mTags = new string[0];
        private static string[] mValues = new string[0];

        public static void SetInstance(object aActivity) { }

        public static string getApplicationVersion(object aActivity) { return "1.0"; }

        /// <summary>The installer's package; null, since this app was not installed from a store.</summary>
        public static string GetAppNameWhoDownloadedMyImage(object aActivity, string aPackageName) { return null; }

        public void OpenUrl(object aActivity, string aUrl) { EngineHost.Print("phone: open url " + aUrl); }

        public void ShowMsg(object aActivity, string aMsg) { EngineHost.Print("toast: " + aMsg); }

        public void ShowMsg(object aActivity, string aMsg, int aTimeInSec) { EngineHost.Print("toast: " + aMsg + " (" + aTimeInSec + " s)"); }

        public void ShowMsgInLoop(object aActivity, string aMsg) { EngineHost.Print("toast: " + aMsg + " (repeating)"); }

        public void ExitAppAndFinish(object aActivity)
        {
            EngineHost.Print("phone: app exits");
            Application.Quit();
        }

        public bool IsConnected(object aActivity) { return Application.internetReachability != NetworkReachability.NotReachable; }

        public void showProgressBarDialog(object aActivity, string aMsg) { EngineHost.Print("phone: progress " + aMsg); }

        public void cancelProgressBar(object aActivity) { EngineHost.Print("phone: progress closed"); }

        public void showAlertDialog(object aActivity, string aButtonTitle, string aTitle, string aMsg)
        {
            EngineHost.Print("phone: alert " + aTitle + ": " + aMsg + " [" + aButtonTitle + "]");
        }

        public static void sendEmail(object aActivity, string aAddress) { EngineHost.Print("phone: e-mail to " + aAddress); }

        public static void sendEmail(object aActivity) { EngineHost.Print("phone: e-mail"); }

        public void ChooseImage(object aActivity, bool aIsFromGallery, AndroidJavaProxy aCallback)
        {
            com.unity3d.player.UnityPlayer.OpenChooser(aIsFromGallery ? "gallery" : "camera", aCallback, "UrlCallback");
        }

        public string[] GetData1() { return new string[0]; }

        public ArrayList GetArrayList() { return new ArrayList(); }

        /// <summary>The numbers 1..n in random order, as strings.</summary>
        public string[] GetshuffledArray(int aTotal)
        {
            System.Random random = new System.Random();
            return Enumerable.Range(1, aTotal).OrderBy(delegate (int i) { return random.Next(); }).Select(delegate (int i) { return i.ToString(); }).ToArray();
        }

        public static void testInterface(object aActivity, AndroidJavaProxy aCallback) { aCallback.Invoke("dataReceived", "testInterface"); }

        public void testInterface1(object aActivity, AndroidJavaProxy aCallback) { aCallback.Invoke("result", "testInterface1"); }

        /// <summary>Downloads through the same server setting as WWW, then parses.</summary>
        public void FetchXmlAndParse(string aUrl, object aActivity, AndroidJavaProxy aCallback, bool aFlag)
        {
            WWW www = new WWW(aUrl);
            if (www.error != null)
            {
                aCallback.Invoke("failedToLoad");
                return;
            }
            FetchXmlAndParseFromString(www.text, aActivity, aCallback, aFlag);
        }

        /// <summary>Keeps each leaf element's name and text in document order.</summary>
        public void FetchXmlAndParseFromString(string aXml, object aActivity, AndroidJavaProxy aCallback, bool aFlag)
        {
            List<string> tags = new List<string>();
            List<string> values = new List<string>();
            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(aXml);
                foreach (XmlElement element in document.GetElementsByTagName("*"))
                {
                    if (!element.ChildNodes.OfType<XmlElement>().Any())
                    {
                        tags.Add(element.Name);
                        values.Add(element.InnerText);
                    }
                }
            }
            catch (XmlException)
            {
                aCallback.Invoke("failedToLoad");
                return;
            }
            mTags = tags.ToArray();
            mValues = values.ToArray();
            aCallback.Invoke("completed");
        }

        public string[] getTagArray() { return mTags; }

        public string[] getValueArray() { return mValues; }
    }
}

namespace com.outsource.utility
{
    public class CoutnryListHandler
    {
        public void showCountryListDialog(object aActivity, AndroidJavaProxy aCallback)
        {
            com.unity3d.player.UnityPlayer.OpenChooser("country list", aCallback, "selectedCountry");
        }
    }

    public class AlertDialogHandler
    {
        public void ShowWebViewWithButtons(object aActivity, string aSearchItem) { EngineHost.Print("phone: web view " + aSearchItem); }
    }
}

namespace com.sharelibrary.sharelibrary
{
    public class ShareHandler
    {
        public static void onShareOnePhoto(object aActivity, string aPath, string aText, string aSubject)
        {
            EngineHost.Print("phone: share " + aPath + " text=" + aText + " subject=" + aSubject);
        }
    }
}

namespace com.mmitpuzzles.alarmservices
{
    /// <summary>The daily notification: its messages while the app runs, and its on/off status, kept in one file in the app's storage.</summary>
    public class ElnonorNotificationHandler
    {
        public static string[] mMessages;
        public static string mStatus;

        private static string StatusFile { get { return Path.Combine(Application.persistentDataPath, "notification_status.txt"); } }

        /// <summary>The status, read from the app's storage when none is known yet.</summary>
        private static string Status
        {
            get
            {
                if (mStatus == null && File.Exists(StatusFile))
                {
                    mStatus = File.ReadAllText(StatusFile);
                }
                return mStatus;
            }
        }

        /// <summary>Keeps the messages; the status only when none is kept yet.</summary>
        public void RegisterEvent(object aActivity, string aTitle, string aSubTitle, string aSummary, string aStatus)
        {
            mMessages = new string[] { aTitle, aSubTitle, aSummary };
            if (Status == null)
            {
                SetNotificationStatus(aActivity, aStatus);
            }
            EngineHost.Print("phone: notification registered: " + aTitle);
        }

        public void ChangeNotificationMessages(object aActivity, string aTitle, string aSubTitle, string aSummary)
        {
            mMessages = new string[] { aTitle, aSubTitle, aSummary };
        }

        public void CancelNotifications(object aActivity)
        {
            mMessages = null;
            EngineHost.Print("phone: notifications cancelled");
        }

        public void SetNotificationStatus(object aActivity, string aStatus)
        {
            mStatus = aStatus;
            File.WriteAllText(StatusFile, aStatus);
        }

        public string GetNotificationStatus(object aActivity) { return Status == "1" ? "1" : "0"; }
    }

    public class NotificationListHandler
    {
        public void ShowSettings(object aActivity) { EngineHost.Print("phone: notification settings"); }
    }
}
