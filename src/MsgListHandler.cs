/*
 * Keeps a scrollable list of short text records for one mode and one category, stored through
 * mDbHandler, and lets the user add, edit, delete and pick them. ShowMessages wires the item click
 * events, hides the two popups and calls LoadOrRefreshList. That method seeds the store from
 * GetTruth when the current mode and category hold no records, reads them into mArrayOfObjects and
 * starts the LoadList coroutine, which instantiates one prefab per record and lays them out
 * through AddItem. ButtonClicked routes popup buttons to inserts, updates, deletes and mode
 * changes, each followed by a reload, and does nothing while mIsLoading is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MsgListHandler : MonoBehaviour {
	/// <summary>
	/// Suffix for the next list item's name. LoadList resets it to 1 and AddItem increments it, so
	/// after a load it is one more than the number of items named list1, list2 and so on, which
	/// ClearList relies on.
	/// </summary>
	private int mListIndex = 1;
    [SerializeField]
    private float MARGIN_IN_LIST_ITEM = 10;

    [SerializeField]
    private float FIRST_POSITION_OF_LIST_ITEM = -73;

    [SerializeField]
    private float HEIGHT_OF_LIST_ITEM = 130;

	/// <summary>
	/// Running content height. It is reset to 130 on every load and grows by HEIGHT_OF_LIST_ITEM
	/// plus MARGIN_IN_LIST_ITEM per added item, so with the defaults it goes 130, 270, 410.
	/// </summary>
	private float mHeightOfListItem = 130;

    /// <summary>
    /// Number of items LoadList creates, set from the record count in LoadOrRefreshList.
    /// </summary>
    private int MAXIMUM_LIST_ITEMS_TO_ADD;

	/// <summary>
	/// Vertical offset accumulated while AddItem repositions items; each AddItem call resets it to
	/// zero.
	/// </summary>
	private static float mListYIndex = 0;

	/// <summary>
	/// Mode key used with mIsTruthOrDare for every read and write. ButtonClicked sets it to 0, 1 or
	/// 2 and saves it in PlayerPrefs under ModeType.
	/// </summary>
	public static int mCurrentModeType = 5;
    /// <summary>
    /// Category key, saved with the mode in PlayerPrefs under TruthOrDare; no code here assigns it.
    /// </summary>
    public static int mIsTruthOrDare = 5;

	public static ElnonorDbHandler mDbHandler = new ElnonorDbHandler();

	/// <summary>
	/// Records of the current mode and category as DbItem objects, in list order. Item mIndex
	/// values, mSelectedIndex and mIndexOfQuotation all index into it.
	/// </summary>
	public static ArrayList mArrayOfObjects = null;

	public int mSelectedCheckBox = 0;

	/// <summary>
	/// Edit popup and mode popup. ShowMessages finds them once by name and keeps them static, so
	/// later calls reuse them while they are non-null.
	/// </summary>
	public static GameObject mInputTextDlg = null, mModeDialog = null;

	public static bool mShowAds = false;

	/// <summary>
	/// Content size captured in ShowMessages before any item is added; ClearList restores it before
	/// each reload.
	/// </summary>
	private static Vector2 mOldContentListSize = new Vector2(0, 0);

	private enum EBackButtonId {
		EBack = 1,
		EPlay,
	}

	/// <summary>
	/// Ids that UI buttons pass to ButtonClicked. Numbering starts at 1, so EAddRecord is 1 and
	/// EShowModeDlg is 11.
	/// </summary>
	private enum EButtonIds {
		EAddRecord = 1,
		EDeleteRecord,
		EChangeMode,
		ESave,
		ECancel,
		EEdit,
		EAdult,
		ETEENS,
		EKIDS,
		ECancelModeDialog,
		EShowModeDlg
	}
	
	/// <summary>
	/// Seeds the store if the current mode and category are empty, then loads the records and
	/// writes up to twenty of them into scene objects found by name.
	/// </summary>
	void Start () {
    	if (mDbHandler.GetCount(mCurrentModeType, mIsTruthOrDare) == 0) {
			string[] lMessageArray = GetTruth();			
			for (int iIndex = 0; iIndex < lMessageArray.Length; iIndex++) {
				// The empty string that GetTruth's split leaves after the final '#' is skipped
				// here.
				if (lMessageArray[iIndex].Length > 0) {
					mDbHandler.insertItem2(lMessageArray[iIndex], mIsTruthOrDare, mCurrentModeType);
				}
			}
		}
		mArrayOfObjects = mDbHandler.ReadAllData(mCurrentModeType, mIsTruthOrDare);
	
		// Fills the fixed objects msg_item1 to msg_item20, as many as there are records.
		for (int iIndex = 0; iIndex < 20 && iIndex < mArrayOfObjects.Count; iIndex++) {
			string lText = ((DbItem)mArrayOfObjects[iIndex]).mTruthOrDareText;
			GameObject.Find("msg_item" + (iIndex + 1)).GetComponentInChildren<Text>().text = lText;
		}
	}

	private int mSelectedIndex = 0;

	public static bool mEditOrNew = false;
	private bool mBackHandler = false;

	public static int mSelectedSerialNo = 0;

	public delegate void recordSelected(string aText);

	/// <summary>
	/// Raised with a record's text when an item is clicked, and with null once the interstitial
	/// closes after ExitPopup.
	/// </summary>
	public static event recordSelected _mSelectionOfRecord = null;

	/// <summary>
	/// Seed texts joined by '#'. Split returns one entry per text plus an empty last entry, because
	/// the text ends with '#'.
	/// </summary>
	private string[] GetTruth() {
		 string someText = @"Do not let your hearts be troubled. Trust in God; trust also in me.#I am the Way, the Truth, and the Life. No one comes to the Father except through me.#I am the Way, the Truth, and the Life. No one comes to the Father except through me.#With man this is impossible, but with God all things are possible.#Blessed are those who are persecuted because of righteousness, for theirs is the kingdom of heaven.#Jesus saith unto him, I am the way, the truth, and the life: no man cometh unto the Father, but by me.#In the same way, let your light shine before others, that they may see your good deeds and glorify your Father in heaven.#I am fallen, flawed and imperfect. Yet drenched in the grace and mercy that is found in Jesus Christ, there is strength.#Each of us is an innkeeper who decides if there is room for Jesus.#Christianity is about learning to love like Jesus loved and Jesus loved the poor and Jesus loved the broken.#As the father has loved me, so have I loved you.#For those who exalt themselves will be humbled, and those who humble themselves will be exalted.#Jesus looked at them and said, “With man this is impossible, but with God all things are possible.#When he had received the drink, Jesus said, “It is finished.” With that, he bowed his head and gave up his spirit.#Rejection is an opportunity for your selection.#Men will have to give account on the day of judgment for every careless word they have spoken.#Remeber the worth of soul is great in the sight of god.#I am the light of the world ....whoever follows me will have the light of life.#Heaven and Earth will pass away, but my words will not pass away.#Jesus, take my heart. Inspire with it make kindness#";
		 return someText.Split('#');
	}

	/// <summary>
	/// Chooses seed text by mCurrentModeType. Modes 0 and 1 have their own sets, and any other
	/// value, such as 2, falls to the default set; each set is split on '#' like GetTruth.
	/// </summary>
	private string[] GetDares() {
		switch (mCurrentModeType) {
		case 0:
			{
				string someText = 
					@"Tell those poems that you have learnt in first class.# Act in a poem you like most.#Act like a monkey.#Dance like crazy#Imitate your favorite cartoon character.# Do not blink for a minute.#You have 30 seconds, say the alphabets in backward order.# Do backward counting from 100 to 1# Sing your favourate poem. Do all the motions.# Quack and walk like a duck.#Do the silliest dance that you can think of.# Act like an old lady or an old man.# Do you like mother or father#Do your best Mickey Mouse impression.# Make up a poem aloud.#Touch your nose with your tongue.# Text someone using only your nose.# Make sound of balloon popping#Wear your shoes on your hands for the next 1 minutes.# Make a sound of train for 1 minute#";
				return someText.Split('#');
			}
		case 1:
			{
				string someText = 
					@"Sing a song in female/male voice#Dance with no music for 1 min.#Talk in american accent for the next three round.#Attempt to a break dance for 30sec.#Do pushups with you can't do any more, 5 sec and then do one more.#Try to juggle 2 or 3 items of the group choosing.#Imitiate begger for 30 seconds#Pole dance for 1 min. with an imaginary pole.#Make a funny face and keep making it for 1 min. while the game continue.#Act like a dog and fetch a few objects.#Act like a girl/boy how do they makeup.#Prank call someone you know and Propose him/her.#Continuously talk for 30 seconds without stopping.#Draw something on the face in permanent marker.#Exchange a clothing item with the player on your right.#Make a sound of fart#Get someone to tie you down so you can’t move.#Call your crush and say you dont like him/her#Dance wildly to your favorite song.#Bark like a dog.#";
				return someText.Split('#');
			}
		default:
			{
				string someText = 
					@"Act like an old lady or an old man.#Give a massage to a companion for 5 minutes.#Sing and dance like crazy.#Hug the first passing by.#Kiss your partner.#Try to touch nose with your tongue.#Tell about your first crush.#Do a belly dance#Put fingers in your nose#Walk like a Hen#Bark like a dog.#Tell the name to whom you kissed first#Act like a monkey until it is your turn again.#Give a flying kiss#Pull your hairs for 30 seconds#Make a sound of fart#Tell about your worst nightmare#Make a sound of smooch#Show everything that is in your wallet.#Show the most embarrassing/funny photo of yours in your phone#";
				return someText.Split('#');
			}
		}
	}

    public void ShowMessages()
    {
		// Removed first, so that these two click events hold one subscription however often this
		// runs; OnDestroy removes it.
		LevelListHandlerClickEvent._ListItemClicked -= ListItemClicked;
		LevelListHandlerClickEvent._ListItemCheckBoxClicked -= CheckBoxClicked;
		LevelListHandlerClickEvent._ListItemClicked += ListItemClicked;
		LevelListHandlerClickEvent._ListItemCheckBoxClicked += CheckBoxClicked;
		mOldContentListSize = new Vector2(0, 0);
        if (mArrayOfObjects != null)
        {
            // Empties the previous list object in place, so any other holder of that reference
            // sees it empty. LoadOrRefreshList then assigns whatever ReadAllData returns.
            mArrayOfObjects.Clear();
        }
        Screen.orientation = ScreenOrientation.Portrait;
        // GameObject.Find skips inactive objects, so the popups must be looked up before the lines
        // below hide them.
        if (mInputTextDlg == null)  
		 { 
           mInputTextDlg = GameObject.Find("EditPopup");
           mModeDialog = GameObject.Find("OptionPopup");
        } 			
        mInputTextDlg.SetActive(false);
		mModeDialog.SetActive(false);

        // Taken after the popups are hidden and before any item is added, this is the empty size
        // that ClearList returns to.
        mOldContentListSize = GameObject.Find("ContentList").GetComponent<RectTransform>().sizeDelta;
        LoadOrRefreshList();
        ChangeTitleIcon();
    }

	void OnDestroy () {
		LevelListHandlerClickEvent._ListItemClicked -= ListItemClicked;
		LevelListHandlerClickEvent._ListItemCheckBoxClicked -= CheckBoxClicked;
	}

	/// <summary>
	/// Keeps the clicked item's index for the edit and delete buttons, then opens the mode popup.
	/// </summary>
	public void CheckBoxClicked(int aCheckBox) {
			mSelectedIndex = aCheckBox;
			mModeDialog.SetActive(true);
	}

	/// <summary>
	/// Loads a texture from Resources and wraps all of it in a new sprite pivoted at its centre.
	/// The sprite goes on the first Image in the object or its children.
	/// </summary>
	private void ChangeIcon(GameObject aGameobject, string aImageName) {
		Texture2D texture = Resources.Load(aImageName) as Texture2D;
		aGameobject.GetComponentInChildren<Image>().sprite = Sprite.Create(texture, new Rect(0,0,texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}

	/// <summary>
	/// aIndex is the mIndex that LoadList gave the item's panel, which equals the record's position
	/// in mArrayOfObjects.
	/// </summary>
	public void ListItemClicked(int aIndex) {
		_mSelectionOfRecord(((DbItem)mArrayOfObjects[aIndex]).mTruthOrDareText);
	}


	public static int mIndexOfQuotation = 0;

	/// <summary>
	/// Returns records in turn and wraps to the first after the last; with 3 records, calls read
	/// indexes 0, 1, 2, 0. The bound is checked before each read, so the index also wraps if the
	/// list has shrunk.
	/// </summary>
	public static string GetQuotation() {
		if (mIndexOfQuotation >= mArrayOfObjects.Count) {
			mIndexOfQuotation = 0;
		}
		return ((DbItem)mArrayOfObjects[mIndexOfQuotation++]).mTruthOrDareText;
	}

	public void ExitPopup()
    {
		RequestElnonorAdsFull.AdClosedDelegate lAdClosedHandler = null;
		// The variable is declared before it is assigned, so the anonymous delegate can refer to
		// itself when unsubscribing.
		lAdClosedHandler = delegate () {
			// Once the interstitial closes, the selection event fires with null, and this handler
			// is removed.
			RequestElnonorAdsFull._mClosedAd -= lAdClosedHandler;
			_mSelectionOfRecord(null);
		};

		RequestElnonorAdsFull._mClosedAd += lAdClosedHandler;
        RequestElnonorAdsFull.GetInstance().ShowInterstitial();
    }

    /// <summary>
    /// Marks the next save as an update, fills the edit popup with the record's text and keeps its
    /// serial number for the save in ButtonClicked. It then refreshes the character counter.
    /// </summary>
    public void EditRecord(int aIndex)
    {
        mEditOrNew = true;
		mInputTextDlg.SetActive(true);
		mInputTextDlg.GetComponentInChildren<InputField>().text = ((DbItem)mArrayOfObjects[aIndex]).mTruthOrDareText;
		mSelectedSerialNo = ((DbItem)mArrayOfObjects[aIndex]).mSerialNo;
		EditBoxChanged();
    }

    /// <summary>
    /// mIsLoading is set first, so ButtonClicked ignores input until LoadList finishes. The seeding
    /// step matches the one in Start.
    /// </summary>
    private void LoadOrRefreshList()
    {
	    mIsLoading = true;
        if (mArrayOfObjects != null)
        {
            mArrayOfObjects.Clear();
        }
        if (mDbHandler.GetCount(mCurrentModeType, mIsTruthOrDare) == 0) {
			string[] lMessageArray = GetTruth();			
			for (int iIndex = 0; iIndex < lMessageArray.Length; iIndex++) {
				if (lMessageArray[iIndex].Length > 0) {
					mDbHandler.insertItem2(lMessageArray[iIndex], mIsTruthOrDare, mCurrentModeType);
				}
			}
		}
        // Layout values go back to their defaults on each reload, so the growing height in AddItem
        // starts over.
        FIRST_POSITION_OF_LIST_ITEM = -73;
        HEIGHT_OF_LIST_ITEM = 130;
		mHeightOfListItem = 130;
		// The count is taken after seeding, so seeded records are included; LoadList creates this
		// many items.
		MAXIMUM_LIST_ITEMS_TO_ADD = mDbHandler.GetCount(mCurrentModeType, mIsTruthOrDare);
        mArrayOfObjects = mDbHandler.ReadAllData(mCurrentModeType, mIsTruthOrDare);
        // ClearList runs before LoadList starts, so the old list1, list2 names are gone before the
        // new items take them.
        ClearList();
        StartCoroutine(LoadList());
    }


    /// <summary>
    /// Each new prefab's children carry the generic names listPanel, mark_unmark and list_icon.
    /// They are renamed with the item number right after being found, so the next pass's Find meets
    /// only the newest item's children.
    /// </summary>
    private IEnumerator LoadList()
    {
		mListIndex = 1;

        for (int ind = 0; ind < MAXIMUM_LIST_ITEMS_TO_ADD; ind++)
        {
            GameObject obj = Resources.Load("prefebs/list_item3") as GameObject;

            obj = Instantiate(obj, GameObject.Find("ContentList").transform);
				// Both click targets get the record index, which comes back to ListItemClicked and
				// CheckBoxClicked.
				GameObject.Find("listPanel").GetComponentInChildren<LevelListHandlerClickEvent>().mIndex = ind;
				GameObject.Find("mark_unmark").GetComponentInChildren<LevelListHandlerClickEvent>().mIndex = ind;
				string lIconName = "game_play/love_message_icon";
				ChangeIcon(GameObject.Find("mark_unmark"), "game_play/edit_message");
				ChangeIcon(GameObject.Find("list_icon"), lIconName);
	            GameObject lButton1 = GameObject.Find("mark_unmark");
	            lButton1.name = "mark_unmark" + (ind + 1);
				GameObject.Find("listPanel").name = "listPanel" + (ind + 1);
				GameObject.Find("list_icon").name = "list_icon" + ind;

			AddItem(ind + 1, obj);	

            // The wait hands control back to the engine between items, so items appear over
            // several frames.
            yield return new WaitForSeconds(0.0001f);
        }
      	// Cleared only after every item has been added; ButtonClicked stays blocked until then.
      	mIsLoading = false;
    }

	public static bool mIsLoading = false;

    /// <summary>
    /// mBackHandler stops Update from starting more coroutines while Escape is held. After half a
    /// second the game_play scene loads.
    /// </summary>
    private IEnumerator BackHandler()
    {
        mBackHandler = true;
        yield return new WaitForSeconds(.5f);
        SceneManager.LoadScene("game_play");
        mBackHandler = false;
    }

    void Update()
    {
        // GetKey is true on every frame the key stays down, not only on the first.
        if (Input.GetKey(KeyCode.Escape))
        {
			if (!mBackHandler) {
				RequestElnonorAdsFull.GetInstance().ShowBannerAds(true);
				StartCoroutine(BackHandler());
			}			
        }
    }

    /// <summary>
    /// Names the new item list plus mListIndex, then walks every item from list1 to the newest.
    /// Each is placed 140 lower than the one before it, starting at FIRST_POSITION_OF_LIST_ITEM,
    /// and gets its text. With the defaults, the third item sits at -73 - 280 = -353.
    /// </summary>
    public void AddItem(int aLevel, GameObject obj)
    {
        GameObject.Find("ContentList").GetComponent<RectTransform>().sizeDelta = new Vector2(GameObject.Find("ContentList").GetComponent<RectTransform>().sizeDelta.x, mHeightOfListItem);
		mHeightOfListItem += HEIGHT_OF_LIST_ITEM + MARGIN_IN_LIST_ITEM;
	    obj.name = "list" + mListIndex++;
        Vector3 lLocalPosition = obj.GetComponent<Transform>().localPosition;
        mListYIndex = 0;
        // Replaces the size set above with mHeightOfListItem minus one item height. With the
        // defaults, n items give 140 × n, so three items give 420.
        GameObject.Find("ContentList").GetComponent<RectTransform>().sizeDelta = new Vector2(GameObject.Find("ContentList").GetComponent<RectTransform>().sizeDelta.x, mHeightOfListItem - HEIGHT_OF_LIST_ITEM);
        for (int iIndex = 1; iIndex < mListIndex; iIndex++)
        {
            obj = GameObject.Find("list" + iIndex);
            lLocalPosition = obj.GetComponent<Transform>().localPosition;
            lLocalPosition.y = FIRST_POSITION_OF_LIST_ITEM + mListYIndex;
            mListYIndex += -HEIGHT_OF_LIST_ITEM - MARGIN_IN_LIST_ITEM;
            obj.GetComponent<Transform>().localPosition = lLocalPosition;
			// Item iIndex shows record iIndex - 1, because names start at 1 and records at 0.
			obj.GetComponentInChildren<Text>().text = ((DbItem)mArrayOfObjects[iIndex - 1]).mTruthOrDareText;
        }
    }

    private void ClearList()
    {
        // Objects are matched by the names list1 .. list(mListIndex - 1) that the previous load
        // assigned. They go at once, so that the new load's Find meets only its own items.
        for (int lIndex = 1; lIndex < mListIndex; lIndex++)
        {
            GameObject lObject = GameObject.Find("list" + lIndex);
            DestroyImmediate(lObject);
        }
        GameObject.Find("ContentList").GetComponent<RectTransform>().sizeDelta = mOldContentListSize;
    }

    public void ChangeTitleIcon()
    {
    }

    private void ReloadSceneAgain()
    {
        LoadOrRefreshList();
    }

    /// <summary>
    /// Event id 1 deletes the record at mSelectedIndex and reloads; id 0 does nothing.
    /// </summary>
    public void DeleteSelectedItem(int aEventId)
    {
        switch (aEventId)
        {
            case 0:

                break;
            case 1:
               
                mDbHandler.deleteRecord(((DbItem)mArrayOfObjects[mSelectedIndex]).mSerialNo);
                ElnonorDbHandler.showToast("Record deleted successfully");
                ReloadSceneAgain();
                break;
        }
    }

    public void EditBoxChanged()
	{
		// Counts the characters shown in the Text under title_text_input_dlg. Above 100 an alert
		// appears, but the text is left as it is.
		string lText = GameObject.Find("title_text_input_dlg").GetComponentInChildren<Text>().text;
		int lLength = lText.Length;
		if (lLength > 100) {
			AlertHandlerPlugin.GetInstance().showMsg("Message length cannot exceed 100 characters");
		}
		GameObject.Find("textCounterField").GetComponent<Text>().text = lLength + "/100";
	}

    public void ButtonClicked(int aId)
    {
	    // Every button is ignored while a load runs, because LoadList is still building items from
	    // mArrayOfObjects.
	    if (MsgListHandler.mIsLoading)
        {
            return;
        }
        switch (aId)
        {

            case (int)EButtonIds.EAddRecord:

				if (mModeDialog.activeSelf) {
					mModeDialog.SetActive(false);
				}
				mEditOrNew = false;
				mInputTextDlg.SetActive(true);

				mInputTextDlg.GetComponentInChildren<InputField>().text = string.Empty;

				break;

			case (int)EButtonIds.EEdit:

				EditRecord(mSelectedIndex);

				break;
            case (int)EButtonIds.EDeleteRecord:	
				// At least one record must remain, so a delete is refused while only one is left.
				int lCount = mArrayOfObjects.Count;
					if (lCount == 1) 
					{
						ElnonorDbHandler.showToast("All records cannot be deleted. Minimum 1 record is required");
					} else {
						mSelectedCheckBox = 0;
						mDbHandler.deleteRecord(((DbItem)mArrayOfObjects[mSelectedIndex]).mSerialNo);
	                	ReloadSceneAgain();
						AlertHandlerPlugin.GetInstance().showMsg("Record deleted successfully");
					}
                break;
            case (int)EButtonIds.EChangeMode:

                break;
            case (int)EButtonIds.ESave:
				// Empty text, or text containing a single or double quote, is refused with a
				// toast, and the popup stays open.
				string lText = mInputTextDlg.GetComponentInChildren<InputField>().text;
				if (lText.Length <= 0) {
					ElnonorDbHandler.showToast("Invalid Length");						
					break;
				}
				if (lText.Contains("'") || lText.Contains("\"")) {
					ElnonorDbHandler.showToast("Invalid characters ' / fonud");
					break;
				}

				// mEditOrNew, set by EditRecord, selects an update of mSelectedSerialNo; otherwise
				// a new record is inserted in the current mode and category.
				if (mEditOrNew) {
					mDbHandler.Update(lText, mIsTruthOrDare, mCurrentModeType, mSelectedSerialNo);
					ElnonorDbHandler.showToast("Record saved");
				} else {
					mDbHandler.insertItem2(lText, mIsTruthOrDare, mCurrentModeType);
					ElnonorDbHandler.showToast("Record added");
				}
				mEditOrNew = false;
				ReloadSceneAgain();
				mInputTextDlg.SetActive(false);
			break;
            case (int)EButtonIds.ECancel:
				// Closes the edit popup if it is open, and otherwise the mode popup.
				if (mInputTextDlg.activeSelf) {
                	mInputTextDlg.SetActive(false);
				} else {
					mModeDialog.SetActive(false);
				}
                break;
		// The three mode buttons map EAdult to 2, ETEENS to 1 and EKIDS to 0, then reload the list
		// for that mode.
		case (int)EButtonIds.EAdult:
			mCurrentModeType = 2;
			mModeDialog.SetActive(false);
			ReloadSceneAgain();
			break;
		case (int)EButtonIds.ETEENS:
			mCurrentModeType = 1;
			mModeDialog.SetActive(false);
			ReloadSceneAgain();
			break;
		case (int)EButtonIds.EKIDS:
			mCurrentModeType = 0;
			mModeDialog.SetActive(false);
			ReloadSceneAgain();
			break;
		case (int)EButtonIds.ECancelModeDialog:
			mModeDialog.SetActive(false);
			break;
		case (int)EButtonIds.EShowModeDlg:
			mModeDialog.SetActive(true);
			break;
		default:
			
			break;
        }

		// Mode and category are saved after every button that gets past the loading check,
		// including buttons that change neither.
		PlayerPrefs.SetInt("ModeType", mCurrentModeType);
		PlayerPrefs.SetInt("TruthOrDare", mIsTruthOrDare);
	}
}
