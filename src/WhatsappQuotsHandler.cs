/*
 * Drives a share screen that shows a numbered picture with a quote and a signature. Users swipe
 * between pictures, edit the quote and signature, share a screenshot, and back out. Scene objects
 * are found by name and kept in statics shared by every instance. PlayerPrefs keeps the quote, the
 * last signature text, the image index, the user's name and whether the swipe hint was dismissed.
 * A quote picked from MsgListHandler is applied only after an interstitial ad closes: the ad-close
 * delegate sets a flag, and Update then calls HandleTextSelected. The back button and the Escape
 * key both go through the HandleEscape coroutine, with mIsEscape stopping overlapping runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WhatsappQuotsHandler : MonoBehaviour
{
    /// <summary>
    /// Re-entry guard for HandleEscape: false while it runs and set back to true 0.3 seconds later.
    /// </summary>
    public static bool mIsEscape = true;

    /// <summary>
    /// Threshold in screen pixels, because it is compared with Input.mousePosition; a release 8 px
    /// away on both axes is not a swipe.
    /// </summary>
    private float mDragDistance = 10f;

    private static GameObject mCurrentImage = null;

    private Vector3 mFirstPos;

    private Vector3 mLastPos;

    private static GameObject mNamePopup     = null;

    private static GameObject mSignaturePopupImage = null;

    public static GameObject mWhatsAppQuotes = null;

    public static GameObject mWhatsAppContainer = null;

    public static GameObject mTopImage = null;

    /// <summary>
    /// Current image number, kept between 1 and GamePlayHandler.TOTAL_IMAGES by the navigation
    /// methods and saved under IMAGE_COUNTER.
    /// </summary>
    public static int mImageCounter = 1;

    private string mImgName = string.Empty;

    /// <summary>
    /// PlayerPrefs key for the quote; GetQuotation and Start read it.
    /// </summary>
    public static string PREFEB_MESSAGE = "WHATS_APP_MESSAGE";

    /// <summary>
    /// PlayerPrefs key for the signature text written by HandleSignEdit and restored by Start.
    /// </summary>
    public string PREFEB_LAST_SAVED = "LAST_MESSAGE";

    /// <summary>
    /// Set by the ShowShareCanvas methods so that Start leaves the container visible;
    /// ReturnToJigsaw clears it.
    /// </summary>
    private static bool mIsReturnToJigsaw = false;

    public static bool mIsAnimationRunning = false;

    /// <summary>
    /// Set inside the ad-close delegate and consumed by Update, so the chosen quote is applied in a
    /// later frame rather than inside the ad callback.
    /// </summary>
    private bool            mSetText = false;
    private string[]        mTitleError = {"# Loves $", "Your's #", "With Love - #", "Good Morning $", "Good Night $", "By - #"};

    /// <summary>
    /// Quote received by recordSelected; HandleTextSelected saves and shows it.
    /// </summary>
    private string          mMsg;

    // Buttons ID
    private const int BUTTON_BACK           = 1;
    private const int BUTTON_EDIT_QUOT      = 2;
    private const int BUTTON_EDIT_SIGN      = 3;
    private const int BUTTON_SKIP_NAME      = 4;
    private const int BUTTON_TRUTH_N_DARE   = 5;
    private const int BUTTON_LOVE_CALC      = 6;
    private const int BUTTON_PUZZLE         = 7;
    private const int BUTTON_LOVE_ME_OR_NOT = 8;
    private const int BUTTON_ADD_CONTACT_DETAILS = 9;

    private void Start()
    {
        if (mWhatsAppContainer == null)
        {
            // References are kept in statics and found only when missing, so later instances reuse
            // the object found first.
            mWhatsAppContainer = GameObject.Find("QuotesCanvas");
        }

        // Set The Name on Editfield
        GameObject.Find("YourNameField").GetComponent<InputField>().text = GetYourName();

        mNamePopup = GameObject.Find("NamePopup");

        // GameObject.Find cannot see inactive objects and this popup is hidden just below, so a
        // reference found earlier is kept.
        if (mSignaturePopupImage == null)
        {
            mSignaturePopupImage    = GameObject.Find("SignaturePopupImage");
        }

        mSignaturePopupImage.SetActive(false);

        if (WhatsappQuotsHandler.mWhatsAppQuotes == null)
        {
            WhatsappQuotsHandler.mWhatsAppQuotes    = GameObject.Find("MsgCanvas");
        }

        WhatsappQuotsHandler.mWhatsAppQuotes.SetActive(false);

        // A saved name of one character or fewer counts as none, so the name popup stays open to
        // ask for it.
        if (GetYourName().Length > 1)
        {
            mNamePopup.SetActive(false);
        }

        // Hide the Swipe Bar
        if (SwipeBarHandler.mSwipeGameObject != null)
        {
            SwipeBarHandler.mSwipeGameObject.SetActive(false);
        }

        // Set CropedText
        if (PlayerPrefs.GetString(PREFEB_LAST_SAVED, string.Empty).Length > 0)
        {
            GameObject.Find("CropedNameText").GetComponentInChildren<Text>().text = PlayerPrefs.GetString(PREFEB_LAST_SAVED, string.Empty);
        }
        else
        {
            GameObject.Find("CropedNameText").GetComponentInChildren<Text>().text = string.Empty;
        }

        string aInitText = "Do not let your hearts be troubled. Trust in God; trust also in me.";
        // On first run the default quote is saved, so GetQuotation and later visits show the same
        // text.
        if (PlayerPrefs.GetString(WhatsappQuotsHandler.PREFEB_MESSAGE, string.Empty).Length > 0)
        {
            aInitText = PlayerPrefs.GetString(WhatsappQuotsHandler.PREFEB_MESSAGE, string.Empty);
        }
        else
        {
            PlayerPrefs.SetString(WhatsappQuotsHandler.PREFEB_MESSAGE, aInitText);
        }

        // Set Message Text
        GameObject.Find("upperImageText1").GetComponentInChildren<Text>().text          = aInitText;
        GameObject.Find("upperImageText2").GetComponentInChildren<Text>().text          = aInitText;

        // Show banner
        RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);

        // Restores the last viewed image, starting at 1 when nothing has been saved.
        mImageCounter   = PlayerPrefs.GetInt("IMAGE_COUNTER", 1);

        // When entered through ShowShareCanvas the container stays up; otherwise, if
        // GamePlayHandler.mIsWhatsappEnter is set, the banner and container are hidden until a
        // ShowShareCanvas call.
        if (mIsReturnToJigsaw)
        {
            // Nothing to do.
        }
        else
        {
            // Hide The canvas
            if (GamePlayHandler.mIsWhatsappEnter)
            {
                // Hide the banner
                RequestElnonorAdsFull.GetInstance().HideBannerAd();
                mWhatsAppContainer.SetActive(false);
            }
        }
    }

    //-------------------------------------------------------------------------
    // SHOWS COLLAGE CANVAS
    //-------------------------------------------------------------------------
    public void ShowShareCanvas(int aIndexOfImage, string aQuotes)
    {
        // Set before activation, because activating the container for the first time runs Start,
        // which would otherwise hide it again.
        mIsReturnToJigsaw = true;
        mWhatsAppContainer.SetActive(true);

        // Not range-checked here; SetFirstImage wraps a value above TOTAL_IMAGES back to 1.
        mImageCounter = aIndexOfImage;
        this.SetFirstImage();
        GameObject.Find("upperImageText1").GetComponentInChildren<Text>().text = aQuotes;
        GameObject.Find("upperImageText2").GetComponentInChildren<Text>().text = aQuotes;
    }

    //-------------------------------------------------------------------------
    // SHOWS COLLAGE CANVAS
    //-------------------------------------------------------------------------
    public void ShowShareCanvasDirect(int aIndexOfImage, string aQuotes)
    {
        mIsReturnToJigsaw = true;
        mWhatsAppContainer.SetActive(true);

        mImageCounter = aIndexOfImage;
        this.SetFirstImage();

        GameObject.Find("upperImageText1").GetComponentInChildren<Text>().text = aQuotes;
        GameObject.Find("upperImageText2").GetComponentInChildren<Text>().text = aQuotes;

        // Unlike ShowShareCanvas, this replaces the saved signature text with the saved name.
        GameObject.Find("CropedNameText").GetComponentInChildren<Text>().text = GetYourName();
    }

    //-------------------------------------------------------------------------
    public static WhatsappQuotsHandler GetInstance()
    {
        // Passing true finds the handler even while the container is hidden; the container must
        // have been found by Start first.
        return mWhatsAppContainer.GetComponentInChildren<WhatsappQuotsHandler>(true);
    }

    //-------------------------------------------------------------------------
    public static string GetQuotation()
    {
        // Uses the same default quote as Start, so both report the same text before anything is
        // saved.
        return PlayerPrefs.GetString(PREFEB_MESSAGE, "Do not let your hearts be troubled. Trust in God; trust also in me.");
    }

    //-------------------------------------------------------------------------
    public void GetNames()
    {
        // Play click Sound
        GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EButtonClick);

        if (SwipeBarHandler.mSwipeGameObject != null)
        {
            // The swipe hint comes back only while SwipeHandPrefeb is 0; TouchRelease sets it to 1
            // after the first real swipe.
            if (PlayerPrefs.GetInt("SwipeHandPrefeb", 0) == 0)
            {
                SwipeBarHandler.mSwipeGameObject.SetActive(true);
            }
        }

        string aName = GameObject.Find("YourNameField").GetComponent<InputField>().text;

        // An empty field shows a message and leaves the popup open.
        if (aName == string.Empty)
        {
            AlertHandlerPlugin.GetInstance().showMsg("Please enter name");
            return;
        }

        // Only the first letter is capitalised, so "sam lee" is saved as "Sam lee".
        SetYourName(aName[0].ToString().ToUpper() + aName.Substring(1));

        mNamePopup.SetActive(false);

        GameObject.Find("CropedNameText").GetComponentInChildren<Text>().text = WhatsappQuotsHandler.GetYourName();
    }

    //-------------------------------------------------------------------------
    // SET NEXT IMAGE TO CANVAS
    //-------------------------------------------------------------------------
    public void NextImage()
    {
        if (mTopImage == null)
        {
            mTopImage   = GameObject.Find("upper_image");
        }

        // Turning the image off and on again restarts its Animator, so the change animation plays
        // for each image.
        mTopImage.SetActive(false);
        mTopImage.GetComponent<Animator>().playbackTime = 0;
        mIsAnimationRunning = true;
        mTopImage.SetActive(true);

        mImageCounter++;
        // Wraps forward: from TOTAL_IMAGES the next image is 1.
        if (mImageCounter > GamePlayHandler.TOTAL_IMAGES)
        {
            mImageCounter = 1;
        }
        PlayerPrefs.SetInt("IMAGE_COUNTER", mImageCounter);

        // The image was just activated, so Find sees it here.
        if (GameObject.Find("upper_image").activeSelf)
        {
            // Numbers above 20 are read as PNG files from DownloadImage.mPath; for example, 23
            // reads mPath + "23.png". Numbers from 1 to 20 come from Resources at
            // game_play/images/N. LoadImage resizes the 400x400 placeholder to the file's size,
            // and the sprite rect uses that size.
            if(mImageCounter > 20)
            {
                byte[] aDownloadedData = System.IO.File.ReadAllBytes(DownloadImage.mPath + mImageCounter + ".png");
                Texture2D aTexture = new Texture2D(400, 400, TextureFormat.ARGB32, false);
                aTexture.LoadImage(aDownloadedData);

                mTopImage.GetComponent<Image>().sprite = Sprite.Create(aTexture,
                                               new Rect(0, 0, aTexture.width, aTexture.height), new Vector2(0.5f, 0.5f));
            }
            else{
                // The as-cast yields null when the resource is missing or is not a Texture2D.
                Texture2D aTexture = Resources.Load("game_play/images/" + mImageCounter) as Texture2D;
                mTopImage.GetComponent<Image>().sprite = Sprite.Create(aTexture,
                                                   new Rect(0, 0, aTexture.width, aTexture.height), new Vector2(0.5f, 0.5f));
            }

        }
    }

    //-------------------------------------------------------------------------
    // SET FIRST IMAGE TO CANVAS
    //-------------------------------------------------------------------------
    public void SetFirstImage()
    {
        // Same restart and image loading as NextImage, but the current number is kept. The name
        // popup and swipe hint are also set up for a fresh visit.
        if (mTopImage == null)
        {
            mTopImage   = GameObject.Find("upper_image");
        }
        mTopImage.SetActive(false);
        mTopImage.GetComponent<Animator>().playbackTime = 0;
        mIsAnimationRunning = true;
        mTopImage.SetActive(true);

        if (GetYourName().Length > 1)
        {
            mNamePopup.SetActive(false);
        }
        else
        {
            mNamePopup.SetActive(true);
            GameObject.Find("YourNameText").GetComponent<Text>().text = "Your Signature";
        }

        // The swipe hint is hidden while the name popup is open, so both are not shown at once.
        if (mNamePopup.activeSelf)
        {
            if (SwipeBarHandler.mSwipeGameObject != null)
            {
                SwipeBarHandler.mSwipeGameObject.SetActive(false);
            }
        }
        else
        {
            if (SwipeBarHandler.mSwipeGameObject != null)
            {
                if (PlayerPrefs.GetInt("SwipeHandPrefeb", 0) == 0)
                {
                    SwipeBarHandler.mSwipeGameObject.SetActive(true);
                }
            }
        }

        // Only values above the range wrap, here to 1; the result is saved so the next Start
        // resumes on it.
        if (mImageCounter > GamePlayHandler.TOTAL_IMAGES)
        {
            mImageCounter = 1;
        }
        PlayerPrefs.SetInt("IMAGE_COUNTER", mImageCounter);

        if (GameObject.Find("upper_image").activeSelf)
        {
            if (mImageCounter > 20)
            {
                byte[] aDownloadedData = System.IO.File.ReadAllBytes(DownloadImage.mPath + mImageCounter + ".png");
                Texture2D aTexture      = new Texture2D(400, 400, TextureFormat.ARGB32, false);
                aTexture.LoadImage(aDownloadedData);

                mTopImage.GetComponent<Image>().sprite = Sprite.Create(aTexture,
                                               new Rect(0, 0, aTexture.width, aTexture.height), new Vector2(0.5f, 0.5f));
            }

            else
            {
                Texture2D aTexture = Resources.Load("game_play/images/" + mImageCounter) as Texture2D;
                mTopImage.GetComponent<Image>().sprite = Sprite.Create(aTexture,
                                                   new Rect(0, 0, aTexture.width, aTexture.height), new Vector2(0.5f, 0.5f));
            }
        }
    }

    //-------------------------------------------------------------------------
    // SET PREVIOUS IMAGE TO CANVAS
    //-------------------------------------------------------------------------
    public void PreviousImage()
    {
        if (mTopImage == null)
        {
            mTopImage = GameObject.Find("upper_image");
        }

        mTopImage.SetActive(false);
        mTopImage.GetComponent<Animator>().playbackTime = 0;
        mIsAnimationRunning = true;
        mTopImage.SetActive(true);

        // Wraps backward: from 1 the previous image is TOTAL_IMAGES.
        mImageCounter--;
        if (mImageCounter < 1)
        {
            mImageCounter = GamePlayHandler.TOTAL_IMAGES;
        }
        PlayerPrefs.SetInt("IMAGE_COUNTER", mImageCounter);

        if (GameObject.Find("upper_image").activeSelf)
        {
            if (mImageCounter > 20)
            {
                byte[] aDownloadedData = System.IO.File.ReadAllBytes(DownloadImage.mPath + mImageCounter + ".png");
                Texture2D aTexture = new Texture2D(400, 400, TextureFormat.ARGB32, false);
                aTexture.LoadImage(aDownloadedData);

                mTopImage.GetComponent<Image>().sprite = Sprite.Create(aTexture,
                                               new Rect(0, 0, aTexture.width, aTexture.height), new Vector2(0.5f, 0.5f));
            }
            else
            {
                Texture2D aTexture = Resources.Load("game_play/images/" + mImageCounter) as Texture2D;
                mTopImage.GetComponent<Image>().sprite = Sprite.Create(aTexture,
                                                   new Rect(0, 0, aTexture.width, aTexture.height), new Vector2(0.5f, 0.5f));
            }
        }
    }

    //-------------------------------------------------------------------------
    // OBSERVE DRAG EVENT OF IMAGE
    //-------------------------------------------------------------------------
    public void TouchBegin(GameObject aObj)
    {
        // Start point of a possible swipe; TouchRelease measures from it.
        mFirstPos = Input.mousePosition;
    }

    //-------------------------------------------------------------------------
    public void Dragged()
    {
        // While an image is tracked, the start point follows the pointer, so the swipe is measured
        // from the latest drag position.
        if (mCurrentImage != null)
        {
            mFirstPos = Input.mousePosition;
        }
    }

    //-------------------------------------------------------------------------
    public void TouchRelease()
    {
        mLastPos = Input.mousePosition;

        // Movement beyond mDragDistance on either axis counts as a swipe; anything smaller is
        // ignored.
        if (Mathf.Abs(mLastPos.x - mFirstPos.x) > mDragDistance || Mathf.Abs(mLastPos.y - mFirstPos.y) > mDragDistance)
        {
            // Play click Sound
            GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EImageSwipe);

            if (SwipeBarHandler.mSwipeGameObject.activeSelf)
            {
                if (PlayerPrefs.GetInt("SwipeHandPrefeb", 0) == 0)
                {
                    // The first real swipe dismisses the hint permanently through the saved flag.
                    PlayerPrefs.SetInt("SwipeHandPrefeb", 1);
                    SwipeBarHandler.mSwipeGameObject.SetActive(false);
                }
            }

            // The larger axis decides the direction: right or up goes to the next image, left or
            // down to the previous one. For example, from (100,200) to (180,230) gives dx 80
            // against dy 30, rightward, so NextImage runs. A tie goes to the vertical branch.
            if (Mathf.Abs(mLastPos.x - mFirstPos.x) > Mathf.Abs(mLastPos.y - mFirstPos.y))
            {
                if (mLastPos.x > mFirstPos.x)
                {
                    this.NextImage();
                }
                else
                {
                    this.PreviousImage();
                }
            }
            else
            {
                if (mLastPos.y > mFirstPos.y)
                {
                    this.NextImage();
                }
                else
                {
                    this.PreviousImage();
                }
            }
        }

        // Cleared on each release, so Dragged does not move the start point until an image is
        // tracked again.
        mCurrentImage   = null;
    }

    //-------------------------------------------------------------------------
    public void HandleSignEdit(Text aText)
    {
        GameObject.Find("CropedNameText").GetComponentInChildren<Text>().text   = aText.text;
        mSignaturePopupImage.SetActive(false);
        // Saved so Start shows this signature text on the next visit.
        PlayerPrefs.SetString(PREFEB_LAST_SAVED, aText.text);
    }

    //-------------------------------------------------------------------------
    IEnumerator ShareSS()
    {
        // The screenshot is taken half a second after ShareImage is called.
        yield return new WaitForSeconds(0.5f);
        GameObject.Find("ShareButton").GetComponent<ScreenshotHandler>().Screenshot();
    }

    //-------------------------------------------------------------------------
    public void ShareImage()
    {
        StartCoroutine(ShareSS());
    }

    //-------------------------------------------------------------------------
    IEnumerator HandleEscape()
    {
        // Closes one layer per press, in this order: the quote list, then both popups together,
        // then the signature popup alone, and only then leaves the screen.
        mIsEscape = false;

        // Hide Message selector
        if (mWhatsAppQuotes.activeSelf)
        {
            mWhatsAppQuotes.SetActive(false);
        }
        else
        {
            // Hide popup
            if (mNamePopup.activeSelf && mSignaturePopupImage.activeSelf)
            {
                mSignaturePopupImage.SetActive(false);
                mNamePopup.SetActive(false);
            }
            else if (mSignaturePopupImage.activeSelf)
            {
                mSignaturePopupImage.SetActive(false);
            }
            else
            {
                if (GamePlayHandler.mIsWhatsappEnter)
                {
                    // Leaving waits for the interstitial to close; ReturnToJigsaw starts from that
                    // close handler.
                    RequestElnonorAdsFull._mClosedAd += delegate {

                        StartCoroutine(ReturnToJigsaw());
                    };

                    RequestElnonorAdsFull.GetInstance().ShowInterstitial();
                }
                else
                {
                    // Leaving for the main menu sets GamePlayHandler.mIsWhatsappEnter and
                    // re-enables escape before the scene changes.
                    mIsEscape = true;
                    GamePlayHandler.mIsWhatsappEnter = true;
                    Application.LoadLevel("Main_Menu_Scene");
                }
            }
        }

        // Update uses GetKey, which is true on every frame the key is held, so this lockout stops
        // one press from starting several escapes.
        yield return new WaitForSeconds(0.3f);
        mIsEscape = true;
    }

    //-------------------------------------------------------------------------
    IEnumerator ReturnToJigsaw()
    {
        // Switches to landscape, then restores the banner and clears the flags. After a further
        // 0.15 seconds it hands control to GamePlayHandler.CallBackShare.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        yield return new WaitForSeconds(0.0001f);
        RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);
        GamePlayHandler.mIsWhatsappEnter = false;
        // Cleared so a later Start hides the container again.
        mIsReturnToJigsaw = false;
        yield return new WaitForSeconds(0.15f);
        GameObject.Find("GameCanvas").GetComponent<GamePlayHandler>().CallBackShare();
        // Hidden last, because deactivating the object running this coroutine would stop it.
        mWhatsAppContainer.SetActive(false);
    }

    //-------------------------------------------------------------------------
    public void recordSelected(string aData)
    {
        // The quote is not applied here: the ad-close delegate stores it and raises mSetText for
        // Update.
        RequestElnonorAdsFull._mClosedAd += delegate {

            mMsg = aData;
            mSetText = true;
        };

        RequestElnonorAdsFull.GetInstance().ShowInterstitial();
    }

    //-------------------------------------------------------------------------
    public void HandleTextSelected()
    {
        // Unsubscribes so later selections do not trigger more ads. BUTTON_EDIT_QUOT subscribes
        // again each time it is clicked, once.
        MsgListHandler._mSelectionOfRecord  -= recordSelected;
        // Saved before the labels are updated, so the next Start and GetQuotation return it.
        PlayerPrefs.SetString(WhatsappQuotsHandler.PREFEB_MESSAGE, mMsg);
        mWhatsAppQuotes.SetActive(false);

        // Leaves the labels as they are when no quote was received.
        if (mMsg != null)
        {
            GameObject.Find("upperImageText1").GetComponentInChildren<Text>().text = mMsg;
            GameObject.Find("upperImageText2").GetComponentInChildren<Text>().text = mMsg;
        }
    }

    //-------------------------------------------------------------------------
    public void ButtonClicked(int aButtonId)
    {
        // Play click Sound
        GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EButtonClick);

        switch (aButtonId)
        {
            case BUTTON_BACK:
                // Uses the same re-entry guard as the Escape key.
                if (mIsEscape)
                {
                    StartCoroutine(HandleEscape());
                }
                break;

            case BUTTON_EDIT_QUOT:
                mWhatsAppQuotes.SetActive(true);
                // Removed first, since a list closed with back leaves the subscription in place.
                MsgListHandler._mSelectionOfRecord  -= recordSelected;
                MsgListHandler._mSelectionOfRecord  += recordSelected;
                break;

            case BUTTON_EDIT_SIGN:
                // Hide SH
                if (SwipeBarHandler.mSwipeGameObject != null)
                {
                    SwipeBarHandler.mSwipeGameObject.SetActive(false);
                }

                // Opens the name popup filled with the current name; GetNames saves the edit.
                mNamePopup.SetActive(true);
                GameObject.Find("YourNameText").GetComponent<Text>().text = "Edit Signature";
                GameObject.Find("YourNameField").GetComponent<InputField>().text = GetYourName();
                break;

            case BUTTON_SKIP_NAME:
                mNamePopup.SetActive(false);
                if (SwipeBarHandler.mSwipeGameObject != null)
                {
                    if (PlayerPrefs.GetInt("SwipeHandPrefeb", 0) == 0)
                    {
                        SwipeBarHandler.mSwipeGameObject.SetActive(true);
                    }
                }
                break;

            // Same as BUTTON_EDIT_SIGN, except that the swipe hint is left as it is.
            case BUTTON_ADD_CONTACT_DETAILS:
                mNamePopup.SetActive(true);
                GameObject.Find("YourNameText").GetComponent<Text>().text = "Edit Signature";
                GameObject.Find("YourNameField").GetComponent<InputField>().text = GetYourName();
                break;

            default:

                break;
        }
    }

    //-------------------------------------------------------------------------
    private void ChangeImage(string aGameObjectName, string aFileWithPath)
    {
        // Loads a texture from Resources and puts it on the first Image found under the named
        // object.
        Texture2D aTexture = Resources.Load(aFileWithPath) as Texture2D;
        GameObject.Find(aGameObjectName).GetComponentInChildren<Image>().sprite = Sprite.Create(aTexture,
                                               new Rect(0, 0, aTexture.width, aTexture.height), new Vector2(0.5f, 0.5f));
    }

    //-------------------------------------------------------------------------
    private void Update()
    {
        // GetKey stays true while the key is held; mIsEscape lets only one HandleEscape run at a
        // time.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (mIsEscape)
            {
                StartCoroutine(HandleEscape());
            }
        }

        // Applies a quote stored by the ad-close delegate, once per flag.
        if (mSetText)
        {
            mSetText    = false;
            HandleTextSelected();
        }
    }

    //-------------------------------------------------------------------------
    public static void SetYourName(string aName)
    {
        // The name is stored under YourNamePrefeb; Start, SetFirstImage and the edit buttons read
        // it back through GetYourName.
        PlayerPrefs.SetString("YourNamePrefeb", aName);
    }

    //-------------------------------------------------------------------------
    public static string GetYourName()
    {
        return PlayerPrefs.GetString("YourNamePrefeb", string.Empty);
    }

    //-------------------------------------------------------------------------
    public static void SetPartnerName(string aName)
    {
        // Stored under its own key, separate from the user's name.
        PlayerPrefs.SetString("PartnerNamePrefeb", aName);
    }

    //-------------------------------------------------------------------------
    public static string GetPartnerName()
    {
        return PlayerPrefs.GetString("PartnerNamePrefeb", string.Empty);
    }
}
