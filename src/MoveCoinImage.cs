using UnityEngine;

/// <summary>
/// Moves a UI element along a parabolic arc in anchored coordinates from its start to mTargetPos.
/// </summary>
public class MoveCoinImage : MonoBehaviour {


	public float mSpeed = 1000f;
	public float mArcHeight = 1f;
	
	public Vector2 mTargetPos = Vector2.zero;
	public Vector2 mStartPos = Vector2.zero;
	private Vector2 mNextPos = Vector2.zero;

	int aInd = -1;
	// Use this for initialization
	void Start () {
		mStartPos = this.GetComponent<RectTransform> ().anchoredPosition;
	}
	
	// Update is called once per frame
	void Update () {
		

		float x0 			= mStartPos.x;
		float xF 			= mTargetPos.x;
		// If start and target share the same x, dist is zero: there is no arc and the element goes
		// straight to the target.
		float dist 			= xF - x0;
		
		float nextX 		= Mathf.MoveTowards (this.GetComponent<RectTransform> ().anchoredPosition.x, xF, mSpeed * Time.deltaTime);
		float baseY 		= Mathf.Lerp (mStartPos.y, mTargetPos.y, dist == 0 ? 1 : (nextX - x0) / dist);
		// The parabola is zero at both ends and equals mArcHeight at the midpoint: with x0=0,
		// xF=100, nextX=50 the arc is 1*50*(-50)/(-2500)=1.
		float arc			= dist == 0 ? 0 : mArcHeight * (nextX - x0) * (nextX - xF) / (-0.25f * dist * dist);
		
		mNextPos 			= new Vector2 (nextX, baseY + arc);
		transform.rotation 	= LookAt2D (mNextPos - this.GetComponent<RectTransform> ().anchoredPosition);
		this.GetComponent<RectTransform> ().anchoredPosition 	= mNextPos;
	}
	
	private static Quaternion LookAt2D (Vector2 forward) {
		// Always returns no rotation, so the element stays upright.
		return Quaternion.Euler (0, 0, 0);
	}
}
