/*
 * Shows a two-button dialog whose object is cached in a static field, so static code can show it
 * without a reference. The dialog is hidden at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationDlg : MonoBehaviour {

	public static GameObject mGameobject;
	
	// Use this for initialization
	void Start () {
		
		// Only the first instance to start is cached. Every later instance hides that cached
		// object rather than itself.
		if (mGameobject == null) {
			mGameobject = this.gameObject;
		}
		mGameobject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public enum EKeyEvents
	{
		EYes,
		ECancel
	}
	
	public delegate void DeleteConfirmationDelgate(int aId);
	public static DeleteConfirmationDelgate _DeleteConfirmationEvent = null;
	
	public static void ShowConfirmationDialog(string aPositiveButtonText, string aNegativeButtonText, string aTextToShow )
	{

		// The dialog is activated before the lookups because GameObject.Find returns only active
		// objects.
		mGameobject.SetActive (true);
		GameObject.Find ("PositiveButton").GetComponentInChildren<Text> ().text = aPositiveButtonText;
		GameObject.Find ("NegativeButton").GetComponentInChildren<Text> ().text = aNegativeButtonText;
		GameObject.Find ("confirmationDlgText").GetComponentInChildren<Text> ().text = aTextToShow;
		
		
	}
	
	/// <summary>
	/// The ids are inverted on the way out: button 0 raises the event with 1, and button 1 raises
	/// it with 0.
	/// </summary>
	public void ButtonClicked(int aId)
	{
		switch (aId) {
		case 0:
			if(_DeleteConfirmationEvent !=null)
			{
				_DeleteConfirmationEvent(1);
			}
			
			break;
		case 1:
			if(_DeleteConfirmationEvent !=null)
			{
				_DeleteConfirmationEvent(0);
			}
			break;
		}
	}
}
