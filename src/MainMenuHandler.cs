/*
 * Runs the main menu scene. On start it hides the selection, settings and about panels, sets the
 * notification label and the sound icon, starts looping track 0 when sound is on, and subscribes
 * to entry-dialog events after a short delay. Button ids route to scene loads, URLs, the sound
 * toggle and panel changes. Escape closes the topmost open panel in a fixed priority order, or
 * opens the exit dialog when nothing is open. Sound state lives in the static flag on
 * EntryExitDialogHandler, which BackgroundMusicHandler also reads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;



public class MainMenuHandler : MonoBehaviour {

	/// <summary>
	/// These ids must match the integers that the UI buttons pass to ButtonClicked.
	/// </summary>
	private const int BUTTON_PLAY = 1;
	private const int BUTTON_SHARE = 2;
	private const int BUTTON_FACEBOOK = 3;
	private const int BUTTON_ABOUT = 4;
	private const int BUTTON_RATEUS = 5;
	private const int BUTTON_SOUND = 6;
	private const int BUTTON_CANCEL = 7;
	private const int BUTTON_PUZZLE=8;
	private const int BUTTON_MESSAGE = 9;
	private const int BUTTON_EXIT_SELECTION=10;
	private const int FEEDBACK_BUTTON = 11;
	private const int BUTTON_SETTING=12;

	private GameObject mAboutCanvas;


	public GameObject mSelectionScene;
	public GameObject mSettingCanvas;
	public static bool mIsPlayed;

	// Use this for initialization
	void Start () {

		// The lookups by name must run before the panels are deactivated below, because
		// GameObject.Find returns only active objects.
		if (mSelectionScene == null) {
			mSelectionScene = GameObject.Find("SelectionScene");
		}
		if (mSettingCanvas == null) {
			mSettingCanvas = GameObject.Find("SettingCanvas");
		}

		if (AlertHandlerPlugin.GetInstance().GetNotificationStatus())
		{
			GameObject.Find("NotificationStatusText").GetComponent<Text>().text="Notification on";
		}else {
			GameObject.Find("NotificationStatusText").GetComponent<Text>().text="Notification off";
		}

		mSettingCanvas.SetActive (false);
		mSelectionScene.SetActive (false);
		if (mAboutCanvas == null) {
			mAboutCanvas = GameObject.Find("AboutCanvas");
		}
		mAboutCanvas.SetActive (false);

		if (EntryExitDialogHandler.mIsSoundEnable) {
			GameObject.Find ("AudioSourceBackgroundMusic").GetComponent<BackgroundMusicHandler> ().PlayBackgroundMusic (0,true);
		} 

		// The handler subscribes 0.1 s later, so entry-dialog events raised before then do not
		// reach it.
		StartCoroutine (RegisterEvents ());

		if (EntryExitDialogHandler.mIsSoundEnable) {
			AlertHandlerPlugin.GetInstance().ChangeIcon("SoundButton","Buttons/volume_on");
		}else {
			AlertHandlerPlugin.GetInstance().ChangeIcon("SoundButton","Buttons/volume_off");
		}

		RequestElnonorAdsFull.GetInstance().ShowHideGiftButton();
		// mIsShowAds is static and false only on the first Start in the process. The banner is
		// therefore skipped on the first menu load and shown on later loads.
		if (mIsShowAds) {
			RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);
		}

		mIsShowAds = true;
	}

	public void HandleNotification()
	{
		// This inverts the stored status: if notifications are currently on, the label reads off
		// and false is saved, and the reverse.
		if (AlertHandlerPlugin.GetInstance().GetNotificationStatus()) {
			GameObject.Find("NotificationStatusText").GetComponent<Text>().text="Notification off";
			SetNotificationStatus (false);
		} else {
			GameObject.Find("NotificationStatusText").GetComponent<Text>().text="Notification On";
			SetNotificationStatus (true);
		}
	}

	public IEnumerator RegisterEvents()
	{
		yield return new WaitForSeconds (0.1f);
		EntryExitDialogHandler._OnEntryButtonClickEvent += HandleEntryDialogEvents;
	}

	public void HandleEntryDialogEvents(EntryExitDialogHandler.EEntryExitEvent aEvents)
	{
		switch (aEvents) {

		// Yes enables sound and starts track 0, and No disables sound. Both restore the banner and
		// then show the rate-us dialog.
		case EntryExitDialogHandler.EEntryExitEvent.EButtonYes:
			RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);
			EntryExitDialogHandler.mIsSoundEnable = true;
			GameObject.Find ("AudioSourceBackgroundMusic").GetComponent<BackgroundMusicHandler> ().PlayBackgroundMusic (0,true);
			if (EntryExitDialogHandler.mIsSoundEnable) {
				AlertHandlerPlugin.GetInstance().ChangeIcon("SoundButton","Buttons/volume_on");
			}else {
				AlertHandlerPlugin.GetInstance().ChangeIcon("SoundButton","Buttons/volume_off");
			}
			
			RateUsHandler._mRateUsEvent += HandleRateUsDelegates;
			RateUsHandler.GetInstance().showRateUsDialog();
			break;
		case EntryExitDialogHandler.EEntryExitEvent.EButtonNo:
			RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);
			EntryExitDialogHandler.mIsSoundEnable = false;
			RateUsHandler._mRateUsEvent += HandleRateUsDelegates;
			RateUsHandler.GetInstance().showRateUsDialog();
			break;
		// The banner is hidden while the dialog is visible, and restored by whichever button
		// closes it.
		case EntryExitDialogHandler.EEntryExitEvent.EShowingDlg:
			RequestElnonorAdsFull.GetInstance().HideBannerAd();
			break;
			
		case EntryExitDialogHandler.EEntryExitEvent.EAdsClicked:
			// This relies on an active object tagged textureloadertag that carries a
			// TextureLoader.
			GameObject loader =GameObject.FindGameObjectWithTag("textureloadertag");
			loader.GetComponent<TextureLoader>().OpenUrlOnClick();
			break;
		}
	}


	/// <summary>
	/// Subscribed from Update just before the exit dialog is shown. No restarts track 0, which
	/// Update stopped before opening the dialog.
	/// </summary>
	public void HandleExitDialogsEvents(EntryExitDialogHandler.EEntryExitEvent aEvents)
	{
		
		
		switch (aEvents) {
		
		case EntryExitDialogHandler.EEntryExitEvent.EButtonYes:
			AlertHandlerPlugin.GetInstance().ExitAppp();
			break;
		case EntryExitDialogHandler.EEntryExitEvent.EButtonNo:
			GameObject.Find ("AudioSourceBackgroundMusic").GetComponent<BackgroundMusicHandler> ().PlayBackgroundMusic (0,true);
			RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);
			break;
		case EntryExitDialogHandler.EEntryExitEvent.EShowingDlg:
			RequestElnonorAdsFull.GetInstance().HideBannerAd();
			break;
		}
	}


	public void HandleRateUsDelegates(RateUsHandler.ERateUsHandler aEventId)
	{
		RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);
	}
	
	public void ButtonClicked(int aButtonId)
	{

		switch (aButtonId) {
		case BUTTON_SETTING:
			AlertHandlerPlugin.ShowSettingsMenu();
			break;
		case BUTTON_PUZZLE:
			// The static mIsPlayed flag is set before the scene changes, since this object does
			// not survive the load.
			MainMenuHandler.mIsPlayed = true;
			Application.LoadLevel("Loading_Scene");
			break;
		case BUTTON_MESSAGE:
			MainMenuHandler.mIsPlayed = true;
			GamePlayHandler.mIsWhatsappEnter = false;
			Screen.orientation = ScreenOrientation.Portrait;
			Application.LoadLevel("Whatsapp_Quots_Scene");
			break;
		case BUTTON_EXIT_SELECTION:
			mSelectionScene.SetActive(false);
			
			break;
		case BUTTON_PLAY:
			Application.LoadLevel ("Game_Play_Scene");
			break;
		case BUTTON_FACEBOOK:
			AlertHandlerPlugin.GetInstance().OpenUrl("https://www.facebook.com/examplepage/");
			break;
		case BUTTON_SHARE:
			AlertHandlerPlugin.GetInstance().shareApp();
			break;
		case BUTTON_SOUND:
			// The toggle works as follows. If sound is on, the music stops and the flag flips off,
			// so the PlayBackgroundMusic call below returns at once. If sound is off, the flag
			// flips on and track 0 starts.
			if(EntryExitDialogHandler.mIsSoundEnable)
			{
				GameObject.Find ("AudioSourceBackgroundMusic").GetComponent<BackgroundMusicHandler> ().StopBackgroundMusic ();
			}
			EntryExitDialogHandler.mIsSoundEnable = !EntryExitDialogHandler.mIsSoundEnable;
			if (EntryExitDialogHandler.mIsSoundEnable) {
				AlertHandlerPlugin.GetInstance().ChangeIcon("SoundButton","Buttons/volume_on");
			}else {
				AlertHandlerPlugin.GetInstance().ChangeIcon("SoundButton","Buttons/volume_off");
			}
			GameObject.Find ("AudioSourceBackgroundMusic").GetComponent<BackgroundMusicHandler> ().PlayBackgroundMusic (0,true);
			break;
		case BUTTON_RATEUS:
			AlertHandlerPlugin.GetInstance().OpenUrl(AlertHandlerPlugin.GetInstance().GetPackageName());
			break;
		case BUTTON_ABOUT:

			RequestElnonorAdsFull.GetInstance().HideBannerAd();
			mAboutCanvas.SetActive (true);
			break;
		case BUTTON_CANCEL:
		
			// The about panel is closed first, and the banner returns only if settings is not
			// still open beneath it. Otherwise the settings panel closes.
			if(mAboutCanvas.activeSelf)
			{
				mAboutCanvas.SetActive(false);
				if (!mSettingCanvas.activeSelf)
				{
					RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);
				}
			} else if (mSettingCanvas.activeSelf)
			{
				RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);
				mSettingCanvas.SetActive(false);
			}
			break;
		case FEEDBACK_BUTTON:
			AlertHandlerPlugin.GetInstance().sendEmail();
			break;
		}
	}

	/// <summary>
	/// Static, so the value persists across reloads of this scene.
	/// </summary>
	public static bool mIsShowAds = false;
	public bool mStopBack= false;

	/// <summary>
	/// After each handled press, Escape is ignored for 0.3 s, so quick repeated presses cannot
	/// close several panels in a row.
	/// </summary>
	IEnumerator HandleEscapeKey()
	{
		mStopBack = true;
		yield return new WaitForSeconds (0.3f);
		mStopBack = false;
	}
	// Update is called once per frame
	void Update () {

		if (mStopBack) {
			return;
		}
		
		// Only one action runs per press, checked in this order: exit dialog, selection, rate-us,
		// about, settings, then opening the exit dialog.
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{

			// A press while the exit dialog is visible exits the app directly.
			if(EntryExitDialogHandler.mGameObjectStatic.activeSelf)
			{
				AlertHandlerPlugin.GetInstance().ExitAppp();
			}
			else if(mSelectionScene.activeSelf)
			{
				mSelectionScene.SetActive(false);
			}
			else if(RateUsHandler.mRateUsHandler.activeSelf)
			{
				RateUsHandler.mRateUsHandler.SetActive(false);
			}else if(mAboutCanvas.activeSelf)
			{
				if(!mSettingCanvas.activeSelf)
				{
					RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);
				}
				mAboutCanvas.SetActive(false);
			}else if (mSettingCanvas.activeSelf)
			{
				RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);
				mSettingCanvas.SetActive(false);
			}
			else
			{
				// The music is stopped before the exit dialog appears. Choosing No in that dialog
				// restarts it.
				GameObject.Find("AudioSourceBackgroundMusic").GetComponent<BackgroundMusicHandler>().StopBackgroundMusic();
				EntryExitDialogHandler._OnExitButtonClickEvent += HandleExitDialogsEvents;
				EntryExitDialogHandler.mGameObjectStatic.GetComponent<EntryExitDialogHandler>().ShowExitDialog();
			}
			
			StartCoroutine(HandleEscapeKey());
			
		}
	}

	void SetNotificationStatus(bool aStatus) {
		AlertHandlerPlugin.GetInstance ().SetNotificationStatus (aStatus);
	}
	
	int GetNotificationStatus() {
		// Returns 0 when the key has never been written.
		return PlayerPrefs.GetInt ("NOTIFICATION_STATUS",0);
	}
}
