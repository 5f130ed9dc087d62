using UnityEngine;

/// <summary>
/// Raises a static event, intended to be called from an animation event at the end of a clip.
/// </summary>
public class AnimationComplete : MonoBehaviour {

	public static event AnimationDeleagte _mAnimationComplete;
	
	public delegate void AnimationDeleagte();

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AnimationCompleteEvent()
	{
		// Checked for null because invoking an event with no subscribers throws. Listeners are
		// raised once and then all removed, since each showing of the clip subscribes anew.
		if (_mAnimationComplete != null) {
						_mAnimationComplete ();
						_mAnimationComplete = null;
				}
	}
}
