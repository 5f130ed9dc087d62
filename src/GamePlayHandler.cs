/*
 * Runs a sliding and swapping tile puzzle scene in Unity. It persists the chosen pattern (classic
 * scatter, switch or slider), clock mode, grid size and image in PlayerPrefs, cuts the image into
 * square sprites laid over tile slots, and judges placement by whether a piece's position lies
 * inside a slot's BoxCollider2D. Images numbered up to 20 load from Resources and higher numbers
 * load from PNG files under the persistent data path. PlayButtonClicked builds a round,
 * StartCutTiles shows a preview, and then ResetJigsawImagePos or ResetSwitchImagePos scatters the
 * pieces and starts the clock; GetObjOnTouch, MoveImage and ReleaseImage then drag pieces and test
 * for completion. Round endings pass through static event callbacks that set static flags, which
 * Update polls, while mIsStopShuffle locks input during every transition.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class GamePlayHandler : MonoBehaviour
{
    /// <summary>
    /// ButtonClicked switches on these ids, so the int a UI button passes must equal the matching
    /// constant.
    /// </summary>
    private const int BUTTON_BACK = 1;
    private const int BUTTON_PREVIEW_IMAGE = 2;
    private const int BUTTON_MENU = 3;
    private const int BUTTON_HOME = 4;
    private const int BUTTON_REFRESH = 5;
    private const int BUTTON_SELECTION = 6;
    private const int BUTTON_HELP_SKIP = 7;
    private const int BUTTON_SHARE = 8;
    private const int BUTTON_NEXT = 9;
    private const int BUTTON_SHARE_DIRECT = 10;


    /// <summary>
    /// Each panel is looked up by name in InitializeStart and stays null until that coroutine has
    /// run.
    /// </summary>
    private GameObject mMenuPanel;
    private GameObject mCurrentImage;
    private GameObject mPreviewImage;
    private GameObject mImageSelectionCanvas;
    private GameObject mGameOverAnimImage;
    private GameObject mGameOverPopup;
    private GameObject mModeCanvas;
    private GameObject mShareCanvas;
    private GameObject mSelectedImage;
    private GameObject mArrowPanel;
    private GameObject mNewImagesMsgPanel;
    /// <summary>
    /// mTimerCoroutine holds the countdown (TimerCounter), used in time mode, and mTimeCoroutine
    /// the count-up clock (TimeCounter), used in the other modes. Both are created once and reused,
    /// so a StartCoroutine after a StopCoroutine resumes the same iterator at its last yield rather
    /// than starting it over.
    /// </summary>
    private IEnumerator mTimerCoroutine;
    private IEnumerator mTimeCoroutine;

    private bool mIsSelected;
    /// <summary>
    /// True while pieces are being cut, previewed, scattered or a completion is being handled;
    /// touch, drag, release and button handlers return early while it is set.
    /// </summary>
    private bool mIsStopShuffle;
    private int NEW_IMAGES;
    /// <summary>
    /// Holds the six layout roots Grid_2 through Grid_7, so the layout for grid size n sits at
    /// index n - 2.
    /// </summary>
    private GameObject[] mGrid = new GameObject[6];
    /// <summary>
    /// mTotalMoves is the move limit in move mode; mTimeSecond and mTimeMinute make up the count-up
    /// clock shown by TimeCounter.
    /// </summary>
    private int mMovesCounter;
    private int mTotalMoves;
    private int mTimeSecond;
    private int mTimeMinute;

    /// <summary>
    /// World position of the dragged piece when the touch began; ReleaseImage sends a piece back
    /// here, or moves a displaced piece here.
    /// </summary>
    private Vector3 mImagePos = Vector3.zero;
    /// <summary>
    /// Swipe start and end on the image selection screen. An x of 0 in mFirstPos marks that no
    /// swipe is in progress.
    /// </summary>
    private Vector3 mFirstPos = Vector3.zero;
    private Vector3 mLastPos = Vector3.zero;

    /// <summary>
    /// Cycles 1 to 4 in SetDownloadAppButton to choose which pair of images and labels the two
    /// buttons show.
    /// </summary>
    private int mAdButtonCount;
    /// <summary>
    /// Guards against starting a clock coroutine twice. Every start site checks that it is false
    /// first, and every stop site clears it.
    /// </summary>
    private bool mIsTimer = true;
    /// <summary>
    /// Debounce for HandleEscape, which clears it and sets it again after 0.3 s, because Update
    /// sees a held Escape key on every frame.
    /// </summary>
    private bool mIsEscape = true;
    /// <summary>
    /// Pointer travel in pixels, on either axis, that a selection swipe must exceed to count.
    /// </summary>
    private float mDragDistance = 10;

    /// <summary>
    /// Both are recomputed in PlayButtonClicked from the saved grid size; GetRowAndCol and
    /// CanAddCell depend on GRID_SIZE being current.
    /// </summary>
    private int TOTAL_TILES = 4;
    private int GRID_SIZE = 4;
    private int IMG_PREVIEW_TIME = 5;

    /// <summary>
    /// One-based image number. Values 1 to 20 are built-in Resources images, and higher values name
    /// PNG files on disk.
    /// </summary>
    private int mCurrImg = 1;

    /// <summary>
    /// mTiles holds the slots Tile_i and mImages the pieces Img_i of the active layout. Piece i is
    /// in place when it lies inside slot i.
    /// </summary>
    private ArrayList mTiles = new ArrayList();
    private ArrayList mImages = new ArrayList();

    /// <summary>
    /// Parallel lists rebuilt by SetIndImageExist: entry k records that slot mTilesInd[k] contains
    /// piece mImagesInd[k].
    /// </summary>
    private ArrayList mTilesInd = new ArrayList();
    private ArrayList mImagesInd = new ArrayList();

    public static bool mIsWhatsappEnter = true;

    /// <summary>
    /// Set from ad-closed callbacks and read and cleared by Update, so the follow-up UI work runs
    /// in the frame loop.
    /// </summary>
    public static bool mIsCallGameOver;
    public static bool mIsGameCompleted;

    /// <summary>
    /// Countdown seconds in time mode. The value -2 means idle; TimerCounter leaves -1 behind when
    /// it runs out, and Update turns that into one game over and resets it to -2.
    /// </summary>
    private int mTotalTimerSec = -2;
    /// <summary>
    /// Built-in count of 20 plus the number of PNG files on disk, e.g. 3 files give 23. Being
    /// static, the value carries over to later loads of this scene.
    /// </summary>
    public static int TOTAL_IMAGES = 20;


    /// <summary>
    /// Index of the piece hidden in the slider pattern, whose slot is the blank; -1 in the other
    /// patterns.
    /// </summary>
    private int mRandomSliderImage = -1;
    /// <summary>
    /// mEmptyTileIndex is the slot the slider blank occupies; mExistTileIndex is the slot the
    /// dragged piece was in when it was touched.
    /// </summary>
    private int mEmptyTileIndex = -1;
    private int mExistTileIndex = -1;
    private string mQuot = string.Empty;

    /// <summary>
    /// The saved mode values 1, 2 and 3 map to these in OnModeValueChange.
    /// </summary>
    private enum EActiveModes
    {
        EClassicMode = 0,
        ETimeMode = 1,
        EMoveMode = 2,
    }

    /// <summary>
    /// The saved play-mode values 1 and 2 map to the first two; GetPattern maps any other value to
    /// ESlider.
    /// </summary>
    private enum EPatterns
    {
        EClassic = 0,
        ESwitch = 1,
        ESlider = 2,
    }

    private EActiveModes mCurrentActiveMode;
    private EPatterns mCurrentPattern;

    // Use this for initialization
    void Start()
    {
        // Hides the banner, then runs setup as a coroutine.
        RequestElnonorAdsFull.GetInstance().HideBannerAd();
        StartCoroutine(InitializeStart());
    }

    private IEnumerator InitializeStart()
    {
        // Must be set before the Directory.GetFiles call below and before any PNG read, since
        // every disk image path is built from it.
        DownloadImage.mPath = Application.persistentDataPath + "/Images/";

        // Calling an iterator method only creates the iterator; nothing runs until StartCoroutine.
        mTimeCoroutine = TimeCounter();
        mTimerCoroutine = TimerCounter();
        // GameObject.Find skips inactive objects, so each panel is located first and hidden
        // afterwards; reversing the order would make Find return null.
        mShareCanvas = GameObject.Find("ShareCanvas");
        mShareCanvas.SetActive(false);
        mGameOverPopup = GameObject.Find("GameOverPopup");
        mGameOverPopup.SetActive(false);
        mGameOverAnimImage = GameObject.Find("GameOverImage");
        mGameOverAnimImage.SetActive(false);
        mPreviewImage = GameObject.Find("PreviewImage");
        mPreviewImage.SetActive(false);
        // The help overlay stays hidden once BUTTON_HELP_SKIP has stored the flag.
        if (PlayerPrefs.GetInt("HelpPrefeb", 0) == 1)
        {
            GameObject.Find("HelpImage").SetActive(false);
        }
        mSelectedImage = GameObject.Find("SelectedImage");

        mArrowPanel = GameObject.Find("ArrowPanel");
        // The swipe hint stays hidden after the first swipe that counted, which stores this flag.
        if (PlayerPrefs.GetInt("ShowArrowPrefeb", 0) == 1)
        {
            mArrowPanel.SetActive(false);
        }

        mImageSelectionCanvas = GameObject.Find("ImageSelectionCanvas");

        mNewImagesMsgPanel = GameObject.Find("NewImagesMsgPanel");
        mNewImagesMsgPanel.SetActive(false);

        mImageSelectionCanvas.SetActive(false);
        mMenuPanel = GameObject.Find("MenuPanel");
        mMenuPanel.SetActive(false);
        SetDownloadAppButton();

        // Directory.GetFiles throws if the Images folder does not exist. With no PNG files,
        // TOTAL_IMAGES keeps its earlier value.
        int localDiskImages = Directory.GetFiles(DownloadImage.mPath, "*.png").Length;
        if (localDiskImages > 0)
        {
            TOTAL_IMAGES = 20 + localDiskImages;
        }
        mCurrImg = GetLastPlayedImage();
        // Restores the highlighted pattern button and rebuilds the 2x2 demo for the saved play
        // mode.
        StartCoroutine(ChangePlayModeImage());

        mModeCanvas = GameObject.Find("ModeCanvas");

        // Layouts are found while still active and then hidden; PlayButtonClicked later activates
        // only the one that matches the grid size.
        for (int i = 0; i < mGrid.Length; i++)
        {
            mGrid[i] = GameObject.Find("Grid_" + (i + 2));
            mGrid[i].SetActive(false);
        }
        yield return new WaitForSeconds(0.0001f);
    }

    public void TouchBeginSelection()
    {
        mFirstPos = Input.mousePosition;
    }

    /// <summary>
    /// Updates the end point only while a swipe has started, meaning mFirstPos was set on
    /// touch-down.
    /// </summary>
    public void DraggedSelection()
    {
        if (mFirstPos.x != 0)
        {
            mLastPos = Input.mousePosition;
        }
    }

    /// <summary>
    /// The larger axis of travel decides the direction: right or up goes to the next image, left or
    /// down to the previous one. Example: start (100,200), end (180,230) gives dx 80 &gt; 10 and 80
    /// &gt; 30, so NextImage runs. Travel of 10 px or less on both axes counts as a tap and is
    /// ignored.
    /// </summary>
    public void TouchReleaseSelection()
    {
        mLastPos = Input.mousePosition;
        if (Mathf.Abs(mLastPos.x - mFirstPos.x) > mDragDistance || Mathf.Abs(mLastPos.y - mFirstPos.y) > mDragDistance)
        {
            GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EImageSwipe);
            if (Mathf.Abs(mLastPos.x - mFirstPos.x) > Mathf.Abs(mLastPos.y - mFirstPos.y))
            {
                if (mLastPos.x > mFirstPos.x)
                {
                    NextImage();
                }
                else
                {
                    PreviousImage();
                }
            }
            else
            {
                if (mLastPos.y > mFirstPos.y)
                {
                    NextImage();
                }
                else
                {
                    PreviousImage();
                }
            }
            if (PlayerPrefs.GetInt("ShowArrowPrefeb", 0) == 0)
            {
                PlayerPrefs.SetInt("ShowArrowPrefeb", 1);
                mArrowPanel.SetActive(false);
            }
        }
        // Marks the swipe as finished so DraggedSelection stops updating until the next
        // touch-down.
        mFirstPos = Vector3.zero;
    }

    /// <summary>
    /// Steps back, wrapping from 1 to TOTAL_IMAGES.
    /// </summary>
    public void PreviousImage()
    {
        mSelectedImage.SetActive(false);
        mCurrImg--;

        if (mCurrImg < 1)
        {
            mCurrImg = TOTAL_IMAGES;
        }
        SetSelectedImage();
    }

    /// <summary>
    /// Steps forward, wrapping from TOTAL_IMAGES to 1.
    /// </summary>
    public void NextImage()
    {
        mSelectedImage.SetActive(false);
        mCurrImg++;
        if (mCurrImg > TOTAL_IMAGES)
        {
            mCurrImg = 1;
        }
        SetSelectedImage();
    }

    /// <summary>
    /// Shows mCurrImg in the selection view and writes a counter such as "05/23". When the PNG for
    /// a number above 20 is missing, it steps mCurrImg down by one and retries, so it settles on
    /// the nearest lower existing file or on built-in image 20.
    /// </summary>
    private void SetSelectedImage()
    {
        mSelectedImage.SetActive(true);
        GameObject.Find("ImageNoText").GetComponent<Text>().text = mCurrImg.ToString("00") + "/" + TOTAL_IMAGES;
        if (mCurrImg > 20)
        {
            if (File.Exists(DownloadImage.mPath + mCurrImg + ".png"))
            {
                byte[] pngBytes = File.ReadAllBytes(DownloadImage.mPath + mCurrImg + ".png");
                // LoadImage replaces the texture's size with the PNG's own dimensions, so the
                // 400x400 passed here is only an initial value.
                Texture2D texture = new Texture2D(400, 400, TextureFormat.RGBA32, false);
                texture.LoadImage(pngBytes);
                mSelectedImage.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            else
            {
                mCurrImg--;
                SetSelectedImage();
            }
        }
        else
        {
            Texture2D texture = Resources.Load("game_play/images/" + mCurrImg) as Texture2D;
            mSelectedImage.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }

    /// <summary>
    /// Converts a row-major index into (row, column), stored in x and y. Example: GRID_SIZE 4 and
    /// index 6 give (1, 2).
    /// </summary>
    private Vector2 GetRowAndCol(int aIndex)
    {
        Vector2 currentCell = new Vector2(1, 1);
        currentCell.x = aIndex / GRID_SIZE;
        currentCell.y = aIndex % GRID_SIZE;
        return currentCell;
    }

    /// <summary>
    /// Returns true when the blank slot is directly above, below, left or right of the source slot.
    /// The table holds r*GRID_SIZE + c, so each test compares plain indices. A difference of
    /// ±GRID_SIZE is a vertical neighbour; ±1 counts only within the same row, so in a 4x4 grid
    /// slot 3 and slot 4 are not adjacent.
    /// </summary>
    private bool CanAddCell(int aSourceInd, int aDestinationEmptyIndex)
    {
        int[,] gridCells = new int[GRID_SIZE, GRID_SIZE];
        int num = 0;

        for (int i = 0; i < GRID_SIZE; i++)
        {
            for (int j = 0; j < GRID_SIZE; j++)
            {
                gridCells[i, j] = num++;
            }
        }

        Vector2 sourceCell = GetRowAndCol(aSourceInd);
        Vector2 emptyCell = GetRowAndCol(aDestinationEmptyIndex);

        if (gridCells[(int)emptyCell.x, (int)emptyCell.y] == gridCells[(int)sourceCell.x, (int)sourceCell.y] - GRID_SIZE)
        {
            return true;
        }
        else if (gridCells[(int)emptyCell.x, (int)emptyCell.y] == gridCells[(int)sourceCell.x, (int)sourceCell.y] + GRID_SIZE)
        {
            return true;
        }
        else if (gridCells[(int)emptyCell.x, (int)emptyCell.y] == gridCells[(int)sourceCell.x, (int)sourceCell.y] + 1 && emptyCell.x == sourceCell.x)
        {
            return true;
        }
        else if (gridCells[(int)emptyCell.x, (int)emptyCell.y] == gridCells[(int)sourceCell.x, (int)sourceCell.y] - 1 && emptyCell.x == sourceCell.x)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Resets all three pattern buttons to their unselected art, then highlights the saved one. A
    /// saved value of 1 means classic, 2 means switch and any other value means slide.
    /// </summary>
    private IEnumerator ChangePlayModeImage()
    {
        ChangeImage("ClassicButton", "Buttons/mode-classic");
        ChangeImage("SwitchButton", "Buttons/mode-swich");
        ChangeImage("SlideButton", "Buttons/mode-slide");

        if (GetPlayMode() == 1)
        {
            ChangeImage("ClassicButton", "Buttons/play-classic");
            CutImageForPattern(false, false);
        }
        else if (GetPlayMode() == 2)
        {
            ChangeImage("SwitchButton", "Buttons/play-switch");
            CutImageForPattern(false, true);
        }
        else
        {
            ChangeImage("SlideButton", "Buttons/play-slide");
            CutImageForPattern(true, false);
        }
        yield return new WaitForSeconds(0.0001f);
    }

    /// <summary>
    /// Builds the 2x2 demo on PatternImg_0 to PatternImg_3. It reads the image number from
    /// PlayerPrefs rather than from mCurrImg.
    /// </summary>
    private void CutImageForPattern(bool aIsSlide, bool aIsSwitch)
    {
        Texture2D texture;
        if (GetLastPlayedImage() > 20)
        {
            byte[] pngBytes = File.ReadAllBytes(DownloadImage.mPath + GetLastPlayedImage() + ".png");
            texture = new Texture2D(450, 450, TextureFormat.RGBA32, false);
            texture.LoadImage(pngBytes);
        }
        else
        {
            texture = Resources.Load("game_play/images/" + GetLastPlayedImage()) as Texture2D;
        }
        // GetSlices indexes rows from the bottom of the texture. This loop reverses the rows so
        // that newImgs[col, 0] is the top row. In the 2x2 case, imgs[*, 1], the upper half,
        // becomes row 0.
        Texture2D[,] imgs = GetSlices(texture, 2);

        Texture2D[,] newImgs = new Texture2D[2, 2];
        int row = 0;

        for (int i = (2 - 1); i >= 0; i--)
        {
            for (int j = 0; j < 2; j++)
            {
                newImgs[j, row] = imgs[j, i];
            }
            row++;
        }

        // Undoes the previous call: restores opacity, removes both animators and puts the two
        // animated images back at fixed x positions, so a new animation always starts from the
        // same layout.
        int num = 0;
        GameObject.Find("PatternImg_" + 2).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        DestroyImmediate(GameObject.Find("PatternImg_" + 3).GetComponent<Animator>());
        DestroyImmediate(GameObject.Find("PatternImg_" + 2).GetComponent<Animator>());

        Vector2 tempPos = GameObject.Find("PatternImg_" + 3).GetComponent<RectTransform>().anchoredPosition;
        tempPos.x = 288;
        GameObject.Find("PatternImg_" + 3).GetComponent<RectTransform>().anchoredPosition = tempPos;
        tempPos = GameObject.Find("PatternImg_" + 2).GetComponent<RectTransform>().anchoredPosition;
        tempPos.x = 103;
        GameObject.Find("PatternImg_" + 2).GetComponent<RectTransform>().anchoredPosition = tempPos;

        // num runs 0 to 3 row by row, top row first, matching the PatternImg names.
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                GameObject.Find("PatternImg_" + num).GetComponent<Image>().sprite = Sprite.Create(newImgs[j, i], new Rect(0, 0, newImgs[j, i].width, newImgs[j, i].height), new Vector2(0.5f, 0.5f));
                num++;
            }
        }

        // Slide: PatternImg_3 gets the slide animation and is drawn on top, while PatternImg_2 is
        // made fully transparent (alpha 0). Switch: PatternImg_3 and PatternImg_2 get paired
        // controllers. Classic adds no animator.
        if (aIsSlide)
        {
            GameObject.Find("PatternImg_" + 3).AddComponent<Animator>();
            GameObject.Find("PatternImg_" + 3).transform.SetAsLastSibling();
            GameObject.Find("PatternImg_" + 3).GetComponent<Animator>().runtimeAnimatorController = Resources.Load("animations/SlideMode") as RuntimeAnimatorController;
            GameObject.Find("PatternImg_" + 2).GetComponent<Image>().color = new Color32(255, 255, 255, 0);
        }
        else if (aIsSwitch)
        {
            GameObject.Find("PatternImg_" + 3).AddComponent<Animator>();
            GameObject.Find("PatternImg_" + 3).transform.SetAsLastSibling();
            GameObject.Find("PatternImg_" + 3).GetComponent<Animator>().runtimeAnimatorController = Resources.Load("animations/SwitchMode_1") as RuntimeAnimatorController;
            GameObject.Find("PatternImg_" + 2).AddComponent<Animator>();
            GameObject.Find("PatternImg_" + 2).GetComponent<Animator>().runtimeAnimatorController = Resources.Load("animations/SwitchMode_2") as RuntimeAnimatorController;
        }
    }

    /// <summary>
    /// Tapping a pattern other than the saved one only saves it and refreshes the demo. Tapping the
    /// already saved pattern opens image selection. mCurrentPattern is updated on both paths.
    /// </summary>
    public void GetPattern(int aPatternNo)
    {
        if (aPatternNo == 1)
        {
            mCurrentPattern = EPatterns.EClassic;
        }
        else if (aPatternNo == 2)
        {
            mCurrentPattern = EPatterns.ESwitch;
        }
        else
        {
            mCurrentPattern = EPatterns.ESlider;
        }
        if (GetPlayMode() != aPatternNo)
        {
            SetPlayMode(aPatternNo);
            StartCoroutine(ChangePlayModeImage());
        }
        else
        {
            GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EButtonClick);
            mImageSelectionCanvas.SetActive(true);

            // When new images were reported, shows a message once, clears the count and jumps the
            // last played image to the highest number. Example: 4 PNG files give TOTAL_IMAGES 24,
            // and image 24 is selected.
            if (DownloadImage.GetNewImagesCount() != 0)
            {
                mNewImagesMsgPanel.SetActive(true);
                if (DownloadImage.GetNewImagesCount() == 1)
                {
                    GameObject.Find("NewImagesText").GetComponent<Text>().text = "Hurray! We have added one puzzle. Keep on playing we are regularly updating this game.";
                }
                else
                {
                    GameObject.Find("NewImagesText").GetComponent<Text>().text = "Hurray! We have added " + DownloadImage.GetNewImagesCount() + " puzzles. Keep on playing we are regularly updating this game.";
                }
                DownloadImage.SetNewImagesCount(0);
                NEW_IMAGES = 0;
                int localDiskImages = Directory.GetFiles(DownloadImage.mPath, "*.png").Length;
                int totImgs = 20 + localDiskImages;
                TOTAL_IMAGES = totImgs;
                SetLastPlayedImage(totImgs);
            }
            else
            {
                // With no new images, only the total is refreshed; without any PNG files it stays
                // as it was.
                int localDiskImages = Directory.GetFiles(DownloadImage.mPath, "*.png").Length;
                if (localDiskImages > 0)
                {
                    TOTAL_IMAGES = 20 + localDiskImages;
                }
            }
            mCurrImg = GetLastPlayedImage();
            SetSelectedImage();
            mModeCanvas.SetActive(false);
            GameObject.Find("ImageNoText").GetComponent<Text>().text = mCurrImg.ToString("00") + "/" + TOTAL_IMAGES;
            // Restores the grid slider and its label from the saved size before the mode toggles
            // are applied.
            int selValue = GetGridSize();
            GameObject.Find("SliderValueText").GetComponent<Text>().text = "GRID : " + selValue + "x" + selValue;
            GameObject.Find("GridSlider").GetComponent<Slider>().value = selValue;
            // Reapplies the saved mode, which also runs OnGridValueChanged. That raises the slider
            // minimum to 3 for the slider pattern before the value is read back and saved.
            OnModeValueChange(GetMode());
            RequestElnonorAdsFull.GetInstance().HideBannerAd();
        }
    }

    /// <summary>
    /// Saves the toggle and lights only its background. A value outside 1 to 3 is saved but leaves
    /// mCurrentActiveMode unchanged and every background off.
    /// </summary>
    public void OnModeValueChange(int aToggleNo)
    {
        SetMode(aToggleNo);
        ChangeImage("ClassicBackground", "Buttons/toggle_off");
        ChangeImage("TimeBackground", "Buttons/toggle_off");
        ChangeImage("MovesBackground", "Buttons/toggle_off");
        if (aToggleNo == 1)
        {
            mCurrentActiveMode = EActiveModes.EClassicMode;
            ChangeImage("ClassicBackground", "Buttons/toggle_on");
        }
        else if (aToggleNo == 2)
        {
            mCurrentActiveMode = EActiveModes.ETimeMode;
            ChangeImage("TimeBackground", "Buttons/toggle_on");
        }
        else if (aToggleNo == 3)
        {
            mCurrentActiveMode = EActiveModes.EMoveMode;
            ChangeImage("MovesBackground", "Buttons/toggle_on");
        }
        OnGridValueChanged();
    }

    /// <summary>
    /// The slider pattern needs at least a 3x3 grid, so its minimum is 3; the other patterns allow
    /// 2x2. The value read back is truncated to int and saved as the grid size.
    /// </summary>
    public void OnGridValueChanged()
    {
        if (mCurrentPattern == EPatterns.ESlider)
        {
            GameObject.Find("GridSlider").GetComponent<Slider>().minValue = 3;
        }
        else
        {
            GameObject.Find("GridSlider").GetComponent<Slider>().minValue = 2;
        }
        int sliderValue = (int)GameObject.Find("GridSlider").GetComponent<Slider>().value;
        GameObject.Find("SliderValueText").GetComponent<Text>().text = "GRID : " + sliderValue + "x" + sliderValue;
        SetGridSize(sliderValue);
    }

    /// <summary>
    /// Each call advances the pair shown: count 1 puts "sea" on the left and "dog" on the right, 2
    /// gives "love" and "flag", 3 "usa" and "animal", 4 "christmas" and "ganesh", and 5 wraps back
    /// to 1. The second chain adds 4, so the right button always takes entries 5 to 8.
    /// </summary>
    public void SetDownloadAppButton()
    {
        mAdButtonCount++;
        if (mAdButtonCount > 4)
        {
            mAdButtonCount = 1;
        }
        if (mAdButtonCount == 1)
        {
            SetNameAndImage(1, "sea");
        }
        else if (mAdButtonCount == 2)
        {
            SetNameAndImage(2, "love");
        }
        else if (mAdButtonCount == 3)
        {
            SetNameAndImage(3, "usa");
        }
        else if (mAdButtonCount == 4)
        {
            SetNameAndImage(4, "christmas");
        }

        if ((mAdButtonCount + 4) == 5)
        {
            SetNameAndImage(5, "dog");
        }
        else if ((mAdButtonCount + 4) == 6)
        {
            SetNameAndImage(6, "flag");
        }
        else if ((mAdButtonCount + 4) == 7)
        {
            SetNameAndImage(7, "animal");
        }
        else if ((mAdButtonCount + 4) == 8)
        {
            SetNameAndImage(8, "ganesh");
        }
    }

    /// <summary>
    /// Numbers above 4 go to the right button. The image name also becomes the button label, which
    /// DownloadApp reads back to pick a target.
    /// </summary>
    private void SetNameAndImage(int aNo, string aImageName)
    {
        if (aNo > 4)
        {
            ChangeImage("RightAdButton", "Buttons/app_add_buttons/" + aImageName);
            GameObject.Find("RightAdButton").GetComponentInChildren<Text>().text = aImageName;
        }
        else
        {
            ChangeImage("LeftAdButton", "Buttons/app_add_buttons/" + aImageName);
            GameObject.Find("LeftAdButton").GetComponentInChildren<Text>().text = aImageName;
        }
    }
    /// <summary>
    /// Appends the identifier that matches the chosen button's label to the redirect address and
    /// opens it. An unknown label leaves the address without an identifier.
    /// </summary>
    public void DownloadApp(int aAppNo)
    {
        GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EButtonClick);
        string appName = string.Empty;
        string toUrl = "http://www.puzzlestudio.example/admin/puzzle_redirect.php?appid=";
        if (aAppNo == 1)
        {
            appName = GameObject.Find("LeftAdButton").GetComponentInChildren<Text>().text;
        }
        else
        {
            appName = GameObject.Find("RightAdButton").GetComponentInChildren<Text>().text;
        }
        if (appName == "sea")
        {
            toUrl += "com.puzzlestudio.jigsawpuzzle.sea";
        }
        else if (appName == "love")
        {
            toUrl += "com.puzzlestudio.jigsawpuzzle.love";
        }
        else if (appName == "usa")
        {
            toUrl += "com.puzzlestudio.jigsawpuzzle.usa";
        }
        else if (appName == "christmas")
        {
            toUrl += "com.puzzlestudio.jigsawpuzzle.christmas";
        }
        else if (appName == "dog")
        {
            toUrl += "com.puzzlestudio.jigsawpuzzle.dog";
        }
        else if (appName == "flag")
        {
            toUrl += "com.puzzlestudio.jigsawpuzzle.flag";
        }
        else if (appName == "animal")
        {
            toUrl += "com.puzzlestudio.animaljigsaw";
        }
        else if (appName == "ganesh")
        {
            toUrl += "com.puzzlestudio.jigsawpuzzle.ganesh";
        }
        AlertHandlerPlugin.GetInstance().OpenUrl(toUrl);
    }

    /// <summary>
    /// Sets up a new round. It stops the clock that matches the current mode, saves the image, and
    /// clears all piece state before rebuilding it for the saved grid size.
    /// </summary>
    public void PlayButtonClicked()
    {
        if (mCurrentActiveMode == EActiveModes.ETimeMode)
        {
            mIsTimer = false;
            StopCoroutine(mTimerCoroutine);
        }
        else
        {
            mIsTimer = false;
            StopCoroutine(mTimeCoroutine);
        }
        GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EButtonClick);
        SetLastPlayedImage(mCurrImg);

        if (mPreviewImage.activeSelf)
        {
            mPreviewImage.SetActive(false);
        }
        // The piece hidden in the last slider round is shown again before the lists are cleared.
        // Otherwise GameObject.Find below could not find that inactive Img object.
        if (mRandomSliderImage > -1 && mImages.Count > 0)
        {
            ((GameObject)mImages[mRandomSliderImage]).SetActive(true);
        }
        mTilesInd.Clear();
        mImagesInd.Clear();
        mTiles.Clear();
        mImages.Clear();

        mMovesCounter = 0;


        // Only the layout at index size - 2 stays active, so sizes 2 to 7 are the valid range.
        for (int i = 0; i < mGrid.Length; i++)
        {
            mGrid[i].SetActive(false);
        }

        int newGridValue = GetGridSize();
        mGrid[newGridValue - 2].SetActive(true);
        GRID_SIZE = newGridValue;
        TOTAL_TILES = GRID_SIZE * GRID_SIZE;

        // Limits: time mode gives 20 s per tile for slider and 6 s for the others, e.g. 4x4 slider
        // is 16*20 = 320 s. Move mode for slider multiplies the tile count by 10, 15, 20, 25 or 30
        // by size, e.g. 3x3 gives 90; the other patterns add 3 or 6 moves per row, e.g. 4x4 gives
        // 16+12 = 28 and 5x5 gives 25+30 = 55.
        if (mCurrentActiveMode == EActiveModes.EClassicMode)
        {
            GameObject.Find("TimerText").GetComponent<Text>().text = "00:00";
            GameObject.Find("MovesText").GetComponent<Text>().text = "00";
        }
        else if (mCurrentActiveMode == EActiveModes.ETimeMode)
        {
            if (mCurrentPattern == EPatterns.ESlider)
            {
                mTotalTimerSec = TOTAL_TILES * 20;
            }
            else
            {
                mTotalTimerSec = TOTAL_TILES * 6;
            }
            GameObject.Find("TimerText").GetComponent<Text>().text = "00:00";
            GameObject.Find("MovesText").GetComponent<Text>().text = "00";
        }
        else
        {
            if (mCurrentPattern == EPatterns.ESlider)
            {
                if (GRID_SIZE == 3)
                {
                    mTotalMoves = TOTAL_TILES * 10;
                }
                else if (GRID_SIZE == 4)
                {
                    mTotalMoves = TOTAL_TILES * 15;
                }
                else if (GRID_SIZE == 5)
                {
                    mTotalMoves = TOTAL_TILES * 20;
                }
                else if (GRID_SIZE == 6)
                {
                    mTotalMoves = TOTAL_TILES * 25;
                }
                else
                {
                    mTotalMoves = TOTAL_TILES * 30;
                }
            }
            else
            {
                if (newGridValue >= 5)
                {
                    mTotalMoves = TOTAL_TILES + (newGridValue * 6);
                }
                else
                {
                    mTotalMoves = TOTAL_TILES + (newGridValue * 3);
                }
            }
            GameObject.Find("TimerText").GetComponent<Text>().text = "00:00";
            GameObject.Find("MovesText").GetComponent<Text>().text = "00" + "/" + mTotalMoves.ToString("00");
        }

        // Find skips inactive objects, so only slots and pieces under the layout activated above
        // can match these names.
        for (int i = 0; i < TOTAL_TILES; i++)
        {
            mTiles.Add(GameObject.Find("Tile_" + i));
        }

        for (int i = 0; i < TOTAL_TILES; i++)
        {
            mImages.Add(GameObject.Find("Img_" + i));
        }

        // Every piece first sits on its own slot; the scatter or shuffle routine moves them
        // afterwards.
        for (int i = 0; i < mTiles.Count; i++)
        {
            ((GameObject)mImages[i]).GetComponent<RectTransform>().anchoredPosition = ((GameObject)mTiles[i]).GetComponent<RectTransform>().anchoredPosition;
        }

        Texture2D texture;
        if (mCurrImg > 20)
        {
            byte[] pngBytes = File.ReadAllBytes(DownloadImage.mPath + mCurrImg + ".png");
            texture = new Texture2D(450, 450, TextureFormat.RGBA32, false);
            texture.LoadImage(pngBytes);
        }
        else
        {
            texture = Resources.Load("game_play/images/" + mCurrImg) as Texture2D;
        }
        // Cuts the image into GRID_SIZE² blocks and then reverses rows so that newImgs[col, 0] is
        // the top row of the picture.
        Texture2D[,] imgs = GetSlices(texture, GRID_SIZE);

        Texture2D[,] newImgs = new Texture2D[GRID_SIZE, GRID_SIZE];
        int row = 0;

        for (int i = (GRID_SIZE - 1); i >= 0; i--)
        {
            for (int j = 0; j < GRID_SIZE; j++)
            {
                newImgs[j, row] = imgs[j, i];
            }
            row++;
        }

        int num = 0;
        // The integer Random.Range excludes its upper bound, so this picks 0 to GRID_SIZE²-2, e.g.
        // 0 to 7 for 3x3.
        mRandomSliderImage = UnityEngine.Random.Range(0, (GRID_SIZE * GRID_SIZE) - 1);
        for (int i = 0; i < GRID_SIZE; i++)
        {
            for (int j = 0; j < GRID_SIZE; j++)
            {
                ((GameObject)mImages[num]).GetComponent<Image>().sprite = Sprite.Create(newImgs[j, i], new Rect(0, 0, newImgs[j, i].width, newImgs[j, i].height), new Vector2(0.5f, 0.5f));
                // In slider the chosen piece is hidden and its slot becomes the blank. Other
                // patterns reset the index to -1 so that later checks treat the round as having no
                // hidden piece.
                if (num == mRandomSliderImage)
                {
                    if (mCurrentPattern == EPatterns.ESlider)
                    {
                        ((GameObject)mImages[num]).SetActive(false);
                    }
                    else
                    {
                        mRandomSliderImage = -1;
                    }
                }
                num++;
            }
        }
        if (mImageSelectionCanvas.activeSelf)
        {
            mImageSelectionCanvas.SetActive(false);
        }
        // Shows the banner for play, then hands off to the preview and shuffle coroutine.
        RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);
        StartCoroutine(StartCutTiles());
    }

    /// <summary>
    /// Locks input and shows the whole picture with a radial fill that advances 0.01 every 0.02 s,
    /// about 100 steps or roughly two seconds. Then it starts the scatter routine for classic or
    /// the shuffle routine for switch and slider.
    /// </summary>
    private IEnumerator StartCutTiles()
    {
        mIsStopShuffle = true;
        mPreviewImage.SetActive(true);
        if (mCurrImg > 20)
        {
            byte[] pngBytes = File.ReadAllBytes(DownloadImage.mPath + mCurrImg + ".png");
            Texture2D texture = new Texture2D(400, 400, TextureFormat.RGBA32, false);
            texture.LoadImage(pngBytes);
            GameObject.Find("PreviewImage").GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            ChangeImage("PreviewImage", "game_play/images/" + mCurrImg);
        }

        var value = 0f;
        while (value <= 1f)
        {
            if (mPreviewImage.activeSelf)
            {
                GameObject.Find("PreviewTimerImage").GetComponent<Image>().fillAmount = value;
            }
            value += 0.01f;
            yield return new WaitForSeconds(0.02f);
        }
        mPreviewImage.SetActive(false);
        if (mCurrentPattern == EPatterns.EClassic)
        {
            StartCoroutine(ResetJigsawImagePos());
        }
        else if (mCurrentPattern == EPatterns.ESwitch || mCurrentPattern == EPatterns.ESlider)
        {
            StartCoroutine(ResetSwitchImagePos());
        }
    }

    /// <summary>
    /// Shuffles tile positions for the switch and slider layouts. This is a Fisher-Yates pass that
    /// leaves the hidden slider tile's index in place: the swap is skipped at that position or when
    /// it is the random pick. As a result the hidden tile starts in its own slot and the blank
    /// begins there. A slider layout can only be solved from an even number of swaps, so an odd
    /// count gets one more swap of two shown tiles.
    /// </summary>
    private IEnumerator ResetSwitchImagePos()
    {
        int[] tilesIndexes = new int[mTiles.Count];
        for (int m = 0; m < mTiles.Count; m++)
            tilesIndexes[m] = m;
        System.Random random = new System.Random();
        int swaps = 0;
        for (int i = 0; i < tilesIndexes.Length; i++)
        {
            if (mRandomSliderImage != i)
            {
                int temp = tilesIndexes[i];
                // ind is drawn from i up to the last index, the usual Fisher-Yates range.
                int ind = random.Next(tilesIndexes.Length - i) + i;
                if (mRandomSliderImage != ind)
                {
                    tilesIndexes[i] = tilesIndexes[ind];
                    tilesIndexes[ind] = temp;
                    // Only real exchanges are counted, since the parity of this count decides the
                    // extra swap below.
                    swaps += ind != i ? 1 : 0;
                }
            }
        }
        if (mCurrentPattern == EPatterns.ESlider && swaps % 2 == 1)
        {
            // Picks the first two indices that are not the hidden piece: hidden 0 swaps 1 and 2,
            // hidden 1 swaps 0 and 2, and any other swaps 0 and 1.
            int first = mRandomSliderImage == 0 ? 1 : 0;
            int second = mRandomSliderImage <= 1 ? 2 : 1;
            int temp = tilesIndexes[first];
            tilesIndexes[first] = tilesIndexes[second];
            tilesIndexes[second] = temp;
        }
        yield return new WaitForSeconds(0.001f);

        // Piece i moves onto slot tilesIndexes[i].
        for (int i = 0; i < mTiles.Count; i++)
        {
            ((GameObject)mImages[i]).GetComponent<RectTransform>().anchoredPosition = ((GameObject)mTiles[tilesIndexes[i]]).GetComponent<RectTransform>().anchoredPosition;
        }
        // Occupancy has to be rebuilt before the blank is located, because ReleaseImage depends on
        // both.
        SetIndImageExist();
        if (mCurrentPattern == EPatterns.ESlider)
        {
            mEmptyTileIndex = GetEmptyDest();
        }

        // Resets the count-up clock and starts the clock for the mode unless one is already marked
        // as running.
        mTimeSecond = mTimeMinute = 0;
        if (!mIsTimer)
        {
            if (mCurrentActiveMode == EActiveModes.ETimeMode)
            {
                mIsTimer = true;
                StartCoroutine(mTimerCoroutine);
            }
            else
            {
                mIsTimer = true;
                StartCoroutine(mTimeCoroutine);
            }
        }

        // A short pause before input unlocks, so a touch made during the shuffle is not taken as a
        // move.
        yield return new WaitForSeconds(0.2f);
        WhatsappQuotsHandler.mIsEscape = true;
        mIsStopShuffle = false;
    }

    /// <summary>
    /// Any touch closes the menu; further handling happens only when no transition is running. Only
    /// objects whose name has at most 8 characters get their start position recorded, and
    /// ReleaseImage ignores longer-named objects. The slot that contains the piece's position
    /// becomes mExistTileIndex; if no slot contains it, the previous value stays.
    /// </summary>
    public void GetObjOnTouch(GameObject aObjName)
    {

        if (mMenuPanel.activeSelf)
        {
            mMenuPanel.SetActive(false);
        }
        if (mIsStopShuffle)
        {
            return;
        }

        if (mCurrentImage != null)
        {
            mCurrentImage = null;
        }
        if (aObjName.name.Length <= 8)
        {
            mImagePos = aObjName.transform.position;
        }
        mCurrentImage = aObjName;

        for (int i = 0; i < mImages.Count; i++)
        {
            if (((GameObject)mTiles[i]).GetComponent<BoxCollider2D>().bounds.Contains(mCurrentImage.transform.position))
            {
                mExistTileIndex = i;
                break;
            }
        }

        // Drawn last among its siblings so the dragged piece renders above the others.
        mCurrentImage.transform.SetAsLastSibling();
    }

    public void MoveImage()
    {
        if (mIsStopShuffle)
        {
            return;
        }
        // The touched object follows the pointer until ReleaseImage clears mCurrentImage.
        if (mCurrentImage != null)
        {
            mCurrentImage.transform.position = Input.mousePosition;
        }
    }

    /// <summary>
    /// Runs from Update after the ad-closed callback sets mIsGameCompleted. It stops the clock,
    /// clears the move counters and fills the share canvas with the image and a new quotation kept
    /// in mQuot for sharing.
    /// </summary>
    private IEnumerator HandleComplete()
    {
        RequestElnonorAdsFull.GetInstance().HideBannerAd();
        mIsStopShuffle = true;
        if (mCurrentActiveMode == EActiveModes.ETimeMode)
        {
            mIsTimer = false;
            StopCoroutine(mTimerCoroutine);
        }
        else
        {
            mIsTimer = false;
            StopCoroutine(mTimeCoroutine);
        }

        mMovesCounter = 0;
        mTotalMoves = 0;
        mShareCanvas.SetActive(true);
        if (mCurrImg > 20)
        {
            byte[] pngBytes = File.ReadAllBytes(DownloadImage.mPath + mCurrImg + ".png");
            Texture2D texture = new Texture2D(400, 400, TextureFormat.RGBA32, false);
            texture.LoadImage(pngBytes);
            GameObject.Find("ShareImage").GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            ChangeImage("ShareImage", "game_play/images/" + mCurrImg);
        }
        mQuot = MsgListHandler.GetQuotation();
        GameObject.Find("QuotText").GetComponent<Text>().text = mQuot;
        yield return new WaitForSeconds(0.001f);
        mIsStopShuffle = false;
    }

    /// <summary>
    /// Finishes a drag. In slider the drop is accepted only when the source slot is next to the
    /// blank and the drop point lies inside the blank's collider; the piece then snaps to the
    /// blank's centre and one move is counted, and otherwise it returns to its start. Other
    /// patterns find the slot under the drop point and count a move whenever there is one.
    /// </summary>
    public void ReleaseImage()
    {
        if (mIsStopShuffle)
        {
            return;
        }
        if (mCurrentImage.name.Length > 8)
        {
            mCurrentImage = null;
            return;
        }

        GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EImageSwipe);
        bool isMove = false;
        if (mCurrentPattern == EPatterns.ESlider)
        {
            if (CanAddCell(mExistTileIndex, mEmptyTileIndex))
            {
                if (((GameObject)mTiles[mEmptyTileIndex]).GetComponent<BoxCollider2D>().bounds.Contains(mCurrentImage.transform.position))
                {
                    mCurrentImage.transform.position = ((GameObject)mTiles[mEmptyTileIndex]).transform.position;
                    mMovesCounter++;
                    if (mCurrentActiveMode == EActiveModes.EMoveMode)
                    {
                        GameObject.Find("MovesText").GetComponent<Text>().text = mMovesCounter.ToString("00") + "/" + mTotalMoves.ToString("00");
                    }
                    else
                    {
                        GameObject.Find("MovesText").GetComponent<Text>().text = mMovesCounter.ToString("00");
                    }
                }
                else
                {
                    mCurrentImage.transform.position = mImagePos;
                }
            }
            else
            {
                mCurrentImage.transform.position = mImagePos;
            }
        }
        else
        {
            for (int i = 0; i < mImages.Count; i++)
            {
                if (((GameObject)mTiles[i]).GetComponent<BoxCollider2D>().bounds.Contains(mCurrentImage.transform.position))
                {
                    mMovesCounter++;
                    if (mCurrentActiveMode == EActiveModes.EMoveMode)
                    {
                        GameObject.Find("MovesText").GetComponent<Text>().text = mMovesCounter.ToString("00") + "/" + mTotalMoves.ToString("00");
                    }
                    else
                    {
                        GameObject.Find("MovesText").GetComponent<Text>().text = mMovesCounter.ToString("00");
                    }
                    // If the target slot was occupied at the last snapshot, that occupant goes to
                    // the dragged piece's start position, so the two swap. An empty slot simply
                    // receives the piece.
                    if (mTilesInd.Contains(i))
                    {
                        int ind = mTilesInd.IndexOf(i);
                        if (ind >= 0)
                        {
                            int indVal = (int)mImagesInd[ind];
                            ((GameObject)mImages[indVal]).transform.position = mImagePos;
                            mCurrentImage.transform.position = ((GameObject)mTiles[i]).transform.position;
                            isMove = true;
                        }
                    }
                    else
                    {
                        mCurrentImage.transform.position = ((GameObject)mTiles[i]).transform.position;
                        isMove = true;
                    }
                    break;
                }
            }
        }


        // A switch drop outside every slot snaps back. In classic the piece stays where it was
        // dropped.
        if (!isMove && mCurrentPattern == EPatterns.ESwitch)
        {
            mCurrentImage.transform.position = mImagePos;
        }
        // Refreshes occupancy, and in slider the blank, so the next drag sees the new layout.
        SetIndImageExist();
        if (mCurrentPattern == EPatterns.ESlider)
        {
            mEmptyTileIndex = GetEmptyDest();
        }

        // When solved, the hidden slider piece is shown and the completion chain starts with input
        // locked. Otherwise move mode ends the round when the counter reaches the limit; since
        // each accepted move adds 1, it meets the limit exactly.
        if (CheckRightPosOrNot())
        {
            mIsStopShuffle = true;
            if (mRandomSliderImage > -1)
            {
                ((GameObject)mImages[mRandomSliderImage]).SetActive(true);
            }
            HandleGameComplete();
        }
        else
        {
            if (mCurrentActiveMode == EActiveModes.EMoveMode && mTotalMoves == mMovesCounter)
            {
                HandleGameOver(false);
            }
            mCurrentImage = null;
        }
    }

    /// <summary>
    /// For each slot, counts the pieces whose position lies outside it. A slot with nothing in it
    /// reaches GRID_SIZE² and is returned. A slot whose only occupant is the hidden piece reaches
    /// GRID_SIZE²-1 and is returned once that piece is confirmed inside. Example 3x3: eight pieces
    /// outside and the hidden one inside gives 8, so the slot is returned. It returns -1 if no slot
    /// qualifies.
    /// </summary>
    private int GetEmptyDest()
    {
        int calCnt = 0;

        for (int i = 0; i < mImages.Count; i++)
        {
            for (int j = 0; j < mImages.Count; j++)
            {
                if (!((GameObject)mTiles[i]).GetComponent<BoxCollider2D>().bounds.Contains(((GameObject)mImages[j]).transform.position))
                {
                    calCnt++;
                }
                if (calCnt == ((GRID_SIZE * GRID_SIZE) - 1))
                {
                    if (((GameObject)mTiles[i]).GetComponent<BoxCollider2D>().bounds.Contains(((GameObject)mImages[mRandomSliderImage]).transform.position))
                    {
                        return i;
                    }
                }
                if (calCnt == (GRID_SIZE * GRID_SIZE))
                {
                    return i;
                }
            }
            calCnt = 0;
        }
        return -1;
    }

    /// <summary>
    /// Scans every slot against every piece, e.g. 49 x 49 = 2401 bounds tests at 7x7. A slot can
    /// appear more than once if several pieces lie inside it, and a piece outside every slot gets
    /// no entry.
    /// </summary>
    private void SetIndImageExist()
    {
        mTilesInd.Clear();
        mImagesInd.Clear();
        for (int i = 0; i < mImages.Count; i++)
        {
            for (int j = 0; j < mImages.Count; j++)
            {
                if (((GameObject)mTiles[i]).GetComponent<BoxCollider2D>().bounds.Contains(((GameObject)mImages[j]).transform.position))
                {
                    mTilesInd.Add(i);
                    mImagesInd.Add(j);
                }
            }
        }
    }

    /// <summary>
    /// Solved means every piece i lies somewhere inside slot i's collider, not necessarily at its
    /// centre. The loop checks all pieces without stopping early.
    /// </summary>
    private bool CheckRightPosOrNot()
    {
        bool isMatched = true;

        for (int i = 0; i < mImages.Count; i++)
        {
            if (!((GameObject)mTiles[i]).GetComponent<BoxCollider2D>().bounds.Contains(((GameObject)mImages[i]).transform.position))
            {
                isMatched = false;
            }
        }
        return isMatched;
    }

    /// <summary>
    /// Puts every piece back on its slot, plays a start sound chosen by grid size and sends each
    /// piece to a random point off the board, one every 0.02 s. After 0.8 s it removes the movers,
    /// resets and starts the clock, and unlocks input.
    /// </summary>
    private IEnumerator ResetJigsawImagePos()
    {
        for (int i = 0; i < mTiles.Count; i++)
        {
            ((GameObject)mImages[i]).GetComponent<RectTransform>().anchoredPosition = ((GameObject)mTiles[i]).GetComponent<RectTransform>().anchoredPosition;
            ((GameObject)mImages[i]).transform.rotation = new Quaternion(0, 0, 0, 0);
        }

        Vector2 pos = Vector2.zero;
        switch (GetGridSize())
        {
            case 7:
                GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EClassicModeStart);
                break;
            case 6:
                GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EClassicModeStart_2);
                break;
            case 5:
                GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EClassicModeStart_3);
                break;
            case 4:
                GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EClassicModeStart_4);
                break;
            default:
                GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EClassicModeStart_5);
                break;
        }
        for (int ind = 0; ind < mImages.Count; ind++)
        {
            // The first half of the list goes to the left band and the rest to the right. With 9
            // pieces, 9/2 = 4, so pieces 0 to 3 go left and 4 to 8 go right.
            if ((mImages.Count / 2) > ind)
            {
                pos.x = UnityEngine.Random.Range(-250f, -340f);
                pos.y = UnityEngine.Random.Range(150f, -180f);
            }
            else
            {
                pos.x = UnityEngine.Random.Range(250f, 340f);
                pos.y = UnityEngine.Random.Range(150f, -180f);
            }
            ((GameObject)mImages[ind]).AddComponent<MoveCoinImage>();
            MoveCoinImage moveCoinImage = ((GameObject)mImages[ind]).GetComponent<MoveCoinImage>();
            moveCoinImage.mArcHeight = 100;
            moveCoinImage.mSpeed = 1800;
            moveCoinImage.mTargetPos = pos;
            yield return new WaitForSeconds(0.02f);
        }

        yield return new WaitForSeconds(0.8f);

        for (int i = 0; i < mImages.Count; i++)
        {
            ((GameObject)mTiles[i]).transform.rotation = new Quaternion(0, 0, 0, 0);
            DestroyImmediate(((GameObject)mImages[i]).GetComponent<MoveCoinImage>());
        }

        mTimeSecond = 0;
        mTimeMinute = 0;
        if (!mIsTimer)
        {
            if (mCurrentActiveMode == EActiveModes.ETimeMode)
            {
                mIsTimer = true;
                StartCoroutine(mTimerCoroutine);
            }
            else
            {
                mIsTimer = true;
                StartCoroutine(mTimeCoroutine);
            }
        }

        yield return new WaitForSeconds(0.2f);
        WhatsappQuotsHandler.mIsEscape = true;
        mIsStopShuffle = false;
    }

    /// <summary>
    /// Cuts a square from the bottom-left corner into blocksPerLine² new textures with an edge of
    /// min(width, height) / blocksPerLine. Integer division drops the remainder: 450 px into 4
    /// gives 112 px blocks and leaves 2 px unused. The result is indexed [column, row] with row 0
    /// at the bottom, because GetPixels counts from the bottom-left.
    /// </summary>
    public Texture2D[,] GetSlices(Texture2D image, int blocksPerLine)
    {

        int minCutSideLength = Mathf.Min(image.width, image.height);

        int blockSize = minCutSideLength / blocksPerLine;

        Texture2D[,] dividedResult = new Texture2D[blocksPerLine, blocksPerLine];

        for (int k = 0; k < blocksPerLine; k++)
        {
            for (int l = 0; l < blocksPerLine; l++)
            {
                Texture2D block = new Texture2D(blockSize, blockSize);
                block.wrapMode = TextureWrapMode.Repeat;
                block.SetPixels(image.GetPixels(l * blockSize, k * blockSize, blockSize, blockSize));
                block.Apply();
                dividedResult[l, k] = block;
            }
        }
        return dividedResult;
    }

    /// <summary>
    /// GetKey is true on every frame while Escape is held, so mIsEscape and HandleEscape's 0.3 s
    /// delay keep it from repeating. Escape is ignored while the WhatsappQuotsHandler container is
    /// open.
    /// </summary>
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            if (mIsEscape)
            {
                if (WhatsappQuotsHandler.mWhatsAppContainer != null && WhatsappQuotsHandler.mWhatsAppContainer.activeSelf)
                {
                    return;
                }
                StartCoroutine(HandleEscape());
            }
        }

        // The flags are set inside ad callbacks and handled here one at a time, each cleared
        // before its work starts.
        if (mIsGameCompleted)
        {
            mIsGameCompleted = false;
            StartCoroutine(HandleComplete());
        }

        if (mIsCallGameOver)
        {
            mIsCallGameOver = false;
            mIsStopShuffle = false;
            mGameOverPopup.SetActive(true);
        }

        // TimerCounter leaves -1 after showing 00:00. Resetting to -2 first means the game over
        // fires only once.
        if (mCurrentActiveMode == EActiveModes.ETimeMode && mTotalTimerSec == -1)
        {
            mTotalTimerSec = -2;
            HandleGameOver(true);
        }

    }

    /// <summary>
    /// Shows the completed overlay, then chains completion audio, an interstitial and the ad-closed
    /// callback; Update only opens the share canvas once that callback sets mIsGameCompleted. Each
    /// call adds new handlers to static events, which remove their listeners once raised.
    /// </summary>
    private void HandleGameComplete()
    {
        // An anonymous delegate cannot be removed from the event later, so removing it depends on
        // the event's own handling.
        AnimationComplete._mAnimationComplete += delegate { mGameOverAnimImage.SetActive(false); };
        mGameOverAnimImage.SetActive(true);
        ChangeImage("gameOverImg", "game_play/completed");
        OneShotAudioPlayer._AudioSourceCompleteEvent += delegate ()
        {
            RequestElnonorAdsFull._mClosedAd += delegate ()
            {
                mIsGameCompleted = true;
            };
            RequestElnonorAdsFull.GetInstance().ShowInterstitial();
        };
        GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EGameOver);
    }

    /// <summary>
    /// aIsTimer selects the clock to stop: countdown expiry passes true and the move limit passes
    /// false. The rest mirrors the completion chain but uses the game-over art and ends by setting
    /// mIsCallGameOver.
    /// </summary>
    private void HandleGameOver(bool aIsTimer)
    {
        if (aIsTimer)
        {
            StopCoroutine(mTimerCoroutine);
        }
        else
        {
            StopCoroutine(mTimeCoroutine);
        }
        mIsTimer = false;
        RequestElnonorAdsFull.GetInstance().HideBannerAd();
        AnimationComplete._mAnimationComplete += delegate { mGameOverAnimImage.SetActive(false); };
        mGameOverAnimImage.SetActive(true);
        ChangeImage("gameOverImg", "game_play/gameover");
        OneShotAudioPlayer._AudioSourceCompleteEvent += delegate ()
        {
            RequestElnonorAdsFull._mClosedAd += delegate ()
            {
                mIsCallGameOver = true;
            };
            RequestElnonorAdsFull.GetInstance().ShowInterstitial();
        };
        GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EGameOver);
    }

    /// <summary>
    /// Advances to the next image with wraparound, saves it and starts a new round at once.
    /// </summary>
    public void CallBackShare()
    {
        mCurrImg++;
        if (mCurrImg > TOTAL_IMAGES)
        {
            mCurrImg = 1;
        }
        SetLastPlayedImage(mCurrImg);
        PlayButtonClicked();
    }

    /// <summary>
    /// Escape and back act on the topmost open screen in this order: new-images message, mode
    /// screen (load main menu), share or game-over (go to selection), selection (go to mode
    /// screen), in-round menu (resume the clock), and otherwise pause to selection. Nothing happens
    /// during a transition, and further presses are blocked for 0.3 s.
    /// </summary>
    private IEnumerator HandleEscape()
    {
        if (mIsEscape && !mIsStopShuffle)
        {
            mIsEscape = false;
            if (mNewImagesMsgPanel.activeSelf)
            {
                mNewImagesMsgPanel.SetActive(false);
            }
            else if (mModeCanvas.activeSelf)
            {
                mIsWhatsappEnter = true;
                Application.LoadLevel("Main_Menu_Scene");
            }
            else if (mShareCanvas.activeSelf || mGameOverPopup.activeSelf)
            {
                RequestElnonorAdsFull.GetInstance().HideBannerAd();
                mGameOverPopup.SetActive(false);
                mShareCanvas.SetActive(false);
                mImageSelectionCanvas.SetActive(true);
                SetSelectedImage();
                if (mCurrentActiveMode == EActiveModes.ETimeMode)
                {
                    mIsTimer = false;
                    StopCoroutine(mTimerCoroutine);
                }
                else
                {
                    mIsTimer = false;
                    StopCoroutine(mTimeCoroutine);
                }
                SetSelectedImage();
            }
            else if (mImageSelectionCanvas.activeSelf)
            {
                mImageSelectionCanvas.SetActive(false);
                mModeCanvas.SetActive(true);
                SetDownloadAppButton();
                StartCoroutine(ChangePlayModeImage());
                RequestElnonorAdsFull.GetInstance().HideBannerAd();
            }
            else if (mMenuPanel.activeSelf && mImages.Count > 0)
            {
                mMenuPanel.SetActive(false);
                if (!mIsTimer)
                {
                    if (mCurrentActiveMode == EActiveModes.ETimeMode)
                    {
                        mIsTimer = true;
                        StartCoroutine(mTimerCoroutine);
                    }
                    else
                    {
                        mIsTimer = true;
                        StartCoroutine(mTimeCoroutine);
                    }
                }
            }
            else
            {
                if (mCurrentActiveMode == EActiveModes.ETimeMode)
                {
                    mIsTimer = false;
                    StopCoroutine(mTimerCoroutine);
                }
                else
                {
                    mIsTimer = false;
                    StopCoroutine(mTimeCoroutine);
                }
                RequestElnonorAdsFull.GetInstance().HideBannerAd();
                mImageSelectionCanvas.SetActive(true);
                SetSelectedImage();
            }
        }
        yield return new WaitForSeconds(0.3f);
        mIsEscape = true;
    }

    /// <summary>
    /// After 0.2 s, stops the clock and starts a new round from whichever of the share canvas,
    /// game-over popup or menu is open. With none of them open, the clock simply stays stopped.
    /// </summary>
    private IEnumerator refreshGame()
    {
        yield return new WaitForSeconds(0.2f);
        if (mCurrentActiveMode == EActiveModes.ETimeMode)
        {
            mIsTimer = false;
            StopCoroutine(mTimerCoroutine);
        }
        else
        {
            mIsTimer = false;
            StopCoroutine(mTimeCoroutine);
        }
        if (mShareCanvas.activeSelf)
        {
            mShareCanvas.SetActive(false);
            PlayButtonClicked();
        }
        if (mGameOverPopup.activeSelf)
        {
            mGameOverPopup.SetActive(false);
            PlayButtonClicked();
        }
        if (mMenuPanel.activeSelf)
        {
            mMenuPanel.SetActive(false);
            PlayButtonClicked();
        }
    }

    /// <summary>
    /// Ignored during transitions. Preview pauses the clock and HidePreviewImage resumes it. Next
    /// saves the following image before refreshing, so the new round uses it.
    /// </summary>
    public void ButtonClicked(int aButtonId)
    {
        if (mIsStopShuffle)
        {
            return;
        }
        GameObject.Find("OneShotAudioPlayer").GetComponent<OneShotAudioPlayer>().PlayOneShot((int)OneShotAudioPlayer.EAudioClips.EButtonClick);
        switch (aButtonId)
        {
            case BUTTON_HELP_SKIP:
                if (PlayerPrefs.GetInt("HelpPrefeb", 0) == 0)
                {
                    PlayerPrefs.SetInt("HelpPrefeb", 1);
                    GameObject.Find("HelpImage").SetActive(false);
                }
                break;
            case BUTTON_MENU:
                mMenuPanel.SetActive(true);
                break;
            case BUTTON_SELECTION:
                if (mMenuPanel.activeSelf)
                {
                    mMenuPanel.SetActive(false);
                }
                mImageSelectionCanvas.SetActive(true);
                SetSelectedImage();
                if (mCurrentActiveMode == EActiveModes.ETimeMode)
                {
                    mIsTimer = false;
                    StopCoroutine(mTimerCoroutine);
                }
                else
                {
                    mIsTimer = false;
                    StopCoroutine(mTimeCoroutine);
                }
                RequestElnonorAdsFull.GetInstance().HideBannerAd();
                break;
            case BUTTON_PREVIEW_IMAGE:
                if (mMenuPanel.activeSelf)
                {
                    mMenuPanel.SetActive(false);
                }
                if (mCurrentActiveMode == EActiveModes.ETimeMode)
                {
                    mIsTimer = false;
                    StopCoroutine(mTimerCoroutine);
                }
                else
                {
                    mIsTimer = false;
                    StopCoroutine(mTimeCoroutine);
                }
                mPreviewImage.SetActive(true);
                if (mCurrImg > 20)
                {
                    byte[] pngBytes = File.ReadAllBytes(DownloadImage.mPath + mCurrImg + ".png");
                    Texture2D texture = new Texture2D(400, 400, TextureFormat.RGBA32, false);
                    texture.LoadImage(pngBytes);
                    GameObject.Find("PreviewImage").GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                }
                else
                {
                    ChangeImage("PreviewImage", "game_play/images/" + mCurrImg);
                }
                StartCoroutine(HidePreviewImage());
                break;
            case BUTTON_BACK:
                StartCoroutine(HandleEscape());
                break;
            case BUTTON_HOME:
                mIsWhatsappEnter = true;
                Application.LoadLevel("Main_Menu_Scene");
                break;
            case BUTTON_REFRESH:
                StartCoroutine(refreshGame());
                break;
            case BUTTON_NEXT:
                mCurrImg++;
                if (mCurrImg > TOTAL_IMAGES)
                {
                    mCurrImg = 1;
                }
                SetLastPlayedImage(mCurrImg);
                StartCoroutine(refreshGame());
                break;
            case BUTTON_SHARE:
                mIsWhatsappEnter = true;
                if (mShareCanvas.activeSelf)
                {
                    mShareCanvas.SetActive(false);
                }
                // Forces portrait orientation before the share screen opens.
                Screen.orientation = ScreenOrientation.Portrait;
                WhatsappQuotsHandler.GetInstance().ShowShareCanvas(mCurrImg, mQuot);
                break;
            case BUTTON_SHARE_DIRECT:
                mQuot = MsgListHandler.GetQuotation();
                mIsWhatsappEnter = true;
                mShareCanvas.SetActive(false);
                Screen.orientation = ScreenOrientation.Portrait;
                WhatsappQuotsHandler.GetInstance().ShowShareCanvasDirect(mCurrImg, mQuot);
                break;
        }
    }

    /// <summary>
    /// Counts up once per second and rolls 59 over into the next minute: 00:59 becomes 01:00. Its
    /// counters are reset by the scatter and shuffle routines, not here, so the first tick after a
    /// reset shows 00:01.
    /// </summary>
    IEnumerator TimeCounter()
    {
        while (true)
        {
            mTimeSecond++;
            if (mTimeSecond == 60)
            {
                mTimeSecond = 0;
                mTimeMinute++;
            }
            GameObject.Find("TimerText").GetComponent<Text>().text = mTimeMinute.ToString("00") + ":" + mTimeSecond.ToString("00");
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Shows the remaining time and then decrements it. Example: 80 shows 01:20, then counts down
    /// to 00:00, leaving -1 behind, which Update turns into a game over.
    /// </summary>
    public IEnumerator TimerCounter()
    {
        int timerMinute = 0;
        int timerSecond = 0;
        while (mTotalTimerSec >= 0)
        {
            timerMinute = mTotalTimerSec / 60;
            timerSecond = mTotalTimerSec % 60;

            GameObject.Find("TimerText").GetComponent<Text>().text = timerMinute.ToString("00") + ":" + timerSecond.ToString("00");
            mTotalTimerSec--;
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Fills the preview indicator 0.01 every 0.035 s, about three and a half seconds, then hides
    /// the preview and restarts the clock for the mode if it is not running.
    /// </summary>
    private IEnumerator HidePreviewImage()
    {
        var value = 0f;
        while (value <= 1f)
        {
            if (mPreviewImage.activeSelf)
            {
                GameObject.Find("PreviewTimerImage").GetComponent<Image>().fillAmount = value;
            }

            value += 0.01f;
            yield return new WaitForSeconds(0.035f);
        }
        mPreviewImage.SetActive(false);
        if (!mIsTimer)
        {
            if (mCurrentActiveMode == EActiveModes.ETimeMode)
            {
                mIsTimer = true;
                StartCoroutine(mTimerCoroutine);
            }
            else
            {
                mIsTimer = true;
                StartCoroutine(mTimeCoroutine);
            }
        }
    }

    /// <summary>
    /// Loads a Resources texture and assigns it to the first Image on the named object or its
    /// children.
    /// </summary>
    private void ChangeImage(string aGameObjectName, string aFileWithPath)
    {
        Texture2D texture = Resources.Load(aFileWithPath) as Texture2D;
        GameObject.Find(aGameObjectName).GetComponentInChildren<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    private void SetLastPlayedImage(int aImageNo)
    {
        PlayerPrefs.SetInt("LastPlayedImagePrefeb", aImageNo);
    }

    /// <summary>
    /// The last played image defaults to 1.
    /// </summary>
    private int GetLastPlayedImage()
    {
        return PlayerPrefs.GetInt("LastPlayedImagePrefeb", 1);
    }

    private void SetGridSize(int aValue)
    {
        PlayerPrefs.SetInt("GridValuePrefeb", aValue);
    }

    private int GetGridSize()
    {
        // The grid size defaults to 3, giving a 3x3 grid.
        return PlayerPrefs.GetInt("GridValuePrefeb", 3);
    }

    private void SetMode(int aModeNo)
    {
        PlayerPrefs.SetInt("ModePrefeb", aModeNo);
    }

    private int GetMode()
    {
        // The mode defaults to 1, classic.
        return PlayerPrefs.GetInt("ModePrefeb", 1);
    }

    private void SetPlayMode(int aModeNO)
    {
        PlayerPrefs.SetInt("PlayModePrefeb", aModeNO);
    }

    private int GetPlayMode()
    {
        // The play mode defaults to 1, the classic pattern.
        return PlayerPrefs.GetInt("PlayModePrefeb", 1);
    }
}
