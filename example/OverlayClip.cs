// Stand-in for the clip of the completed/game-over overlay: Unity's animation is not here, only the
// clip's event at its end, which calls AnimationCompleteEvent on the AnimationComplete script of the
// object about one second after the object becomes active.
using UnityEngine;

public class OverlayClip : MonoBehaviour
{
    public const float CLIP_LENGTH = 1;

    private float mLastFrameTime = -1;
    private float mStartTime;
    private bool mIsEventRaised;

    private void Update()
    {
        // A frame missed means the object was inactive: the clip starts again.
        if (Time.time - mLastFrameTime > Time.deltaTime * 1.5f)
        {
            mStartTime = Time.time;
            mIsEventRaised = false;
        }
        mLastFrameTime = Time.time;
        if (!mIsEventRaised && Time.time - mStartTime >= CLIP_LENGTH)
        {
            mIsEventRaised = true;
            GetComponent<AnimationComplete>().AnimationCompleteEvent();
        }
    }
}
