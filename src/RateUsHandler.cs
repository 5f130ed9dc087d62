using UnityEngine;

/// <summary>
/// The rate-us dialog: rate opens the game's store page, later just closes. Either answer hides the
/// dialog and is reported through the static event.
/// </summary>
public class RateUsHandler : MonoBehaviour {

	private const int BUTTON_RATE = 1;
	private const int BUTTON_LATER = 2;

	public enum ERateUsHandler
	{
		ERateUs = 1,
		ELater
	}

	public delegate void RateUsDelegate(ERateUsHandler aEvent);
	public static event RateUsDelegate _mRateUsEvent;

	public static GameObject mRateUsHandler = null;

	void Awake () {
		mRateUsHandler = this.gameObject;
	}

	// Hidden at start.
	void Start () {
		mRateUsHandler.SetActive (false);
	}

	public static RateUsHandler GetInstance()
	{
		return mRateUsHandler.GetComponent<RateUsHandler> ();
	}

	public void showRateUsDialog()
	{
		mRateUsHandler.SetActive (true);
	}

	public void ButtonClicked(int aButtonId)
	{
		mRateUsHandler.SetActive (false);
		if (aButtonId == BUTTON_RATE) {
			AlertHandlerPlugin.GetInstance().OpenUrl(AlertHandlerPlugin.GetInstance().GetPackageName());
		}
		if (_mRateUsEvent != null) {
			_mRateUsEvent (aButtonId == BUTTON_RATE ? ERateUsHandler.ERateUs : ERateUsHandler.ELater);
		}
	}
}
