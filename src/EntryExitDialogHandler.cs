using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One dialog object serves two questions: on the first main menu of a run it asks whether to play
/// with sound (the entry dialog), and ShowExitDialog asks whether to leave the game. Its buttons
/// answer on the static event of the dialog that is showing.
/// </summary>
public class EntryExitDialogHandler : MonoBehaviour {

	private const int BUTTON_YES = 1;
	private const int BUTTON_NO = 2;
	private const int BUTTON_ADS = 3;

	public enum EEntryExitEvent
	{
		EButtonYes,
		EButtonNo,
		EShowingDlg,
		EAdsClicked
	}

	public delegate void EntryExitDelegate(EEntryExitEvent aEvent);
	public static event EntryExitDelegate _OnEntryButtonClickEvent;
	public static event EntryExitDelegate _OnExitButtonClickEvent;

	public static bool mIsSoundEnable = false;
	public static GameObject mGameObjectStatic = null;

	private static bool mIsEntryDialogShown = false;
	private bool mIsExitDialog = false;

	void Awake () {
		mGameObjectStatic = this.gameObject;
	}

	// Use this for initialization
	void Start () {
		if (mIsEntryDialogShown) {
			mGameObjectStatic.SetActive (false);
			return;
		}
		mIsEntryDialogShown = true;
		mIsExitDialog = false;
		ShowDialog ("Play with sound?", _OnEntryButtonClickEvent);
	}

	public void ShowExitDialog()
	{
		mIsExitDialog = true;
		ShowDialog ("Exit the game?", _OnExitButtonClickEvent);
	}

	private void ShowDialog(string aQuestion, EntryExitDelegate aEvent)
	{
		mGameObjectStatic.SetActive (true);
		mGameObjectStatic.GetComponentInChildren<Text> ().text = aQuestion;
		if (aEvent != null) {
			aEvent (EEntryExitEvent.EShowingDlg);
		}
	}

	public void ButtonClicked(int aButtonId)
	{
		EntryExitDelegate lEvent = mIsExitDialog ? _OnExitButtonClickEvent : _OnEntryButtonClickEvent;
		switch (aButtonId) {
		case BUTTON_YES:
			mGameObjectStatic.SetActive (false);
			if (lEvent != null) {
				lEvent (EEntryExitEvent.EButtonYes);
			}
			break;
		case BUTTON_NO:
			mGameObjectStatic.SetActive (false);
			if (lEvent != null) {
				lEvent (EEntryExitEvent.EButtonNo);
			}
			break;
		case BUTTON_ADS:
			if (_OnEntryButtonClickEvent != null) {
				_OnEntryButtonClickEvent (EEntryExitEvent.EAdsClicked);
			}
			break;
		}
	}
}
