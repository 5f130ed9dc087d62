using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the game's short sounds from _AudioClips on the AudioSource on this object, and tells
/// _AudioSourceCompleteEvent once the clip is over.
/// </summary>
public class OneShotAudioPlayer : MonoBehaviour {

	public enum EAudioClips
	{
		EButtonClick = 0,
		EGameOver = 1,
		EClassicModeStart = 2,
		EClassicModeStart_2 = 3,
		EClassicModeStart_3 = 4,
		EClassicModeStart_4 = 5,
		EClassicModeStart_5 = 6,
		EImageSwipe = 8
	}

	public AudioClip[] _AudioClips;

	public delegate void AudioSourceCompleteDelegate();
	public static event AudioSourceCompleteDelegate _AudioSourceCompleteEvent;

	public void PlayOneShot(int aIndex)
	{
		// With sound off nothing plays, so the clip is over at once.
		if (EntryExitDialogHandler.mIsSoundEnable == false) {
			RaiseComplete ();
			return;
		}
		this.GetComponent<AudioSource> ().PlayOneShot (_AudioClips [aIndex]);
		StartCoroutine (WaitForClip (_AudioClips [aIndex].length));
	}

	private IEnumerator WaitForClip(float aLength)
	{
		yield return new WaitForSeconds (aLength);
		RaiseComplete ();
	}

	// Listeners are raised once and then all removed.
	private void RaiseComplete()
	{
		if (_AudioSourceCompleteEvent != null) {
			_AudioSourceCompleteEvent ();
			_AudioSourceCompleteEvent = null;
		}
	}
}
