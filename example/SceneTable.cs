// The host's part of Unity: the scenes are not written, so this table puts into each scene the
// objects that carry the game's scripts, under the names the scripts look them up by. Everything else
// the scripts find by name, the engine stand-in makes.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class SceneTable
{
    public const string FIRST_SCENE = "Splash_Scene";

    /// <summary>The puzzle board: 420 units square, centred on 0,0.</summary>
    public const float BOARD_SIZE = 420;

    private static readonly string[] SCENES = { FIRST_SCENE, "Main_Menu_Scene", "Loading_Scene", "Game_Play_Scene", "Whatsapp_Quots_Scene", "truth_and_dare_scene" };

    /// <summary>Registers the scenes and loads the first one.</summary>
    public static void Start()
    {
        EngineHost.Scenes.UnionWith(SCENES);
        SceneManager.sceneLoaded += delegate (Scene aScene, LoadSceneMode aMode) { Build(aScene.name); };
        SceneManager.LoadScene(FIRST_SCENE);
        EngineHost.RunFrame();
    }

    /// <summary>Where Tile_i of an n x n grid lies: rows from the top, columns from the left.</summary>
    public static Vector2 TilePosition(int aGridSize, int aIndex)
    {
        float cell = BOARD_SIZE / aGridSize;
        return new Vector2(-BOARD_SIZE / 2 + cell * (aIndex % aGridSize + 0.5f), BOARD_SIZE / 2 - cell * (aIndex / aGridSize + 0.5f));
    }

    private static GameObject Make(string aName, params Type[] aComponents)
    {
        GameObject gameObject = new GameObject(aName);
        foreach (Type component in aComponents)
        {
            gameObject.AddComponent(component);
        }
        return gameObject;
    }

    private static AudioClip[] Clips(int aCount, float aSeconds)
    {
        AudioClip[] clips = new AudioClip[aCount];
        for (int i = 0; i < aCount; i++)
        {
            clips[i] = AudioClip.Create("clip" + i, (int)(aSeconds * 44100), 1, 44100, false);
        }
        return clips;
    }

    private static void Build(string aScene)
    {
        EngineHost.Print("scene: " + aScene);
        switch (aScene)
        {
            case FIRST_SCENE:
                Make("ElnonorAdsHandler", typeof(RequestElnonorAdsFull));
                Make("StartAdsHandler", typeof(StartAdsHandler));
                Make("DownloadImage", typeof(DownloadImage));
                Make("AudioSourceBackgroundMusic", typeof(AudioSource), typeof(BackgroundMusicHandler)).GetComponent<BackgroundMusicHandler>()._AudioClips = Clips(1, 60);
                Make("loadingImage", typeof(Image));
                break;
            case "Main_Menu_Scene":
                Make("EntryExitDialog", typeof(EntryExitDialogHandler), typeof(Text));
                Make("RateUsDialog", typeof(RateUsHandler));
                Make("TextureLoader", typeof(TextureLoader)).tag = "textureloadertag";
                Make("MainMenuCanvas", typeof(MainMenuHandler));
                break;
            case "Loading_Scene":
                Make("LoadingCanvas", typeof(LoadingHandler));
                break;
            case "Game_Play_Scene":
                Make("GameCanvas", typeof(GamePlayHandler));
                Make("GameOverImage", typeof(AnimationComplete), typeof(OverlayClip));
                BuildCard();
                Make("GameOverDialog", typeof(GameOverHandler));
                Slider slider = Make("GridSlider", typeof(Slider)).GetComponent<Slider>();
                slider.maxValue = 7;
                slider.minValue = 2;
                for (int size = 2; size <= 7; size++)
                {
                    BuildGrid(size);
                }
                break;
            case "Whatsapp_Quots_Scene":
                BuildCard();
                break;
            case "truth_and_dare_scene":
                Make("TruthDareCanvas", typeof(LevelListHandler));
                Make("InputDialog", typeof(InputField));
                Make("ModeDialog");
                Make("ConfirmationDialog", typeof(ConfirmationDlg));
                break;
        }
    }

    /// <summary>
    /// The quote card with its sounds, share button, swipe hint and message list. The list lies in
    /// the message selector MsgCanvas, made before the card so that the list starts before the card
    /// hides it.
    /// </summary>
    private static void BuildCard()
    {
        Make("OneShotAudioPlayer", typeof(AudioSource), typeof(OneShotAudioPlayer)).GetComponent<OneShotAudioPlayer>()._AudioClips = Clips(9, 1);
        Make("MessageList", typeof(MsgListHandler)).transform.SetParent(Make("MsgCanvas").transform);
        Make("QuotesCanvas", typeof(WhatsappQuotsHandler));
        Make("ShareButton", typeof(ScreenshotHandler));
        Make("leftMoveImage", typeof(Image), typeof(SwipeBarHandler));
        GameObject input = Make("title_text_input_dlg", typeof(Text), typeof(InputField));
        input.GetComponent<InputField>().textComponent = input.GetComponent<Text>();
        input.transform.SetParent(Make("EditPopup").transform);
    }

    /// <summary>Grid_n holds Tile_i (a box collider of the cell's size) and Img_i, laid out in rows.</summary>
    private static void BuildGrid(int aSize)
    {
        GameObject grid = Make("Grid_" + aSize);
        float cell = BOARD_SIZE / aSize;
        for (int i = 0; i < aSize * aSize; i++)
        {
            GameObject tile = Make("Tile_" + i, typeof(BoxCollider2D));
            tile.GetComponent<BoxCollider2D>().size = new Vector2(cell, cell);
            GameObject image = Make("Img_" + i, typeof(Image));
            foreach (GameObject part in new GameObject[] { tile, image })
            {
                part.transform.SetParent(grid.transform);
                part.GetComponent<RectTransform>().anchoredPosition = TilePosition(aSize, i);
                part.GetComponent<RectTransform>().sizeDelta = new Vector2(cell, cell);
            }
        }
    }
}
