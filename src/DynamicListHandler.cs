/*
 * Responds to 2D trigger contacts with objects whose name contains "list", parsing the number left
 * once that word is removed. 3D collisions are only logged.
 */
using UnityEngine;

public class DynamicListHandler : MonoBehaviour {

	public static int MAXIMUM_LIST_ITEMS_TO_ADD = 30;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnCollisionEnter(Collision collision) 
	{
		Debug.Log ("Collider ");
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		GameObject thisGameObject = other.gameObject;

		if (thisGameObject.name.Contains ("list")) {
			// For example, "list 12" gives 12. int.Parse throws if the remaining text is not a
			// whole integer.
			int mCuttedValue =	int.Parse( thisGameObject.name.Replace("list",string.Empty).TrimStart().TrimEnd());

			for(int j=0; j < MAXIMUM_LIST_ITEMS_TO_ADD; j++)
			{
				int mVal = mCuttedValue - 7;
				int mVal1 = mCuttedValue + 7;

			}
		}
	}
}
