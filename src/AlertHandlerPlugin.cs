using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

#if (UNITY_IOS && !UNITY_EDITOR)
   using System;
#endif

public class AlertHandlerPlugin : MonoBehaviour 
{    
	public delegate void DialogOpenedDelegate(bool aStatus);
	public static event DialogOpenedDelegate _mRateUsDialogEvent;
	public static AndroidJavaClass jc=null;
    private static AndroidJavaObject jo;
    private string mClickUrl;
    public static AlertHandlerPlugin mSingltonInstance=null;
    private class GalleryUrlCallback : AndroidJavaProxy
	{
		public GalleryUrlCallback() : base("com.outsource.alerthandler.IGalleryUrlCallback")
		{

		}
		public void UrlCallback(string aUrl)
		{
			if (_PicEvent != null)
			{
				_PicEvent(aUrl);
			}
		}
	}
	private static bool mIsAppShowingDialog=false;
    public delegate void PickSelected(string aUrl);
    public static PickSelected _PicEvent;

    public void LaunchGalleryOrCameraView(bool aIsFromGallery)
	{
		// Picked Image From Gallery 
       jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
       AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
       jo1.Call("ChooseImage",jo,aIsFromGallery,new GalleryUrlCallback());
	}

    public static void SetDialogStatus(bool aStatus)
    {
        mIsAppShowingDialog=aStatus;
    }

    public static bool IsAppShowingDialog()
    {
        return mIsAppShowingDialog;
    }

    public void  generateEvent(bool aStatus)
    {
       	if(_mRateUsDialogEvent!=null)
        {
       	    _mRateUsDialogEvent(aStatus);
       	}
    }

    public ArrayList GetArrayList1()
	{
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		return jo1.Call<ArrayList>("GetArrayList");
	}


	public string getApplicationVersionCode()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		return jo1.CallStatic<string>("getApplicationVersion", currentActivity);
	}


	public void showInterface()
	{
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		jo1.CallStatic("testInterface",jo,new DataCallback());
	}

	public void showInterface1()
	{
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		jo1.Call("testInterface1", jo, new arraycallback1());
	}

	public void sendEmail()
	{
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		if (GetPackageName().Contains("mmitpuzzles"))
		{
			jo1.CallStatic("sendEmail", jo, "support@example.com");
		}
		else
		{
			jo1.CallStatic("sendEmail", jo);
		}
	}

	private class DataCallback : AndroidJavaProxy
    {
		public DataCallback() : base("com.outsource.alerthandler.IHttpTextReaderCallback") {}
		public void dataReceived(string aData)
		{
		}
		public void failedToReceiveData()
		{
		}
	}

    private class arraycallback : AndroidJavaProxy
    {
        public arraycallback() : base("com.outsource.alerthandler$callback") { }
 
        public void result(string[] arg0)
        {

        }
    }

    private class arraycallback1 : AndroidJavaProxy
    {
        public arraycallback1() : base("com.outsource.alerthandler.callback3") { }
        public void result(string str)
        {

        }
        public void result(AndroidJavaObject str)
        {

        }
    }


