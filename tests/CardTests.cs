/*
 * Drives the quote card end to end through the shared GameTest helpers. Most tests reach it by
 * solving a 2x2 puzzle and pressing the share button; others open it from the main menu. Each test
 * then presses the card's buttons and checks the labels, pictures, stored preferences, printed
 * toasts, ad lines and saved files that follow. Every test starts from a fresh run set up by the
 * GameTest constructor, so preferences and message rows begin in their seeded state.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CardTests : GameTest
{
    /// <summary>
    /// The quote the card shows for picture 1, which is also the first row of the message list;
    /// several tests compare against it.
    /// </summary>
    private const string FIRST_QUOTE = "Do not let your hearts be troubled. Trust in God; trust also in me.";

    /// <summary>A 2x2 round solved, then the share button: the quote card of picture 1.</summary>
    private static WhatsappQuotsHandler ToCard()
    {
        // Layout 1, play mode 1 and a 2x2 grid; Solve then drags each of the four pieces onto its
        // own tile.
        GamePlayHandler game = StartRound(1, 1, 2);
        Solve(game, 2);
        // Runs 0.1 s of frames after the last drop, before button 8 is pressed on the game canvas.
        Seconds(0.1f);
        game.ButtonClicked(8);
        return Script<WhatsappQuotsHandler>("QuotesCanvas");
    }

    [Fact]
    public void TheCardShowsPictureAndQuoteAndAsksTheSignatureOnce()
    {
        WhatsappQuotsHandler card = ToCard();
        Assert.True(Active("QuotesCanvas"));
        Assert.Equal(FIRST_QUOTE, TextOf("upperImageText1"));
        Assert.Equal("1", PictureOf("upper_image"));
        // The signature prompt opens with the card the first time it is shown.
        Assert.True(Active("NamePopup"));
        Assert.Equal("Your Signature", TextOf("YourNameText"));
        // With the field still empty, GetNames leaves the prompt open and prints the toast.
        card.GetNames();
        Assert.True(Shown("toast: Please enter name"));
        Assert.True(Active("NamePopup"));
        Type("YourNameField", "anna");
        card.GetNames();
        Assert.False(Active("NamePopup"));
        // The name was typed in lowercase and is shown with its first letter upper-cased.
        Assert.Equal("Anna", TextOf("CropedNameText"));

        // Button 3 reopens the prompt in edit mode, filled with the saved name; button 4 closes it
        // without a change.
        card.ButtonClicked(3);
        Assert.True(Active("NamePopup"));
        Assert.Equal("Edit Signature", TextOf("YourNameText"));
        Assert.Equal("Anna", TextOf("YourNameField"));
        card.ButtonClicked(4);
        Assert.False(Active("NamePopup"));
        // HandleSignEdit takes the Text of a chosen signature line, so the popup is made active
        // first and a Text carrying the line to apply is built for the call to read.
        Obj("SignaturePopupImage").SetActive(true);
        new GameObject("Signature").AddComponent<Text>().text = "With Love - Anna";
        card.HandleSignEdit(Script<Text>("Signature"));
        Assert.Equal("With Love - Anna", TextOf("CropedNameText"));
        Assert.False(Active("SignaturePopupImage"));
        // The chosen line is also stored under LAST_MESSAGE.
        Assert.Equal("With Love - Anna", PlayerPrefs.GetString("LAST_MESSAGE", null));

        // Button 10 on the game canvas moves the card on. The second quote fills upperImageText2
        // and the prompt stays closed because a name is stored. The signature label shows the
        // stored name again, not the edited line.
        Script<GamePlayHandler>("GameCanvas").ButtonClicked(10);
        Assert.False(Active("NamePopup"));
        Assert.Equal("Anna", TextOf("CropedNameText"));
        Assert.Equal("I am the Way, the Truth, and the Life. No one comes to the Father except through me.", TextOf("upperImageText2"));
    }

    [Fact]
    public void CardPicturesSwipeAndWrapAndTheHintGoesAfterTheFirstSwipe()
    {
        WhatsappQuotsHandler card = ToCard();
        Type("YourNameField", "Bo");
        card.GetNames();
        // The swipe hint stays visible until the first swipe.
        Assert.True(Active("leftMoveImage"));
        // Going back from picture 1 wraps to 20, the last picture. Two steps forward then give
        // picture 2, which is what IMAGE_COUNTER holds.
        card.PreviousImage();
        Assert.Equal("20", PictureOf("upper_image"));
        card.NextImage();
        card.NextImage();
        Assert.Equal(2, PlayerPrefs.GetInt("IMAGE_COUNTER", 0));
        // The hint's sprite turns to point the other way once it reaches either end of its bar.
        Script<SwipeBarHandler>("leftMoveImage").LeftEndReached();
        Assert.Equal("right_swipe", PictureOf("leftMoveImage"));
        Script<SwipeBarHandler>("leftMoveImage").RightEndReached();
        Assert.Equal("left_swipe", PictureOf("leftMoveImage"));

        // A drag from the origin to (-50, 20), 50 left and 20 up, turns the card from picture 2
        // back to picture 1. It also hides the hint for good, recorded as SwipeHandPrefeb 1.
        Input.mousePosition = Vector3.zero;
        card.TouchBegin(Obj("upper_image"));
        Input.mousePosition = new Vector3(-50, 20, 0);
        card.TouchRelease();
        Assert.Equal("1", PictureOf("upper_image"));
        Assert.False(Active("leftMoveImage"));
        Assert.Equal(1, PlayerPrefs.GetInt("SwipeHandPrefeb", 0));
        // The pointer is not reset, so this drag starts at (-50, 20) and ends 5 right and 50 up,
        // and the card moves on to picture 2.
        card.TouchBegin(Obj("upper_image"));
        Input.mousePosition = new Vector3(-45, 70, 0);
        card.TouchRelease();
        Assert.Equal("2", PictureOf("upper_image"));
    }

    [Fact]
    public void AChosenQuoteIsOnTheCardAfterTheAdAndKept()
    {
        WhatsappQuotsHandler card = ToCard();
        // Button 2 opens the message list over the card.
        card.ButtonClicked(2);
        Assert.True(Active("MsgCanvas"));
        Script<MsgListHandler>("MessageList").ShowMessages();
        // The list is given time to fill and seven more seconds pass before interstitial lines are
        // counted, so the later comparison measures only what the selection causes.
        Seconds(0.6f);
        Seconds(7);
        int ads = EngineHost.Printed.Count(delegate (string p) { return p.StartsWith("ad: interstitial"); });
        // Picking row 0 of the third panel shows exactly one interstitial, puts the third quote on
        // the card, makes GetQuotation return it and closes the list.
        Script<LevelListHandlerClickEvent>("listPanel3").ListItemClicked(0);
        EngineHost.RunFrame();
        Assert.Equal(ads + 1, EngineHost.Printed.Count(delegate (string p) { return p.StartsWith("ad: interstitial"); }));
        string third = "I am the Way, the Truth, and the Life. No one comes to the Father except through me.";
        Assert.Equal(third, TextOf("upperImageText1"));
        Assert.Equal(third, WhatsappQuotsHandler.GetQuotation());
        Assert.False(Active("MsgCanvas"));
        bool loaded = false;
        // Back from the list must close it in place, with no scene load and no logged errors.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += delegate { loaded = true; };
        card.ButtonClicked(2);
        EngineHost.PressBack();
        Seconds(0.6f);
        Assert.False(Active("MsgCanvas"));
        Assert.False(loaded);
        Assert.Empty(EngineHost.Errors);
        card.ButtonClicked(2);
        Script<LevelListHandlerClickEvent>("listPanel1").ListItemClicked(0);
        EngineHost.RunFrame();
        // _mSelectionOfRecord is a private static read by reflection; after a pick from the first
        // panel it is expected to be null.
        Assert.Null(typeof(MsgListHandler).GetField("_mSelectionOfRecord", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
    }

    [Fact]
    public void TheMessageListAddsEditsDeletesAndRefuses()
    {
        ToMainMenu(false);
        // Button 9 on the main menu opens the card with no puzzle solved.
        Script<MainMenuHandler>("MainMenuCanvas").ButtonClicked(9);
        Seconds(0.1f);
        Script<WhatsappQuotsHandler>("QuotesCanvas").ButtonClicked(2);
        MsgListHandler list = Script<MsgListHandler>("MessageList");
        list.ShowMessages();
        Seconds(0.6f);
        // The twenty seeded rows appear as list1 to list20.
        Assert.Equal(FIRST_QUOTE, TextOf("list1"));
        Assert.NotNull(Obj("list20"));
        list.ButtonClicked(1);
        Assert.True(Active("EditPopup"));
        // The empty entry is refused for its length. The apostrophe and the double quotes are each
        // refused for their characters, which gives two such toasts.
        foreach (string refused in new[] { string.Empty, "It's", "a \"b\"" })
        {
            Type("EditPopup", refused);
            list.ButtonClicked(4);
        }
        Assert.True(Shown("toast: Invalid Length"));
        Assert.Equal(2, EngineHost.Printed.Count(delegate (string p) { return p == "toast: Invalid characters ' / fonud"; }));
        Type("EditPopup", "Be kind");
        list.ButtonClicked(4);
        Assert.True(Shown("toast: Record added"));
        Seconds(0.6f);
        // The new row is appended as the 21st.
        Assert.Equal("Be kind", TextOf("list21"));

        // EditRecord(0) fills the dialog with row 1 and a counter of its length over the 100
        // limit; 101 characters print a warning and show 101/100.
        list.EditRecord(0);
        Assert.Equal(FIRST_QUOTE, TextOf("title_text_input_dlg"));
        Assert.Equal(FIRST_QUOTE.Length + "/100", TextOf("textCounterField"));
        Type("EditPopup", new string('x', 101));
        list.EditBoxChanged();
        Assert.True(Shown("toast: Message length cannot exceed 100 characters"));
        Assert.Equal("101/100", TextOf("textCounterField"));
        Type("EditPopup", "Edited");
        list.ButtonClicked(4);
        Seconds(0.6f);
        Assert.Equal("Edited", TextOf("list1"));

        // Checking index 20, the added row, opens the option popup, and button 2 deletes it, so
        // GetCount(5, 5) is back to 20 and list21 is gone.
        list.CheckBoxClicked(20);
        Assert.True(Active("OptionPopup"));
        list.ButtonClicked(2);
        Assert.True(Shown("Record deleted successfully"));
        Seconds(0.6f);
        Assert.Equal(20, MsgListHandler.mDbHandler.GetCount(5, 5));
        Assert.Null(Obj("list21"));
        // Button 9 switches the list to the set stored as ModeType 0, which also holds 20 rows.
        list.ButtonClicked(9);
        Seconds(0.6f);
        Assert.Equal(0, PlayerPrefs.GetInt("ModeType", -1));
        Assert.Equal(20, MsgListHandler.mDbHandler.GetCount(0, 5));

        // One deletion here plus 18 in the loop removes 19 of the 20 rows, leaving one.
        MsgListHandler.mDbHandler.deleteRecord(MsgListHandler.mDbHandler.ReadAllData(0, 5).Cast<DbItem>().First().mSerialNo);
        for (int i = 0; i < 18; i++)
        {
            MsgListHandler.mDbHandler.deleteRecord(MsgListHandler.mDbHandler.ReadAllData(0, 5).Cast<DbItem>().First().mSerialNo);
        }
        list.ShowMessages();
        Seconds(0.2f);
        // Deleting the last row is refused with the minimum-one toast, and the count stays 1.
        list.ButtonClicked(2);
        Assert.True(Shown("toast: All records cannot be deleted. Minimum 1 record is required"));
        Assert.Equal(1, MsgListHandler.mDbHandler.GetCount(0, 5));
        Assert.Null(Obj("list2"));
        // Reloading the card's scene with a single row left must log no errors.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Whatsapp_Quots_Scene");
        EngineHost.RunFrames(2);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ShareImageSavesTheCroppedScreenshotAndSharesIt()
    {
        WhatsappQuotsHandler card = ToCard();
        // Two shares in a row leave a single file matching *screenshot.png, so the second share
        // reuses the same file name.
        card.ShareImage();
        Seconds(0.7f);
        card.ShareImage();
        Seconds(0.7f);
        string[] shots = Directory.GetFiles(Application.persistentDataPath, "*screenshot.png");
        Assert.Single(shots);
        // LoadImage replaces the 2x2 size; the saved picture is the cropped card, 897 by 1123
        // pixels.
        Texture2D shot = new Texture2D(2, 2);
        Assert.True(shot.LoadImage(File.ReadAllBytes(shots[0])));
        Assert.Equal(897, shot.width);
        Assert.Equal(1123, shot.height);
        // The share request carries the file path, a credit text and a subject, and the progress
        // indicator is closed afterwards.
        Assert.True(Shown("phone: share " + shots[0] + " text=Created By : https://play.google.com/store/apps/details?id=com.mmitpuzzles.picturepuzzle subject=Message for you"));
        Assert.True(Shown("phone: progress closed"));
    }

    [Fact]
    public void BackOnACardFromThePuzzleShowsAnAdThenTheNextPicture()
    {
        WhatsappQuotsHandler card = ToCard();
        // After seven seconds on the card, button 1 goes back to the puzzle.
        Seconds(7);
        card.ButtonClicked(1);
        Seconds(0.5f);
        // An interstitial is shown, and the latest ad line is about the banner.
        Assert.True(EngineHost.Printed.Last(delegate (string p) { return p.StartsWith("ad:"); }).Contains("banner") && Shown("ad: interstitial"));
        Assert.False(Active("QuotesCanvas"));
        // The next round is set up on picture 2, with the preview and the same 2x2 grid.
        Assert.Equal(2, PlayerPrefs.GetInt("LastPlayedImagePrefeb", 0));
        Assert.True(Active("PreviewImage"));
        Assert.True(Active("Grid_2"));
    }

    [Fact]
    public void MessagesFromTheMainMenuShowTheCardAndBackReturnsToTheMenu()
    {
        ToMainMenu(false);
        Script<MainMenuHandler>("MainMenuCanvas").ButtonClicked(9);
        Seconds(0.1f);
        Assert.True(Active("QuotesCanvas"));
        Assert.Equal(FIRST_QUOTE, TextOf("upperImageText1"));
        // Opened from the main menu, the card returns to the menu on back; button 8 there then
        // leaves the card's canvas inactive.
        EngineHost.PressBack();
        Seconds(0.2f);
        Assert.True(Active("MainMenuCanvas"));
        Script<MainMenuHandler>("MainMenuCanvas").ButtonClicked(8);
        Seconds(0.2f);
        Assert.False(Active("QuotesCanvas"));
    }
}
