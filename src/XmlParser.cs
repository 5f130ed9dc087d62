using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

#if (UNITY_IOS && !UNITY_EDITOR)
   using System;
#endif

public class XmlParser : MonoBehaviour 
{
    public delegate void XmlParsingComlete(ArrayList aTagARray,ArrayList aElementArray);
    public event XmlParsingComlete mParsingEvent;

    public delegate void XmlParsingFailed();
    public event XmlParsingFailed mParsingFailed;
    public static XmlParser mInstance=null;
    public static XmlParser mInstanceForLangTranslator = null;
    public static AndroidJavaClass jc;
    private static AndroidJavaObject jo;
    private class XmlParsingCallback : AndroidJavaProxy
	{
		public XmlParsingCallback() : base("com.outsource.alerthandler.IXmlParsingCompleted")
		{

		}
		public void completed()
		{
			XmlParser.GetInstance().mParsingEvent(XmlParser.GetInstance().GetTagArray(),XmlParser.GetInstance().GetValueArray());
		}
		public void failedToLoad()
		{
            XmlParser.GetInstance().mParsingFailed();
        }
	}


	private class XmlLocalizationParsingCallback : AndroidJavaProxy
    {
        public XmlLocalizationParsingCallback() : base("com.outsource.alerthandler.IXmlParsingCompleted")
        {

        }
        public void completed()
        {
            XmlParser.GetInstanceForXmlLocalization().mParsingEvent(XmlParser.GetInstance().GetTagArray(), XmlParser.GetInstance().GetValueArray());
        }
        public void failedToLoad()
        {
            XmlParser.GetInstanceForXmlLocalization().mParsingFailed();
        }
    }



    ArrayList GetTagArray()
	{
		ArrayList mTagArray=new ArrayList();
		AndroidJavaClass jc = new AndroidJavaClass("com.outsource.alerthandler.UtilityHandler");
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		AndroidJavaObject array1 = jo1.Call<AndroidJavaObject>("getTagArray");
		if (array1 != null && array1.GetRawObject() != IntPtr.Zero)
		{
			string[] strArray = AndroidJNIHelper.ConvertFromJNIArray<string[]>(array1.GetRawObject());
			
			foreach(string aString in strArray)
			{
				mTagArray.Add(aString);
			}
			
		}
        else
		{
		}
        if (array1 != null)
        {
            array1.Dispose();
        }
        jo1.Dispose();
        jc.Dispose();
        return mTagArray;
	}


	ArrayList GetValueArray()
	{
		ArrayList mValueArray=new ArrayList();
        AndroidJavaClass jc = new AndroidJavaClass("com.outsource.alerthandler.UtilityHandler");
        AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
		AndroidJavaObject array1 = jo1.Call<AndroidJavaObject>("getValueArray");
		if (array1 != null && array1.GetRawObject() != IntPtr.Zero)
		{
			string[] strArray = AndroidJNIHelper.ConvertFromJNIArray<string[]>(array1.GetRawObject());
			
			foreach(string aString in strArray)
			{
				mValueArray.Add(aString);
			}
			
		}
        else
		{
		}
        if (array1 != null)
        {
            array1.Dispose();
        }
        jo1.Dispose();
        jc.Dispose();
        return mValueArray;
	}
	
	
	public static XmlParser GetInstance()
	{
		if(object.Equals(mInstance,null))
		{
            mInstance = new XmlParser();
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
            jo1.CallStatic("SetInstance", jo);
        }
        return mInstance;				
	}

    public static XmlParser GetInstanceForXmlLocalization()
    {
        if (object.Equals(mInstanceForLangTranslator, null))
        {
            mInstanceForLangTranslator = new XmlParser();
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
            jo1.CallStatic("SetInstance", jo);
        }
        return mInstanceForLangTranslator;
    }

	
	public void startParsing(string aUrl)
	{
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");


        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");


        jo1.Call("FetchXmlAndParse",aUrl,jo,new XmlParsingCallback(),false);
        jo1.Dispose();
	}
	
	public void startParsingFromData(string aData)
	{
		AndroidJavaObject jo1 = new AndroidJavaObject("com.outsource.alerthandler.UtilityHandler");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo1.Call("FetchXmlAndParseFromString",aData,jo,new XmlLocalizationParsingCallback(),false);
		jo1.Dispose();
	}


}