public static AlertHandlerPlugin GetInstance()
	{
		if(mSingltonInstance == null) {

				mSingltonInstance = new AlertHandlerPlugin();

			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		    jo= jc.GetStatic<AndroidJavaObject>("currentActivity");
       		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
	    	jo1.CallStatic("SetInstance",jo);
    	}
    return mSingltonInstance;
	}

	public void SetTimer(Animator aAnimator)
	{
		aAnimator.playbackTime=0;
	}

	public ArrayList GetArray()
	{
		ArrayList mCategoryArray=new ArrayList();
		AndroidJavaClass jc = new AndroidJavaClass("com.outsource.alerthandler.UtilityHandler");
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		AndroidJavaObject array1 = jo1.Call<AndroidJavaObject>("GetData1");
		if (array1 != null && array1.GetRawObject() != IntPtr.Zero)
		{
			string[] strArray = AndroidJNIHelper.ConvertFromJNIArray<string[]>(array1.GetRawObject());

			foreach(string aString in strArray)
			{
				mCategoryArray.Add(aString);
			}

		}
        else
		{
		}
		if (array1 != null)
		{
			array1.Dispose ();
		}
		jc.Dispose ();
		return mCategoryArray;
	}

	public void OpenMoreAppsPage()
    {
        OpenUrl("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void OpenUrl(string aUrl)
    {

        AndroidJavaObject jo =jc.GetStatic<AndroidJavaObject>("currentActivity");
        aUrl=aUrl.Replace("mmitand","&");
        mClickUrl=aUrl;
        OpenClickUrl();
    }


   private void  OpenClickUrl()
    {
        AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        jo1.Call("OpenUrl",jo,mClickUrl);
    }
	
	public void  showMsg(string aMsg)
	{
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		jo1.Call("ShowMsg",jo,aMsg);
	}
	
	public void  ExitAppp()
	{
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		jo1.Call("ExitAppAndFinish",jo);
	}
	
	public void  showMsg(string aMsg,int aTimeInSec)
	{
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		jo1.Call("ShowMsg",jo,aMsg,aTimeInSec);
	}
	
	public void  showMsgInLoop(string aMsg)
	{
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		jo1.Call("ShowMsgInLoop",jo,aMsg);
	}
	
	public bool IsConnected()
	{
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		return jo1.Call<bool>("IsConnected",jo);
	}

    public static float ScaleX(float x)
    {
        return Screen.width * ((x * 100f) / 480f) / 100f;
    }

    public static float ScaleY(float y)
    {
        return Screen.height * ((y * 100f) / 800f) / 100f;
    }

    public ArrayList GetShuffledArray(int aTotalElements)
	{
		ArrayList mCategoryArray=new ArrayList();
		AndroidJavaClass jc = new AndroidJavaClass("com.outsource.alerthandler.UtilityHandler");
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		AndroidJavaObject array1 = jo1.Call<AndroidJavaObject>("GetshuffledArray",aTotalElements);
		if (array1 != null && array1.GetRawObject() != IntPtr.Zero)
		{
			string[] strArray = AndroidJNIHelper.ConvertFromJNIArray<string[]>(array1.GetRawObject());
			
			foreach(string aString in strArray)
			{
				mCategoryArray.Add(aString);
			}
			
		}
        else
		{
		}
		if (array1 != null)
		{
			array1.Dispose ();
		}
		jc.Dispose ();
		return mCategoryArray;
	}

    public bool IsPackageInstalled(string aPackageName)
	{
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivityObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
		if (currentActivityObject!=null)
		{
			int flag = new AndroidJavaClass("android.content.pm.PackageManager").GetStatic<int>("GET_META_DATA");
			AndroidJavaObject packageManagerObject = currentActivityObject.Call<AndroidJavaObject>("getPackageManager");
			int activityMatchAll = new AndroidJavaClass("android.content.pm.PackageManager").GetStatic<int>("GET_ACTIVITIES");
			try
			{
				AndroidJavaObject packageInfoObject=packageManagerObject.Call<AndroidJavaObject>("getPackageInfo",aPackageName,activityMatchAll);
                return true;
			}catch
			{
                return false;
            }
		}
        return false;
    }

	public void shareApp()
	{
        ShareAppUrlHandler();

	}
    public void ShareAppUrlHandler()
    {
        String subject="Game for You";

        String mainText = "Hi! sharing you awesome game " +GetGameName()+ ". https://play.google.com/store/apps/details?id="+GetPackageName();
        if (!Application.isEditor)
        {

            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Share Via");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), mainText);

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
    }
	public string GetPackageName()
	{
		
		string strPackageName="Not Set";
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		
		AndroidJavaObject currentActivityObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
		if (currentActivityObject!=null)
		{
			try{
				strPackageName=currentActivityObject.Call<string>("getPackageName");
				
			}	catch(AndroidJavaException e) 
			{
				Debug.Log("AndroidJavaException : "+e.Message);
			}
		}
		
		return strPackageName;
	}
	
	public void showProgressBarDialog(string aMsg)
	{
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		jo1.Call("showProgressBarDialog",jo,aMsg);
	}
	
	public void  cancelProgressBar()
	{
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		jo1.Call("cancelProgressBar",jo);
	}
	
	public void  showAlertDialog(string aButtonTitle,string aTitle,string aMsg)
	{
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		jo1.Call("showAlertDialog",jo,aButtonTitle,aTitle,aMsg);
	}
	
	public string  getInstallerAppName()
	{   
    	AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		string mInstallerName=jo1.CallStatic<string>("GetAppNameWhoDownloadedMyImage",jo,GetInstance().GetPackageName());
        if(mInstallerName==null)
        {
            mInstallerName="unnamed";
        }
		return mInstallerName;
	}
	
	public string GetGameName()
	{
		string strGameName="Not found";
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivityObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
		if (currentActivityObject!=null)
		{
			try{
				string strPackageName=GetPackageName();
				// Get paeckage manager
				AndroidJavaObject packageManagerObject = currentActivityObject.Call<AndroidJavaObject>("getPackageManager");
				AndroidJavaObject packageInfoObject=packageManagerObject.Call<AndroidJavaObject>("getPackageInfo",strPackageName,0);
				AndroidJavaObject applicationInfoObject=packageInfoObject.Get<AndroidJavaObject>("applicationInfo");
				AndroidJavaObject stringObject=packageManagerObject.Call<AndroidJavaObject>("getApplicationLabel",applicationInfoObject);
                strGameName=stringObject.Call<string>("toString");
			}	catch(AndroidJavaException e) 
			{
				Debug.Log("AndroidJavaException : "+e.Message);
				strGameName=string.Empty;
			}
			
		}
		
		return strGameName;
	}
	
	public  void ChangeIcon(string aGameObjectName,string aFileWithPath)
	{
		if(GameObject.Find(aGameObjectName)!=null && GameObject.Find(aGameObjectName).activeSelf)
		{
			Texture2D texture_for_image = Resources.Load(aFileWithPath) as Texture2D; 
			GameObject.Find(aGameObjectName).GetComponentInChildren<Image>().sprite =Sprite.Create (texture_for_image,new Rect(0, 0, texture_for_image.width, texture_for_image.height),new Vector2(0.5f,0.5f));
		}
	}

    public static  void ChangeIconStatic(string aGameObjectName, string aFileWithPath)
    {
        if (GameObject.Find(aGameObjectName) != null && GameObject.Find(aGameObjectName).activeSelf)
        {
            Texture2D texture_for_image = Resources.Load(aFileWithPath) as Texture2D;
            GameObject.Find(aGameObjectName).GetComponentInChildren<Image>().sprite = Sprite.Create(texture_for_image, new Rect(0, 0, texture_for_image.width, texture_for_image.height), new Vector2(0.5f, 0.5f));
        }
    }

    public static void ChangeText(string aGameObjectName,string aText)
    {
        if (GameObject.Find(aGameObjectName) != null)
        {
            GameObject.Find(aGameObjectName).GetComponentInChildren<Text>().text=aText;
        }
    }

    public void ShareFile(string aPath,string aSubject,string aMainText,bool aMakeTransparent)
	{
		aMainText="Created By : https://play.google.com/store/apps/details?id="+GetPackageName();
		aSubject="Message for you";
        AndroidJavaObject mShareHandlerObject = new AndroidJavaObject("com.sharelibrary.sharelibrary.ShareHandler");
        mShareHandlerObject.CallStatic("onShareOnePhoto",jo,aPath,aMainText,aSubject);
    }
	
	public static  void RegisterNotification(string aTitleText,string aSubTitle,string aSummerText,string aStatus)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo= jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject jo1 = new AndroidJavaObject("com.mmitpuzzles.alarmservices.ElnonorNotificationHandler");
		jo1.Call("RegisterEvent",jo,aTitleText,aSubTitle,aSummerText,aStatus);
	}

    public static void ChangeNotificationMessages(string aTitleText, string aSubTitle, string aSummerText)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject jo1 = new AndroidJavaObject("com.mmitpuzzles.alarmservices.ElnonorNotificationHandler");
        jo1.Call("ChangeNotificationMessages", jo, aTitleText, aSubTitle, aSummerText);
    }

	public void CancelNotification()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo= jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject jo1 = new AndroidJavaObject("com.mmitpuzzles.alarmservices.ElnonorNotificationHandler");
		jo1.Call("CancelNotifications",jo);
	}
	
	public void SetNotificationStatus(bool aStatus)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo= jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject jo1 = new AndroidJavaObject("com.mmitpuzzles.alarmservices.ElnonorNotificationHandler");
		if (aStatus)
		{
			jo1.Call("SetNotificationStatus",jo,"1");
		}
		else
		{
			jo1.Call("SetNotificationStatus",jo,"0");
		}
	}
	
	public  bool GetNotificationStatus()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo= jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject jo1 = new AndroidJavaObject("com.mmitpuzzles.alarmservices.ElnonorNotificationHandler");
		
		String aValue=jo1.Call<String>("GetNotificationStatus",jo);
		
		if(aValue.Contains("1"))
		{
			return true;		
		}
		
		return false;
	}
	
	
	public static void ShowSettingsMenu()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo= jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject jo1 = new AndroidJavaObject("com.mmitpuzzles.alarmservices.NotificationListHandler");
		jo1.Call("ShowSettings",jo);
	
	}
	
	// Local Push Notification End

	
	// Open AlertDialog
	public void ShowWebViewWithButtons(string aSearchItem,string aButtonText1,string aButtonText2,string aButtonText3,string aButtonText4,string aButtonText5,string aButtonText6)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo= jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.utility.AlertDialogHandler");
		jo1.Call("ShowWebViewWithButtons",jo,aSearchItem);
	}

}
