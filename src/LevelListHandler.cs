/*
 * Shows the truth or dare prompts stored for one of three modes as a scrolling list, and lets the
 * user add, edit, delete and switch them. Start subscribes to the static click events of
 * LevelListHandlerClickEvent, then LoadOrRefreshList seeds the database with built-in prompts when
 * the current mode and kind have none, reads every row, and starts a coroutine that instantiates
 * one prefab per row. Each row is renamed so later Find calls can reach it by index. Saving,
 * confirmed deletion, switching kind and choosing a mode all write state and then reload the
 * scene, so the list is rebuilt rather than patched. Static fields carry the mode, the kind and
 * the dialog references across those reloads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;


public class LevelListHandler : MonoBehaviour
{
    /// <summary>
    /// EAddRecord is 1, so the rest run 2 through 10; ButtonClicked compares its int argument
    /// against these values, so the ids set on the UI buttons must match them.
    /// </summary>
    private enum EButtonIds
    {
        EAddRecord = 1,
        EDeleteRecord,
		EChangeMode,
		ESave,
		ECancel,
		EAdult,
		ETEENS,
		EKIDS,
		ECancelModeDialog,
		EShowModeDlg
    };

	private enum EBackButtonId
    {
        EBack = 1,
		EPlay
		
    };

	/// <summary>
	/// 0 is kids, 1 teens and 2 adult, as ChangeTitleIcon and the mode buttons use them; being
	/// static, it survives each scene reload.
	/// </summary>
	public static int mCurrentModeType = 1;
	/// <summary>
	/// 1 selects truths and 0 selects dares; GetTruth hands over to GetDares when this is 0.
	/// </summary>
	public static int mIsTruthOrDare = 1      ;
	

    /// <summary>
    /// Next number used to name rows "list1", "list2" and so on; LoadList resets it to 1.
    /// </summary>
    private int mListIndex = 1;    
	private float MARGIN_IN_LIST_ITEM = 10.0f;
	private float FIRST_POSITION_OF_LIST_ITEM = -72.0f;
	private float HEIGHT_OF_LIST_ITEM = 130.0f;
	/// <summary>
	/// Running content height; AddItem grows it by HEIGHT_OF_LIST_ITEM plus MARGIN_IN_LIST_ITEM,
	/// 140 per row.
	/// </summary>
	private float mHeightOfListItem = 130.0f;

	private static float mListYIndex = 0.0f;
	/// <summary>
	/// DbItem rows in display order; entry i belongs to the row "list(i+1)" and the checkbox
	/// "mark_unmark(i+1)".
	/// </summary>
	public static ArrayList mArrayOfObjects;
	ElnonorDbHandler mDbHandler = new ElnonorDbHandler();

	public static GameObject mInputTextDlg;
	public static GameObject	mModeDialog;
	/// <summary>
	/// True while LoadList is still building rows; ButtonClicked ignores presses until it turns
	/// false.
	/// </summary>
	public static bool mIsLoading = false;

	public int mSelectedCheckBox = 0;
	/// <summary>
	/// True when the input dialog edits the row in mSelectedSerialNo, false when it adds a new row.
	/// </summary>
	public static bool mEditOrNew = true;
	public static int mSelectedSerialNo = 0;
	public static bool mShowAds = false;
	/// <summary>
	/// Set while BackHandler waits, so a held Escape key starts only one scene change.
	/// </summary>
	private bool mBackHandler = false;
	/// <summary>
	/// Content size before any rows are added.
	/// </summary>
	Vector2 mOldContentListSize = new Vector2 (0,0);


	void Start()
	{
		// The static list may still hold rows from the previous load of the scene.
		if (mArrayOfObjects != null)
		{
			mArrayOfObjects.Clear();
		}

		// Because the flag is static and flips on every Start, the interstitial is shown on every
		// second start of this scene.
		if (mShowAds) {
			mShowAds = false;
			RequestElnonorAdsFull.GetInstance ().ShowInterstitial ();
		} else {
			mShowAds = true;
		}

		Screen.orientation = ScreenOrientation.Portrait;

		// Unity treats a destroyed object as equal to null, so after a reload this branch runs
		// again for the new scene's dialogs; GameObject.Find returns only active objects, so each
		// dialog is found before it is hidden.
		if (mInputTextDlg == null) {
			mInputTextDlg = GameObject.Find("InputDialog");
			mInputTextDlg.SetActive(false);

			mModeDialog = GameObject.Find("ModeDialog");
			mModeDialog.SetActive(false);
		}

		// Read before LoadOrRefreshList enlarges the content.
		mOldContentListSize = GameObject.Find("ContentList").GetComponent<RectTransform>().sizeDelta;
			
		// The events are static, so these handlers must be removed before the scene is left;
		// Update and ReloadSceneAgain do this. Otherwise the events would keep a reference to this
		// destroyed component.
		LevelListHandlerClickEvent._ListItemClicked += ListItemClicked;
		LevelListHandlerClickEvent._ListItemCheckBoxClicked += CheckBoxClicked ;
		
		LoadOrRefreshList ();
		ChangeTitleIcon ();

		string ImageName = "images/truth1";
		if (mIsTruthOrDare == 1) {
			ImageName = "images/dare1";
		}
		ChangeIcon(GameObject.Find("truth_and_dare_icon"), ImageName);

		if(mIsTruthOrDare == 1)
		{
			GameObject.Find("title_text").GetComponentInChildren<Text>().text    = "TRUTH";
		}
		else
		{
			GameObject.Find("title_text").GetComponentInChildren<Text>().text    = "DARES";			
		}
		
		RequestElnonorAdsFull.GetInstance().ShowBannerAds (false);
	}

	public void CheckBoxClicked(int aCheckBox)
	{
		// The event passes a zero-based row index, but the checkbox names start at 1; index 0
		// toggles "mark_unmark1".
		aCheckBox++;
		// The checked state lives on the checkbox's own click component, which DeleteSelectedItem
		// and ButtonClicked read later.
		bool IsChecked = GameObject.Find("mark_unmark" + aCheckBox).GetComponentInChildren<LevelListHandlerClickEvent>().mIsChecked;
		IsChecked = !IsChecked;
		GameObject.Find("mark_unmark" + aCheckBox).GetComponentInChildren<LevelListHandlerClickEvent>().mIsChecked = IsChecked;

		string ImageName = "images/unmark";
		if (IsChecked) {
			ImageName = "images/mark";
		}
		
		ChangeIcon(GameObject.Find("mark_unmark"+ aCheckBox) , ImageName);
	}
	
	/// <summary>
	/// Loads the texture from Resources and wraps all of it in a new sprite with a centred pivot.
	/// </summary>
	private void ChangeIcon(GameObject aGameobject, string aImageName)
	{
		Texture2D texture = Resources.Load(aImageName) as Texture2D;
		aGameobject.GetComponentInChildren<Image>().sprite = Sprite.Create(texture, new Rect(0.0f,0.0f, texture.width, texture.height),new Vector2(0.5f,0.5f));
	}
	
	/// <summary>
	/// The index selects the DbItem; keeping its serial number and setting mEditOrNew makes Save
	/// update that row instead of inserting one.
	/// </summary>
	public void ListItemClicked(int aCheckBox)
	{
		mEditOrNew = true;
		mInputTextDlg.SetActive(true);

		if(mIsTruthOrDare == 1)
		{
			GameObject.Find("title_text_input_dlg").GetComponentInChildren<Text>().text    = "TRUTH";
		}
		else
		{
			GameObject.Find("title_text_input_dlg").GetComponentInChildren<Text>().text    ="DARE";		
		}
        
		InputField inputField = mInputTextDlg.GetComponentInChildren<InputField>();
		DbItem item = (DbItem)mArrayOfObjects [aCheckBox];
		inputField.text = item.mTruthOrDareText;
		mSelectedSerialNo = item.mSerialNo;

	}
	
	private void LoadOrRefreshList()
	{
		mIsLoading = true;

		if (mArrayOfObjects != null)
		{
			mArrayOfObjects.Clear();
		}

		// Seeds only when the current mode and kind have no rows. Every built-in string ends with
		// '#', so Split yields one empty trailing piece, e.g. 20 prompts give 21 pieces; the
		// length check drops it.
		if (mDbHandler.GetCount (mCurrentModeType, mIsTruthOrDare) == 0) {
			string[] listOfItems = GetTruth ();
			for(int i = 0; i<listOfItems.Length; i++)
			{
				if(listOfItems[i].Length > 0)
				{
					mDbHandler.insertItem2(listOfItems[i], mIsTruthOrDare, mCurrentModeType);									
				}
			}
		}

		// Resets the layout so a reload starts placing rows from the top again.
		FIRST_POSITION_OF_LIST_ITEM = -72.0f;
		HEIGHT_OF_LIST_ITEM = 130.0f;
		mHeightOfListItem = 130.0f;

		// Counted after any seeding, so LoadList builds one row for each stored item.
		DynamicListHandler.MAXIMUM_LIST_ITEMS_TO_ADD = mDbHandler.GetCount (mCurrentModeType, mIsTruthOrDare);		
		mArrayOfObjects = mDbHandler.ReadAllData (mCurrentModeType, mIsTruthOrDare);

		StartCoroutine(LoadList ());
	}		

	/// <summary>
	/// Returns dares when mIsTruthOrDare is 0; otherwise mode 0 gives the kids set, 1 the teens
	/// set, and any other value the adult set.
	/// </summary>
	private string[] GetTruth()
	{		

		if (mIsTruthOrDare == 0) {
			return GetDares();
		}
	
		switch (mCurrentModeType) {
			case 0:
			{			
				string items = 	"Who do you like most (MOM/DAD)?#" +
				"who is your best friend in your class?#" +
				"What is the most annoying thing on Earth for you?#" +
				"Who do you want to be when you grow up?#" +
				"Favourite vegetable or fruit.#" +
				"Favourite game.#" +
				"Would you rather be a princess or a mermaid?#" +
				"What is one annoying habit of each person in the room?#" +
				"Who is your favourite teacher, and why?#" +
				"What is your favourite color?#" +
				"What is the most annoying thing that your mom does?#" +
				"What is the best dish that you mom makes for dinner?#" +
				"When was the last time you cleaned your room?#" +
				"Have you ever cheated on a test?#" +
				"Are you afraid of the dark?#" +
				"Do you bite your nails?#" +
				"Have you ever broken something and blamed someone else?#" +
				"If you could be any celebrity, who would you be and why?#" +
				"Favourate subject nd why?#" +
				"Sing your favourate song.#";
				return items.Split('#');
			}

			case 1:
			{
				string items = 	"What is the funniest thing that has happened to your life?#" +
				"Name a Guy/Girl who you want to date?#" +
				"Have you tried to flit with someone except your Gf/Bf?#" +
				"what do you think is the worst dressed person in this room?#" +
				"What is the stupidest thing you have ever done?#" +
				"Tell 5 names of your crushes.#" +
				"If you could change one thing on your body, what would it be?#" +
				"Who are you jealous of?#" +
				"Tell me about your first kiss.#" +
				"How people have you slept with on campus?#" +
				"Do you believe in love at first sight?#" +
				"Say 5 bad habits you have?#" +
				"What is your dream job?#" +
				"What are you most afraid of?#" +
				"Whom do you hate the most?#" +
				"Tell 5 secrets of yours?#" +
				"What is your favorite place to spend time?#" +
				"What is the scariest dream you have ever had?#" +
				"Can you speak a different language?#" +
				"What is your dream wedding?#";
				return items.Split('#');
			}
	
			default:
			{
				string items = 	"Name 10 body parts that your partner likes to kiss.#" +
				"What is annoying thing in your life partner?#" +
				"Have you fallen in love with a friend of your partner? Has anyone noticed?#" +
				"Mention the most annoying experience in some shopping.#" +
				"What is the meanest thing you have done in your life?#" +
				"Have you ever thought of cheat on your boyfriend / girlfriend?#" +
				"What is the worst rumor or gossip you said or repeated and at the end was something wrong?#" +
				"What was the most disgusting joke ever played with someone?#" +
				"What’s your wildest fantasy?#" +
				"What is the most stupid thing you’ve done in front of a crowd?#" +
				"Who do you think is the worst party dress? What would you recommend?#" +
				"Which of the people who are in this game, considered to have the best body?#" +
				"What is the funniest thing that has happened to your life?#" +
				"Tell 5 names of your crushes.#" +
				"Tell me about your first kiss.#" +
				"Do you believe in love at first sight?#" +
				"Whom do you hate the most?#" +
				"Have you tried to flit with someone?#" +
				"Who are you jealous of?#" +
				"What is your favorite place to spend time with your partner?#";
				return items.Split('#');
			}
		}
	}

	/// <summary>
	/// Same mode selection as GetTruth; leading spaces in some entries are kept, because only empty
	/// pieces are filtered out.
	/// </summary>
	private string[] GetDares()
	{
		switch (mCurrentModeType) {
		case 0:
			{			
				string items = 	
					
					"Tell those poems that you have learnt in first class.#" +
					" Act in a poem you like most.#" +
					"Act like a monkey.#" +
					"Dance like crazy#" +
					"Imitate your favorite cartoon character.#" +
					" Do not blink for a minute.#" +
					"You have 30 seconds, say the alphabets in backward order.#" +
					" Do backward counting from 100 to 1#" +
					" Sing your favourate poem. Do all the motions.#" +
					" Quack and walk like a duck.#" +
					"Do the silliest dance that you can think of.#" +
					" Act like an old lady or an old man.#" +
					" Do you like mother or father#" +
					"Do your best Mickey Mouse impression.#" +
					" Make up a poem aloud.#" +
					"Touch your nose with your tongue.#" +
					" Text someone using only your nose.#" +
					" Make sound of balloon popping#" +
					"Wear your shoes on your hands for the next 1 minutes.#" +
					" Make a sound of train for 1 minute#";
				return items.Split('#');
			}
			
		case 1:
			{
			string items = 		

					"Sing a song in female/male voice#" +
					"Dance with no music for 1 min.#" +
					"Talk in american accent for the next three round.#" +
					"Attempt to a break dance for 30sec.#" +
					"Do pushups with you can't do any more, 5 sec and then do one more.#" +
					"Try to juggle 2 or 3 items of the group choosing.#" +
					"Imitiate begger for 30 seconds#" +
					"Pole dance for 1 min. with an imaginary pole.#" +
					"Make a funny face and keep making it for 1 min. while the game continue.#" +
					"Act like a dog and fetch a few objects.#" +
					"Act like a girl/boy how do they makeup.#" +
					"Prank call someone you know and Propose him/her.#" +
					"Continuously talk for 30 seconds without stopping.#" +
					"Draw something on the face in permanent marker.#" +
					"Exchange a clothing item with the player on your right.#" +
					"Make a sound of fart#" +
					"Get someone to tie you down so you can’t move.#" +
					"Call your crush and say you dont like him/her#" +
					"Dance wildly to your favorite song.#" +
					"Bark like a dog.#";
				return items.Split('#');
			}
		default:
			{
				string items = 			
						"Act like an old lady or an old man.#" +
						"Give a massage to a companion for 5 minutes.#" +
						"Sing and dance like crazy.#" +
						"Hug the first passing by.#" +
						"Kiss your partner.#" +
						"Try to touch nose with your tongue.#" +
						"Tell about your first crush.#" +
						"Do a belly dance#" +
						"Put fingers in your nose#" +
						"Walk like a Hen#" +
						"Bark like a dog.#" +
						"Tell the name to whom you kissed first#" +
						"Act like a monkey until it is your turn again.#" +
						"Give a flying kiss#" +
						"Pull your hairs for 30 seconds#" +
						"Make a sound of fart#" +
						"Tell about your worst nightmare#" +
						"Make a sound of smooch#" +
						"Show everything that is in your wallet.#" +
						"Show the most embarrassing/funny photo of yours in your phone#";
				return items.Split('#');
			}
		}

	}
	
	/// <summary>
	/// Each prefab copy carries children named "Panel", "mark_unmark" and "list_icon"; earlier
	/// copies have already been renamed, so these Find calls reach the newest copy.
	/// </summary>
	IEnumerator LoadList()
	{
		mListIndex = 1;
		
		for(int ind = 0; ind < DynamicListHandler.MAXIMUM_LIST_ITEMS_TO_ADD ; ind++)
		{
			GameObject obj = Resources.Load("prefebs/list_item") as GameObject;
			
			obj = Instantiate(obj, GameObject.Find("ContentList").transform);
			// The row index is stored on both click components so that their events report which
			// DbItem was touched.
			GameObject.Find("Panel").GetComponentInChildren<LevelListHandlerClickEvent>().mIndex = ind;
			GameObject.Find("mark_unmark").GetComponentInChildren<LevelListHandlerClickEvent>().mIndex = ind;
			string ImageName = "images/dare1";
			if (mIsTruthOrDare == 1) {
				ImageName = "images/truth1";
			}
			
			ChangeIcon(GameObject.Find ("mark_unmark"), "images/unmark");
			ChangeIcon(GameObject.Find ("list_icon"), ImageName);
			
			GameObject button1 = GameObject.Find("mark_unmark");
			// Renaming to a 1-based name frees "mark_unmark" for the next copy and lets later code
			// find this checkbox by index.
			button1.name = "mark_unmark" + (ind + 1);
			
			GameObject.Find("Panel").name = "panel" + (ind + 1);
			GameObject.Find("list_icon").name = "list_icon" + (ind);
						
			AddItem(ind + 1, obj);			
			// Yielding between rows spreads the instantiation over frames; mIsLoading stays true
			// until the loop ends.
			yield return new WaitForSeconds(0.0001f);
		}

		mIsLoading = false;
	}

	/// <summary>
	/// The flag stays set during the half-second wait, so Update does not start another scene
	/// change.
	/// </summary>
	IEnumerator  BackHandler()
	{
		mBackHandler = true;
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("game_play");
		mBackHandler = false;
	}

	void Update()
	{
		// GetKey is true on every frame the key is held, so the mBackHandler check is what limits
		// this to one exit.
		if (Input.GetKey (KeyCode.Escape)) {
			if (!mBackHandler) {

				LevelListHandlerClickEvent._ListItemClicked -= ListItemClicked;
				LevelListHandlerClickEvent._ListItemCheckBoxClicked -= CheckBoxClicked;

				ConfirmationDlg._DeleteConfirmationEvent -= 	DeleteSelectedItem;

				RequestElnonorAdsFull.GetInstance().ShowBannerAds (true);
				StartCoroutine (BackHandler ());
			}
		}
	}

	/// <summary>
	/// Grows the content area by one row, names the new row, and then positions and labels every
	/// row added so far.
	/// </summary>
	public void AddItem(int aLevel, GameObject obj)
	{
		GameObject.Find("ContentList").GetComponent<RectTransform>().sizeDelta = new Vector2 (GameObject.Find("ContentList").GetComponent<RectTransform>().sizeDelta.x, mHeightOfListItem);
		
		mHeightOfListItem += HEIGHT_OF_LIST_ITEM + MARGIN_IN_LIST_ITEM;

		
		obj.name = "list" + mListIndex;	
		mListIndex++;
		
		Vector3 mPos = obj.GetComponent<Transform>().localPosition;
		// Restarts the y offset so that the loop below lays out all rows from the first one.
		mListYIndex = 0f;

		// After n rows the height is 140 * n; e.g. the first call raises mHeightOfListItem from
		// 130 to 270 and sets 140, and the third call sets 420.
		GameObject.Find("ContentList").GetComponent<RectTransform>().sizeDelta = new Vector2 (GameObject.Find("ContentList").GetComponent<RectTransform>().sizeDelta.x, mHeightOfListItem - HEIGHT_OF_LIST_ITEM);

		// Row k is placed at -72 - 140 * (k - 1), e.g. "list3" at -352, and its text is set from
		// entry k - 1 of mArrayOfObjects.
		for(int index = 1; index < mListIndex; index++)
		{
			obj = GameObject.Find("list" + index);
			mPos = obj.GetComponent<Transform>().localPosition;  
			mPos.y = FIRST_POSITION_OF_LIST_ITEM + mListYIndex;
			mListYIndex += -HEIGHT_OF_LIST_ITEM - MARGIN_IN_LIST_ITEM;
			obj.GetComponent<Transform>().localPosition = mPos;

			obj.GetComponentInChildren<Text>().text = (((DbItem)mArrayOfObjects [index - 1]).mTruthOrDareText);			
		}
	}
	
	private void ClearList()
	{
		int maxTruthOrDare = mDbHandler.GetCount (mCurrentModeType, mIsTruthOrDare);
		
		for(int index = 1; index <= maxTruthOrDare; index++)
		{
			Destroy(GameObject.Find("list" + index));	
		}

		GameObject.Find("ContentList").GetComponent<RectTransform>().sizeDelta = mOldContentListSize;
	}

	/// <summary>
	/// Mode values other than 0, 1 and 2 leave the title icon unchanged.
	/// </summary>
	public void ChangeTitleIcon()
	{
		if(mCurrentModeType == 0)
		{
			ChangeIcon(GameObject.Find("title_icon"), "images/kids_icon");
		}
		else if(mCurrentModeType == 1)
		{
			ChangeIcon(GameObject.Find("title_icon"), "images/teens_icon");
		}
		else if(mCurrentModeType == 2)
		{
			ChangeIcon(GameObject.Find("title_icon"), "images/adult_icon");
		}
		
	}
	
	/// <summary>
	/// Removes all three static subscriptions and then loads the scene again, which runs Start to
	/// rebuild the list from the database.
	/// </summary>
	private void ReloadSceneAgain()
	{
		LevelListHandlerClickEvent._ListItemClicked -= ListItemClicked;
		LevelListHandlerClickEvent._ListItemCheckBoxClicked -= CheckBoxClicked;
		
		ConfirmationDlg._DeleteConfirmationEvent -= 	DeleteSelectedItem;
		
		Application.LoadLevel("truth_and_dare_scene");
	}	
	
	/// <summary>
	/// Handles the confirmation dialog: 0 closes it and unsubscribes, and 1 deletes every checked
	/// row by serial number and then reloads.
	/// </summary>
	public void DeleteSelectedItem(int aEventId)
	{			
		switch (aEventId)
		{
		    //No
			case 0:
			{
				ConfirmationDlg._DeleteConfirmationEvent -= 	DeleteSelectedItem;
				ConfirmationDlg.mGameobject.SetActive(false);
			}
			break;
			//Yes
			case 1:
			{
				mSelectedCheckBox = 0;
				
				// Uses the same 1-based checkbox names as LoadList, so checkbox index + 1 matches
				// entry index.
				for(int index = 0; index < mArrayOfObjects.Count; index++)
				{
					bool isChecked = GameObject.Find("mark_unmark" + (index + 1)).GetComponentInChildren<LevelListHandlerClickEvent>().mIsChecked;
					if(isChecked)
					{
						mSelectedCheckBox++;
						mDbHandler.deleteRecord(((DbItem)mArrayOfObjects[index]).mSerialNo);
					}
				}
				
				if(mSelectedCheckBox == 1)
				{
						ElnonorDbHandler.showToast ("Record deleted successfully");
				}
				else
				{
						ElnonorDbHandler.showToast (mSelectedCheckBox + " records deleted successfully");
				}

				ReloadSceneAgain();
			}
			break;
			default :
			break;
		}
	}

	/// <summary>
	/// aId is one of the EButtonIds values. Each case that changes data ends in ReloadSceneAgain.
	/// </summary>
	public void ButtonClicked(int aId)
	{
		// While loading, not every "mark_unmark" row exists yet, and the delete loops look up one
		// for each item.
		if (mIsLoading)
			return;

		switch (aId)
		{
			//Add button
			case (int)EButtonIds.EAddRecord:
			{
				mEditOrNew = false;

				mInputTextDlg.SetActive(true);
				InputField inputField = mInputTextDlg.GetComponentInChildren<InputField>();
				inputField.text = string.Empty;
			}
			break;
			//Delete button
			case (int)EButtonIds.EDeleteRecord:
			{
				//Find item to delete
				
				int mCheckedCount = 0;
				int maxTruthOrDare = mArrayOfObjects.Count;

				for(int index = 0; index < maxTruthOrDare; index++)
				{
					bool isChecked = GameObject.Find("mark_unmark" + (index + 1)).GetComponentInChildren<LevelListHandlerClickEvent>().mIsChecked;
					if(isChecked)
					{
						mCheckedCount++;
					}
				}
				
				if(mCheckedCount == 0)
				{
					ElnonorDbHandler.showToast ("No record selected");
				}
				else if( mCheckedCount == maxTruthOrDare)
				{
					ElnonorDbHandler.showToast ("All records cannot be deleted. Minimum 1 record is required");
				}
				else
				{
					mSelectedCheckBox = 0;
					
					for(int index = 0; index < mArrayOfObjects.Count; index++)
					{
						bool isChecked = GameObject.Find("mark_unmark" + (index + 1)).GetComponentInChildren<LevelListHandlerClickEvent>().mIsChecked;
						if(isChecked)
						{
							mSelectedCheckBox++;
						}
					}
					
					string messageText = string.Empty;
					
					if(mSelectedCheckBox == 1)
					{
						messageText = "Delete Record?";
					}
					else
					{
						messageText = "Delete " + mSelectedCheckBox + " records?";
					}
					
					ConfirmationDlg.ShowConfirmationDialog("Delete", "Cancel", messageText);
					// Subscribed only after a valid selection; DeleteSelectedItem unsubscribes on
					// "No", and ReloadSceneAgain does so on "Yes".
					ConfirmationDlg._DeleteConfirmationEvent += DeleteSelectedItem;
				}
			}
			break;
			case (int)EButtonIds.EChangeMode:
			{
				// Flips between truth (1) and dare (0); the reload then shows the other kind.
				if(mIsTruthOrDare == 1)
				{
					mIsTruthOrDare = 0;
				}
				else
				{
					mIsTruthOrDare = 1;
				}

				if(mIsTruthOrDare == 1)
				{
					GameObject.Find("title_text").GetComponentInChildren<Text>().text    = "TRUTH";
				}
				else
				{
					GameObject.Find("title_text").GetComponentInChildren<Text>().text    = "DARES";			
				}
				LevelListHandlerClickEvent._ListItemClicked -= ListItemClicked;
				LevelListHandlerClickEvent._ListItemCheckBoxClicked -= CheckBoxClicked;	

				ReloadSceneAgain();

				string ImageName = "images/truth1";
				if (mIsTruthOrDare == 1) {
					ImageName = "images/dare1";
				}
				ChangeIcon(GameObject.Find("truth_and_dare_icon"), ImageName);
			}
			break;
			case (int)EButtonIds.ESave:
			{
				string mText = mInputTextDlg.GetComponentInChildren<InputField>().text;
				// The break statements below leave only the switch, so the PlayerPrefs writes at
				// the end still run after a rejected save.
				if (mText.Length <= 0)
				{
					ElnonorDbHandler.showToast ("Invalid Length");
					break;
				}

				// Text containing single or double quotes is rejected before it reaches the
				// database.
				if (mText.Contains ("\'") || mText.Contains("\""))
				{
						ElnonorDbHandler.showToast ("Invalid characters \' / fonud");
						break;
				}

				// Editing overwrites the row with mSelectedSerialNo; adding inserts a new row for
				// the current kind and mode.
				if(mEditOrNew)
				{					
					mDbHandler.Update(mText, mIsTruthOrDare, mCurrentModeType, mSelectedSerialNo);
						
				}
				else
				{

					mDbHandler.insertItem2(mText, mIsTruthOrDare, mCurrentModeType);
					
				}

				mEditOrNew = false;

				ElnonorDbHandler.showToast ("Record saved");

				ReloadSceneAgain();
				mInputTextDlg.SetActive(false);
			}
			break;
			case (int)EButtonIds.ECancel:
			{
				mInputTextDlg.SetActive(false);
			}
			break;
			case (int)EButtonIds.EAdult:
			{
				// The static field keeps the new mode through the reload that follows.
				mCurrentModeType = 2;
				mModeDialog.SetActive(false);
				ReloadSceneAgain();				
			}
			break;
			case (int)EButtonIds.ETEENS:
			{
				mCurrentModeType = 1;
				mModeDialog.SetActive(false);
				ReloadSceneAgain();	
				
			}
			break;
			case (int)EButtonIds.EKIDS:
			{
				mCurrentModeType = 0;
				mModeDialog.SetActive(false);
				ReloadSceneAgain();	
			}
			break;
		    case (int)EButtonIds.ECancelModeDialog:
			{
				mModeDialog.SetActive(false);
			}
			break;
		    case (int)EButtonIds.EShowModeDlg:
			{
				mModeDialog.SetActive(true);
			}
			break;
		}


		// Every handled press stores the current mode and kind, including presses whose action was
		// rejected.
		PlayerPrefs.SetInt ("ModeType", mCurrentModeType);
		PlayerPrefs.SetInt ("TruthOrDare",mIsTruthOrDare );
	}	
}
