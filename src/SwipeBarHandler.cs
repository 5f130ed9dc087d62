using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggles the swipe hint image between its left and right icons.
/// </summary>
public class SwipeBarHandler : MonoBehaviour {
	public static GameObject mSwipeGameObject = null;
	public static bool mLeftOrRight = true;

	// Use this for initialization
	void Start () {
		// Cached statically and found by name. Find only sees active objects, so the image must be
		// active at the first Start.
		if (mSwipeGameObject == null)
        {
            mSwipeGameObject = GameObject.Find("leftMoveImage");
        }
        mSwipeGameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void LeftEndReached() {
		// Each end sets the flag first, so the left end always shows right_swipe and the right end
		// left_swipe; then the flag flips.
		mLeftOrRight = true;
		if (mLeftOrRight) {
			ChangeIcon("leftMoveImage", "game_play/whatsapp/right_swipe");
		} else {
			ChangeIcon("leftMoveImage", "game_play/whatsapp/left_swipe");
		}
		mLeftOrRight = mLeftOrRight ? false : true;
	}

	public void RightEndReached() {
		mLeftOrRight = false;
		if (mLeftOrRight) {
			ChangeIcon("leftMoveImage", "game_play/whatsapp/right_swipe");
		} else {
			ChangeIcon("leftMoveImage", "game_play/whatsapp/left_swipe");
		}
		mLeftOrRight = mLeftOrRight ? false : true;
	}

	public void ChangeIcon(string aGameObjectName, string aFileWithPath)
	{

		// The icon changes only while the object is found and active.
		if (GameObject.Find(aGameObjectName) != null && GameObject.Find(aGameObjectName).activeSelf) {
			Texture2D texture = Resources.Load(aFileWithPath) as Texture2D;
			GameObject.Find(aGameObjectName).GetComponentInChildren<Image>().sprite = Sprite.Create(texture, new Rect(0,0,texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
	}
}
