/*
 * Captures a rectangle of the screen, saves it as a PNG in the persistent data folder and hands it
 * to AlertHandlerPlugin for sharing. Screenshot and ScreenshotLoveCalc take corners given for a
 * 1080×1920 layout, scale them to the current screen and start GetScreenshot. GetScreenshot waits
 * for the end of the frame, reads the pixels and passes the texture to Save_Screenshot.
 * Save_Screenshot writes the file and starts DelayedShare_Image, which closes the progress dialog
 * and shares the file.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class ScreenshotHandler : MonoBehaviour
{
	private float width
	{
		get {
            return 200;
        }
	}

	private float height
	{
		get {
            return 200;
        }
	}


    private const int PHONE_SCREEN_WIDTH = 1080;
    private const int PHONE_SCREEN_HEIGHT = 1920;

    /// <summary>
    /// Corners in screen pixels with Y counted from the top, so the start Y is the lower edge and
    /// is larger than the end Y.
    /// </summary>
    private float mXCordinate = 196;
    private float mYCordinate = 765;
    private float mXEndCoordinate = 286;
    private float mYEndCoordinate = 669;

    public string ScreenshotName = "screenshot.png";

    public void Screenshot()
    {
        // The swipe hint is hidden so that it does not appear in the capture.
        if (SwipeBarHandler.mSwipeGameObject != null && SwipeBarHandler.mSwipeGameObject.activeSelf) 
		{
			SwipeBarHandler.mSwipeGameObject.SetActive(false);
		}

        AlertHandlerPlugin.GetInstance().showProgressBarDialog("Processing...");
        mXCordinate = ScaleX(92);
        mYCordinate = ScaleY(1398);
        mXEndCoordinate = ScaleX(989);
        mYEndCoordinate = ScaleY(275);
        StartCoroutine(GetScreenshot());
    }

    public void ScreenshotLoveCalc()
    {
        AlertHandlerPlugin.GetInstance().showProgressBarDialog("Processing...");
        mXCordinate = ScaleX(91);
        mYCordinate = ScaleY(1398);
        mXEndCoordinate = ScaleX(990);
        mYEndCoordinate = ScaleY(275);
        StartCoroutine(GetScreenshot());
    }


    /// <summary>
    /// Maps an x from the 1080-wide layout to the screen. On a 720-wide screen, 92 becomes 720 ×
    /// (9200 / 1080) / 100 ≈ 61.3.
    /// </summary>
    public static float ScaleX(float x)
    {
		return Screen.width * (x * 100 / PHONE_SCREEN_WIDTH) / 100;
    }

    public static float ScaleY(float y)
    {
        return Screen.height * (y * 100 / PHONE_SCREEN_HEIGHT) / 100;
    }

    public IEnumerator GetScreenshot()
    {
        yield return new WaitForEndOfFrame();
		Texture2D screenshot = GetCroppedImage(mXCordinate, mYCordinate, mXEndCoordinate, mYEndCoordinate);
        Save_Screenshot(screenshot);
    }

    /// <summary>
    /// ReadPixels counts from the bottom, hence Screen.height - aStartY. For Screenshot's corners
    /// on a 1080×1920 screen, the rectangle is 897 wide and 1123 high and starts 522 up.
    /// </summary>
    public static Texture2D GetCroppedImage(float aStartX, float aStartY, float aEndX, float aEndY)
    {
        Texture2D screenshot = new Texture2D((int)(aEndX - aStartX), (int)(aStartY - aEndY), TextureFormat.ARGB32, false);
        screenshot.ReadPixels(new Rect(aStartX, Screen.height - aStartY, aEndX - aStartX, aStartY - aEndY), 0, 0, false);
        screenshot.Apply();
        return screenshot;
    }

    //Once screenshot is taken save it to the persistent data directory.        
    private void Save_Screenshot(Texture2D screenshot)
    {
        // The name joins the time and ScreenshotName. DeleteExistScreenshot then removes the first
        // existing PNG whose path contains ScreenshotName, before the new file is written.
        string filename = Application.persistentDataPath + "/" + System.DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss") + "_" + ScreenshotName;
        DeleteExistScreenshot(ScreenshotName);
        File.WriteAllBytes(filename, screenshot.EncodeToPNG());
        Destroy(screenshot);
        StartCoroutine(DelayedShare_Image(filename));
    }

    private void DeleteExistScreenshot(string aFileName)
    {
        string[] lFileNames = Directory.GetFiles(Application.persistentDataPath + "/", "*.png");
        foreach (string filepath in lFileNames)
        {
            if (filepath.Contains(aFileName))
            {
                File.Delete(filepath);
                break;
            }
        }
    }

    /// <summary>
    /// Deletes every PNG directly inside the persistent data folder, not only files this class
    /// wrote.
    /// </summary>
    public void Clear_SavedScreenShots()
    {
        string path = Application.persistentDataPath;
        DirectoryInfo dir = new DirectoryInfo(path);
        FileInfo[] info = dir.GetFiles("*.png");
        foreach (System.IO.FileInfo f in info)
        {
            File.Delete(f.FullName);
        }
    }

    /// <summary>
    /// Polls every 0.05 seconds until the file exists, then closes the progress dialog and shares
    /// the file.
    /// </summary>
    IEnumerator DelayedShare_Image(string screenShotPath)
    {
        
        //Wait for screenshot to save.                  
        while (!File.Exists(screenShotPath))
        {
            yield return new WaitForSeconds(0.05f);
        }
        AlertHandlerPlugin.GetInstance().cancelProgressBar();
        AlertHandlerPlugin.GetInstance().ShareFile(screenShotPath, "Test Subject", "Main test", false);
    }

    private void NativeShare_Image(string screenShotPath)
	{
			string body = string.Empty;
			string subject = string.Empty;
			string logoUrl = string.Empty;
			string chooserTitle = "Select sharing app";
		subject = "Test subject.";
		body = "Test text";
    }
}
