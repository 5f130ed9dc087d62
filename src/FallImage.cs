using UnityEngine;

/// <summary>
/// Moves the object in world space along a parabolic arc toward mTargetPos, keeping its z.
/// </summary>
public class FallImage : MonoBehaviour {
	
	
	public float mSpeed = 100f;
	public float mArcHeight = 100f;
	
	public Vector3 mTargetPos = Vector3.zero;
	private Vector3 mStartPos = Vector3.zero;
	private Vector3 mNextPos = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		mStartPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		
		float x0 			= mStartPos.x;
		float xF 			= mTargetPos.x;
		float dist 			= xF - x0;
		
		// Speed is in world units per second along x only; the arc adds vertical travel.
		float nextX 		= Mathf.MoveTowards (transform.position.x, xF, mSpeed * Time.deltaTime);
		// With equal x at start and target there is no arc: the object goes straight to the target.
		float baseY 		= Mathf.Lerp (mStartPos.y, mTargetPos.y, dist == 0 ? 1 : (nextX - x0) / dist);
		// Peaks at mArcHeight halfway, e.g. x0=0, xF=10, nextX=5 gives 100*5*(-5)/(-25)=100.
		float arc			= dist == 0 ? 0 : mArcHeight * (nextX - x0) * (nextX - xF) / (-0.25f * dist * dist);
		
		mNextPos 			= new Vector3 (nextX, baseY + arc, transform.position.z);
		GetComponent<Transform> ().position = mNextPos;
	}
	
	private static Quaternion LookAt2D (Vector2 forward) {
		return Quaternion.Euler (0, 0, Mathf.Atan2 (forward.y, forward.x) * Mathf.Rad2Deg);
	}
}
