using UnityEngine;
using System.Collections;

/// <summary>
/// Fetches a text from a server in a coroutine of the behaviour handed in, and raises
/// _mTextLoaderEvent with it. A failed request raises nothing.
/// </summary>
public class LoadTextFromServer {

	public delegate void TextLoaderDelegate(string aText);
	public event TextLoaderDelegate _mTextLoaderEvent;

	public void StartTextLoading(string aUrl, MonoBehaviour aBehaviour)
	{
		aBehaviour.StartCoroutine (LoadText (aUrl, true));
	}

	// Only sends the request, as a notice to the server.
	public void StartTextLoadingWithoutEvent(string aUrl, MonoBehaviour aBehaviour)
	{
		aBehaviour.StartCoroutine (LoadText (aUrl, false));
	}

	private IEnumerator LoadText(string aUrl, bool aIsRaiseEvent)
	{
		WWW www = new WWW (aUrl);
		yield return www;

		if (www.error == null && aIsRaiseEvent && _mTextLoaderEvent != null) {
			_mTextLoaderEvent (www.text);
		}
	}
}
