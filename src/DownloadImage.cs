/*
 * Fetches a list of image links from a server, downloads each image that is not stored yet, and
 * writes it as a PNG into a temporary folder. It then copies the new files into the persistent
 * Images folder and empties the temporary one. The count of freshly downloaded images is saved in
 * PlayerPrefs for other code to read. Network work only starts when the device reports some
 * reachability.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;

public class DownloadImage : MonoBehaviour {
	public static string mPath = string.Empty;
	public static string mTempPath = string.Empty;
	private ArrayList mImagesLink = new ArrayList ();
	private ArrayList mImagesIndex = new ArrayList ();
	private string URL_LINK = "http://www.puzzle-content.example/projects/JigsawPuzzles/jigsaw_ganesha/jigsaw_ganesha.txt";

	static string NEW_IMAGES_PREFEB = "prefeb_of_new_image";
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this.gameObject);
		DownloadImage.mPath = Application.persistentDataPath + "/Images/";
		DownloadImage.mTempPath = Application.persistentDataPath + "/TempImages/";
		
		
		if (!Directory.Exists (mTempPath)) {
			Directory.CreateDirectory (mTempPath);
		}
		
		if (!Directory.Exists (mPath)) {
			Directory.CreateDirectory (mPath);
		}
		
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			StartCoroutine (GetPlayListData ());
		}

	}

	IEnumerator GetPlayListData() {

		// The list arrives asynchronously through GetData. The coroutine itself only starts the
		// loader and then yields briefly.
		LoadTextFromServer textServer = new LoadTextFromServer();
		textServer._mTextLoaderEvent += GetData;
		textServer.StartTextLoading (URL_LINK, this);
		yield return new WaitForSeconds (0.01f);
	}

	private void GetData(string aData)
	{
		// The text is read as '#'-separated pairs of link and index. For example, "a#1#b#2" gives
		// links [a,b] and indexes [1,2]. A trailing unpaired element is dropped because the loop
		// stops at Length-1.
		string[] aDatas = aData.Split('#');
		for (int i=0; i<aDatas.Length-1; i+=2) {
			mImagesLink.Add(aDatas[i].Trim());
			mImagesIndex.Add(aDatas[i+1].Trim());
		}
		if (mImagesLink.Count > 0) {
			StartCoroutine(DownloadImages());
		}
	}

	IEnumerator DownloadImages() {
		int tempNewImages = 0;
		for (int ind = 0; ind < mImagesLink.Count; ind++) {

			string tempFilePath = mTempPath + mImagesIndex[ind].ToString () + ".png";
			// Any index whose resulting path resolves outside its folder, such as one containing
			// "../", is skipped.
			if (!IsInsideFolder (tempFilePath, mTempPath) || !IsInsideFolder (mPath + mImagesIndex[ind].ToString () + ".png", mPath)) {
				continue;
			}

			if (IsImageExist (mImagesIndex[ind].ToString (), mPath) == true) {
				continue;
			}
			WWW www = new WWW(mImagesLink[ind].ToString());
			yield return www;

			// Only successful downloads are saved and counted. Failed ones are skipped silently.
			if (www.error == null) {
				tempNewImages++;
				File.WriteAllBytes(tempFilePath,www.texture.EncodeToPNG());
			}
		}

		CopyAllFilesFromTempToDest ();
		// The stored count is replaced, not added to, and is left untouched when nothing new was
		// fetched.
		if (tempNewImages != 0) {
			SetNewImagesCount (tempNewImages);
		}
	}

	private void CopyAllFilesFromTempToDest()
	{
		string[] files = Directory.GetFiles (mTempPath , "*.png");
		foreach(string file in files){

			// Will not overwrite if the destination file already exists.
			if(File.Exists( mPath + Path.GetFileName(file))){
				continue;
			}
			File.Copy(file, mPath + Path.GetFileName(file));
		}

		ClearTempDirectory ();
	}
	
	private void ClearTempDirectory()
	{
		string[] files = Directory.GetFiles (mTempPath , "*.png");
		foreach(string file in files){
			File.Delete(file);
		}
	}

	private static bool IsInsideFolder(string aFilePath, string aFolder)
	{
		string folder = Path.GetFullPath (aFolder);
		// A trailing separator is appended so that a sibling folder such as ".../Images2" does not
		// pass the prefix test for ".../Images".
		if (!folder.EndsWith (Path.DirectorySeparatorChar.ToString ())) {
			folder += Path.DirectorySeparatorChar;
		}
		return Path.GetFullPath (aFilePath).StartsWith (folder, StringComparison.Ordinal);
	}

	private bool IsImageExist(string aFileName, string aPath)
	{
		if( File.Exists( aPath+"/"+aFileName+".png")){
			return true;
		}
		return false;
	}


	public static int GetNewImagesCount()
	{
		return PlayerPrefs.GetInt (NEW_IMAGES_PREFEB,0);
	}
	public static void SetNewImagesCount(int aCount)
	{
		PlayerPrefs.SetInt(NEW_IMAGES_PREFEB,aCount);
	}
}
