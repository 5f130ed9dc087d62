using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// Sits on each list item's panel and checkbox. It forwards clicks with the item's 0-based index
/// through static events.
/// </summary>
public class LevelListHandlerClickEvent : MonoBehaviour {

	public delegate void ListItemClickedDelegate(int aIndex);

	public static event ListItemClickedDelegate _ListItemClicked;
	public static event ListItemClickedDelegate _ListItemCheckBoxClicked;

	public int      mIndex = 0;
    public bool   mIsChecked = false;

	/// <summary>
	/// Shared across all items: one click blocks taps on every item for 0.3 s, so a single tap
	/// cannot fire twice or hit two items.
	/// </summary>
	public static bool mBlockEvent = false;

	void Start () {
		
	}
	
	void Update () {
		
	}
	
	public void ButtonClicked() 
	{
	}
	
	public void MainCongrolerTouchEvent() 
	{
	}
	
	public void ButtonClickedTabList () {
		
	}
	
	public void CheckBoxItemClicked(int aId)
	{
		if (mBlockEvent)
			return;

		StartCoroutine (WaitForBlock ());

		/* Check if anyone Registered for the event */	
		if(_ListItemCheckBoxClicked != null)
		{
			// Sends mIndex, set when the item was built. The aId argument is ignored.
			_ListItemCheckBoxClicked(mIndex);
		}	
	}

	IEnumerator WaitForBlock()
	{
		mBlockEvent = true;
		yield return new WaitForSeconds(0.3f);
		mBlockEvent = false;
		
	}

	// The wait above ends with its item, when the list is rebuilt or the scene changes, so the
	// block is released here.
	void OnDisable () {
		mBlockEvent = false;
	}
	
	public void ListItemClicked(int aId)
	{


		if (mBlockEvent)
						return;

		StartCoroutine (WaitForBlock ());


				/* Check if anyone Registered for the event */
		if (_ListItemClicked != null) {
			_ListItemClicked (mIndex);
		}

	}
	
}
