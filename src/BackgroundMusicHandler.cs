/*
 * Plays one of the assigned clips on the AudioSource attached to the same object, and keeps this
 * object alive across scene loads. Playback is skipped while the shared sound flag is off.
 */
using UnityEngine;
using UnityEngine.Audio;

public class BackgroundMusicHandler : MonoBehaviour {

	public AudioClip[] _AudioClips;

	private int mLastPlayedMusicIndex=-1;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this.gameObject);
	}

	public bool IsPlaying()
	{
		return this.GetComponent<AudioSource> ().isPlaying;
	} 

	/// <summary>
	/// If the requested track is already playing, it keeps playing. A different track replaces the
	/// current one. For example, with track 0 playing, asking for 0 returns at once, while asking
	/// for 1 stops track 0 and starts track 1. aIndex must be a valid index into _AudioClips.
	/// </summary>
	public void PlayBackgroundMusic(int aIndex, bool aIsLoop)
	{
		if (EntryExitDialogHandler.mIsSoundEnable == false) {
			return;
		}

		if (this.GetComponent<AudioSource>().isPlaying) {
			if(mLastPlayedMusicIndex != -1 && mLastPlayedMusicIndex != aIndex)
			{
				this.GetComponent<AudioSource>().Stop();
			}
			else {
				return;
			}
		}
		mLastPlayedMusicIndex = aIndex;
		this.GetComponent<AudioSource> ().clip = _AudioClips [aIndex];
		this.GetComponent<AudioSource> ().loop = aIsLoop;
		this.GetComponent<AudioSource> ().Play ();
	}

	public void StopBackgroundMusic()
	{
		this.GetComponent<AudioSource>().Stop();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
