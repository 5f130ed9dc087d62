/*
 * Moves the object back and forth along x between its start and start plus or minus mDestance,
 * mSpeed units per frame without Time.deltaTime scaling. Its y and z stay at their starting
 * values.
 */
using UnityEngine;

public class MovementHandler : MonoBehaviour {

	public int mDestance;
	public float mSpeed;


	private float mMoveX;
	private float mBeginX;
	private float mMoveY;
	private float mBeginY;


	public bool mIsLeftOrRight = true;
	private bool mTurnLeftOrRight;
	
	private Vector3 mObjPos = Vector3.zero;
	// Use this for initialization
	void Start () {
		mObjPos = this.gameObject.transform.position;
		mBeginX = mMoveX = mObjPos.x;
		mBeginY = mMoveY = mObjPos.y;
	}
	
	// Update is called once per frame
	void Update () {

		if (mIsLeftOrRight)
		{
			// The turn happens only once a bound is reached or passed, so x can overshoot. For
			// example, with begin 0, distance 10 and speed 3, x runs 3, 6, 9, 12, then back down
			// to 0, then up again.
			if(mMoveX<=mBeginX){
				mTurnLeftOrRight = false;
			}else if(mMoveX >= mBeginX+mDestance){
				mTurnLeftOrRight = true;
			}

			if(mTurnLeftOrRight){
				mMoveX-=mSpeed;
			}else{
				mMoveX+=mSpeed;
			}
		}else {
			if(mMoveX>=mBeginX){
				mTurnLeftOrRight = false;
			}else if(mMoveX <= mBeginX-mDestance){
				mTurnLeftOrRight = true;
			}

			if(mTurnLeftOrRight){
				mMoveX+=mSpeed;
			}else{
				mMoveX-=mSpeed;
			}
		}

		if (mIsLeftOrRight) {
			mObjPos.x = mMoveX;
		} else {
			mObjPos.x = mMoveX;
		}

		this.gameObject.transform.position = mObjPos;
	}
}
