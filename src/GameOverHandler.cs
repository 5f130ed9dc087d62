/*
 * Controls a game-over dialog that is found by name once and then shown or hidden. Either show
 * method stores the scores in statics, saves a new local top score to PlayerPrefs, activates the
 * dialog, fills the local labels and starts a server text load. When that load completes,
 * TextLoaded parses the returned text into the global top player's name, country and score. A
 * button handler maps an event number to EGameOverEvents, hides the dialog, raises the static
 * event and then clears its subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverHandler : MonoBehaviour {

    /// <summary>
    /// Set once in Start; GetInstance and the show methods rely on it, so Start must have run
    /// before they are called.
    /// </summary>
    public static GameObject mGameOverDialog    = null;

    public static string    mGlobalCountryName   = null;

    public static string    mGlobalPlayerName    = null;

    public static string    mGlobalTopScore      = null;

    public static int       mLocalBestScore      = 0;

    public static int       mCurrentScore        = 0;

    public static int       mLevelNo             = 4;

    public static string    mLocalPlayerName     = string.Empty;

    /// <summary>
    /// Chooses the title that TextLoaded writes once the server reply arrives: true after
    /// showGameOverDialog, false after the variant without the next-level button.
    /// </summary>
    private bool            mIsLevelCompleted    = false;

    //---------------------------------------------
    // EVENT DEFS
    //---------------------------------------------
    public delegate void HandleGameOverDelegate(EGameOverEvents aEvent);

    public delegate void soundButtonDelegate(bool aStatus);

    /// <summary>
    /// Static and cleared after each dialog action, so a listener has to subscribe again before
    /// every game over it wants to hear about.
    /// </summary>
    public static event HandleGameOverDelegate _mHandleGameEvent    = null;

    public static event soundButtonDelegate mSoundDialogEvent   = null;

    /// <summary>
    /// Numbering starts at 1, so Submit is 1, NextLevel 2 and Replay 3; the int passed to
    /// HandleGameOverDialogEvent must use these values.
    /// </summary>
    public enum EGameOverEvents { EActionSubmit = 1, EActionNextLevel, EActionReplay};

    //-------------------------------------------------------------------------
    void Start()
    {
        // GameObject.Find only returns active objects, so the dialog must be active in the scene
        // when it loads; it is hidden right after being found.
        mGameOverDialog = GameObject.Find("GameOverDialog");
        mGameOverDialog.SetActive(false);
    }

    //-------------------------------------------------------------------------
    public static GameOverHandler GetInstance()
    {
        // Passing true includes inactive children, which is needed because the dialog is hidden
        // from Start onward.
        return mGameOverDialog.GetComponentInChildren<GameOverHandler>(true);
    }

    //-------------------------------------------------------------------------
    public bool IsGameOverDialog()
    {
        if (mGameOverDialog == null)
        {
            return false;
        }
        return mGameOverDialog.activeSelf;
    }

    //-------------------------------------------------------------------------
    public void showGameOverDialog(int aCurrentLocalScore, int aLocalTopScore, string aPlayerName)
    {
        mLocalBestScore = aLocalTopScore;
        mCurrentScore   = aCurrentLocalScore;
        mLocalPlayerName    = aPlayerName;

        // The current score becomes the new local top when it beats the best score passed in.
        if (mCurrentScore > mLocalBestScore)
        {
            // Only the saved preference changes; mLocalBestScore and the label keep the passed-in
            // best. For example, current 120 and best 100 store 120 under LocalTopScore while the
            // label still shows 100.
            PlayerPrefs.SetInt("LocalTopScore", mCurrentScore);
        }

        // Show Game Over
        mGameOverDialog.SetActive(true);

        // Set Top Player
        LoadTextFromServer aNetLoader = new LoadTextFromServer();
        // TextLoaded runs when the load finishes, so the global labels are filled some time after
        // the dialog appears.
        aNetLoader._mTextLoaderEvent += this.TextLoaded;
        aNetLoader.StartTextLoading("http://scores.example/score/TopTenScore.aspx?mode=1&ecount=10&order=desc&Gamecode=", this);

        // The dialog is activated first because GameObject.Find cannot locate these labels while
        // it is inactive.
        GameObject.Find("local_top_score_name").GetComponent<Text>().text   = LanguageLoader.get_translation_by_key("Name") + " : " + aPlayerName;
        GameObject.Find("local_top_score").GetComponent<Text>().text        = LanguageLoader.get_translation_by_key("Best_Score") + " : " + aLocalTopScore;
        GameObject.Find("local_current_score").GetComponent<Text>().text    = LanguageLoader.get_translation_by_key("CurrentScore") + " : " + aCurrentLocalScore;
        GameObject.Find("game_over_title").GetComponent<Text>().text        = LanguageLoader.get_translation_by_key("level_completed");
        // Set after the labels so that a server reply handled later gets the level-completed
        // title.
        mIsLevelCompleted   = true;
    }

    //-------------------------------------------------------------------------
    public void showGameOverDialogWithoutNextLevelButon(int aCurrentLocalScore, int aLocalTopScore, string aPlayerName)
    {
        // Cleared first so a late reply from an earlier load writes the game-over title.
        mIsLevelCompleted   = false;
        mLocalBestScore     = aLocalTopScore;
        mCurrentScore       = aCurrentLocalScore;
        mLocalPlayerName    = aPlayerName;

        if (mCurrentScore > mLocalBestScore)
        {
            PlayerPrefs.SetInt("LocalTopScore", mCurrentScore);
        }

        // Show Game Over
        mGameOverDialog.SetActive(true);

        // Set Top Player
        LoadTextFromServer aNetLoader = new LoadTextFromServer();
        aNetLoader._mTextLoaderEvent += this.TextLoaded;
        aNetLoader.StartTextLoading("http://scores.example/score/TopTenScore.aspx?mode=1&ecount=10&order=desc&Gamecode=", this);

        GameObject.Find("local_top_score_name").GetComponent<Text>().text = LanguageLoader.get_translation_by_key("Name") + " : " + aPlayerName;
        GameObject.Find("local_top_score").GetComponent<Text>().text = LanguageLoader.get_translation_by_key("Best_Score") + " : " + aLocalTopScore;
        GameObject.Find("local_current_score").GetComponent<Text>().text = LanguageLoader.get_translation_by_key("CurrentScore") + " : " + aCurrentLocalScore;
        GameObject.Find("game_over_title").GetComponent<Text>().text    = LanguageLoader.get_translation_by_key("game_over");
        // Hides the next-level button for this display; this method does not turn it back on.
        GameObject.Find("nextLevelGameOverDlg").SetActive(false);
    }

    //-------------------------------------------------------------------------
    public void TextLoaded(string aText)
    {
        // Turns each line break tag into a single character for Split. For example,
        // "Sam<br/>India<br/>500<br/>" becomes "Sam#India#500#", which splits into Sam, India, 500
        // and an empty last field.
        aText       = aText.Replace("<br/>", "#");

        // A reply of three characters or fewer is ignored, so the global labels keep whatever they
        // showed before.
        if (aText.Length > 3)
        {
            string[]    aNameArray      = aText.Split('#');

            // With fewer than three fields, the statics and labels are left unchanged.
            if (aNameArray.Length < 3)
            {
                return;
            }

            mGlobalPlayerName           = aNameArray[0];
            mGlobalCountryName          = aNameArray[1];
            mGlobalTopScore             = aNameArray[2];

            // Display Details
            GameObject.Find("global_top_score_name").GetComponent<Text>().text  = LanguageLoader.get_translation_by_key("Name") + " : " + mGlobalPlayerName;
            GameObject.Find("global_player_country").GetComponent<Text>().text  = LanguageLoader.get_translation_by_key("CountryName") + " : " + mGlobalCountryName;
            GameObject.Find("global_top_score").GetComponent<Text>().text       = LanguageLoader.get_translation_by_key("Best_Score") + " : " + mGlobalTopScore;

            // The title is rewritten here to match the variant that opened the dialog.
            if (mIsLevelCompleted)
            {
                GameObject.Find("game_over_title").GetComponent<Text>().text    = LanguageLoader.get_translation_by_key("level_completed");
            }
            else
            {
                GameObject.Find("game_over_title").GetComponent<Text>().text    = LanguageLoader.get_translation_by_key("game_over");
            }
        }
    }

    //-------------------------------------------------------------------------
    public void HandleGameOverDialogEvent(int aEventNumber)
    {
        // A number outside 1 to 3 matches no case, so the dialog stays open and no event is
        // raised.
        switch( aEventNumber)
        {
            // Submit Action
            case (int)EGameOverEvents.EActionSubmit:
                mGameOverDialog.SetActive(false);
                _mHandleGameEvent(EGameOverEvents.EActionSubmit);
                // Clearing after the invoke lets each subscription fire once.
                _mHandleGameEvent   = null;
                break;

            // Next Level Action
            case (int)EGameOverEvents.EActionNextLevel:
                mGameOverDialog.SetActive(false);
                _mHandleGameEvent(EGameOverEvents.EActionNextLevel);
                _mHandleGameEvent   = null;
                break;

            // Replay Event
            case (int)EGameOverEvents.EActionReplay:
                mGameOverDialog.SetActive(false);
                _mHandleGameEvent(EGameOverEvents.EActionReplay);
                _mHandleGameEvent   = null;
                break;

        }
    }

    //-------------------------------------------------------------------------
    // Update is called once per frame
    //-------------------------------------------------------------------------
    void Update ()
    {
	
	}
}
