/*
 * Tests the truth-or-dare list screen and the ElnonorDbHandler rows behind it. After each change
 * the screen is reopened by reloading its scene and checked through its labels and sprites, and
 * stored rows are also read back directly. Check clicks a row's checkbox and lets frames run
 * before the next step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ListTests : GameTest
{
    /// <summary>
    /// Each call reloads the scene, so the returned handler is a new one that shows the latest
    /// rows.
    /// </summary>
    private static LevelListHandler OpenTruthOrDare()
    {
        SceneManager.LoadScene("truth_and_dare_scene");
        Seconds(0.6f);
        return Script<LevelListHandler>("TruthDareCanvas");
    }

    private static void Check(string aBox)
    {
        // 0.32 s of frames pass after each click before the next check.
        Script<LevelListHandlerClickEvent>(aBox).CheckBoxItemClicked(0);
        Seconds(0.32f);
    }

    [Fact]
    public void TheTruthOrDareListIsSeededSwitchedAndChangesModes()
    {
        ToMainMenu(false);
        LevelListHandler list = OpenTruthOrDare();
        // A fresh run shows the seeded TRUTH list of 20 rows with the teens icon.
        Assert.Equal("TRUTH", TextOf("title_text"));
        Assert.Equal("What is the funniest thing that has happened to your life?", TextOf("list1"));
        Assert.Equal("What is your dream wedding?", TextOf("list20"));
        Assert.Equal("teens_icon", PictureOf("title_icon"));
        Assert.Equal("dare1", PictureOf("truth_and_dare_icon"));
        // Button 3 switches to dares; the change shows once the scene is reloaded.
        list.ButtonClicked(3);
        list = OpenTruthOrDare();
        Assert.Equal("DARES", TextOf("title_text"));
        Assert.Equal("Sing a song in female/male voice", TextOf("list1"));
        // Button 10 opens the mode dialog and button 8 picks the kids set, stored as ModeType 0
        // with TruthOrDare also 0.
        list.ButtonClicked(10);
        Assert.True(Active("ModeDialog"));
        list.ButtonClicked(8);
        list = OpenTruthOrDare();
        Assert.Equal("kids_icon", PictureOf("title_icon"));
        Assert.Equal("Tell those poems that you have learnt in first class.", TextOf("list1"));
        Assert.Equal(0, PlayerPrefs.GetInt("ModeType", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("TruthOrDare", -1));
        // Printed is cleared so the banner line can only come from the back press.
        EngineHost.Printed.Clear();
        EngineHost.PressBack();
        Seconds(0.6f);
        Assert.True(Shown("ad: banner shown at Top"));
    }

    [Fact]
    public void TheTruthOrDareListAddsEditsAndDeletesCheckedRowsWithConfirmation()
    {
        ToMainMenu(false);
        // Three rows written before the scene opens are listed as rows 1 to 3, in insertion order.
        ElnonorDbHandler db = new ElnonorDbHandler();
        foreach (string text in new[] { "A", "B", "C" })
        {
            db.insertItem2(text, 1, 1);
        }
        LevelListHandler list = OpenTruthOrDare();
        Assert.Equal("C", TextOf("list3"));
        list.ButtonClicked(1);
        Assert.True(Active("InputDialog"));
        // The empty entry fails the length check and the apostrophe fails the character check.
        foreach (string refused in new[] { string.Empty, "it's" })
        {
            Type("InputDialog", refused);
            list.ButtonClicked(4);
        }
        Assert.True(Shown("toast: Invalid Length"));
        Assert.True(Shown("toast: Invalid characters ' / fonud"));
        Type("InputDialog", "D");
        list.ButtonClicked(4);
        list = OpenTruthOrDare();
        Assert.Equal("D", TextOf("list4"));
        // Tapping row 1 opens the edit dialog with its text and the TRUTH title; saving replaces
        // the row in place.
        Script<LevelListHandlerClickEvent>("panel1").ListItemClicked(0);
        Assert.Equal("A", TextOf("InputDialog"));
        Assert.Equal("TRUTH", TextOf("title_text_input_dlg"));
        Type("InputDialog", "A2");
        list.ButtonClicked(4);
        list = OpenTruthOrDare();
        Assert.Equal("A2", TextOf("list1"));

        // Delete with nothing checked only prints a toast.
        list.ButtonClicked(2);
        Assert.True(Shown("toast: No record selected"));
        // All four rows checked cannot be deleted. Unchecking rows 1 and 3 leaves two checked, B
        // and D.
        foreach (string box in new[] { "mark_unmark1", "mark_unmark2", "mark_unmark3", "mark_unmark4" })
        {
            Check(box);
        }
        Assert.Equal("mark", PictureOf("mark_unmark1"));
        list.ButtonClicked(2);
        Assert.True(Shown("toast: All records cannot be deleted. Minimum 1 record is required"));
        Check("mark_unmark1");
        Check("mark_unmark3");
        Assert.Equal("unmark", PictureOf("mark_unmark1"));
        list.ButtonClicked(2);
        Assert.True(Active("ConfirmationDialog"));
        Assert.Equal("Delete 2 records?", TextOf("confirmationDlgText"));
        // Button 1 closes the confirmation without deleting, so a second delete is needed. Button
        // 0 confirms, and exactly one success toast is printed.
        Script<ConfirmationDlg>("ConfirmationDialog").ButtonClicked(1);
        Assert.False(Active("ConfirmationDialog"));
        list.ButtonClicked(2);
        Script<ConfirmationDlg>("ConfirmationDialog").ButtonClicked(0);
        Assert.Single(EngineHost.Printed.FindAll(delegate (string p) { return p == "toast: 2 records deleted successfully"; }));
        OpenTruthOrDare();
        // A2 and C remain, in that order.
        Assert.Equal(new[] { "A2", "C" }, new[] { ((DbItem)db.ReadAllData(1, 1)[0]).mTruthOrDareText, ((DbItem)db.ReadAllData(1, 1)[1]).mTruthOrDareText });
    }

    [Fact]
    public void NextQuestionSeedsOnceReturnsRowsInTurnWrapsAndKeepsThePosition()
    {
        // No scene is loaded: ReadTextForGame seeds the table with 20 rows on first use and
        // returns them in turn.
        ElnonorDbHandler db = new ElnonorDbHandler();
        Assert.Equal("What is the funniest thing that has happened to your life?", db.ReadTextForGame(1, 1));
        Assert.Equal("Name a Guy/Girl who you want to date?", db.ReadTextForGame(1, 1));
        Assert.Equal(20, db.GetCount(1, 1));
        // The position is kept in QUESTION_COUNT and survives a restart. Set to 19, the next call
        // gives row 20 and the one after wraps to row 1.
        Restart();
        Assert.Equal(2, PlayerPrefs.GetInt("QUESTION_COUNT", 0));
        PlayerPrefs.SetInt("QUESTION_COUNT", 19);
        Assert.Equal("What is your dream wedding?", db.ReadTextForGame(1, 1));
        Assert.Equal("What is the funniest thing that has happened to your life?", db.ReadTextForGame(1, 1));
        Assert.Equal(20, db.GetCount(1, 1));
        // isRecordExist matches only the exact text.
        Assert.True(db.isRecordExist("Tell 5 secrets of yours?"));
        Assert.False(db.isRecordExist("Tell 6 secrets of yours?"));
        // After deleteAllRecord the next read seeds the table again, and the kept position, one
        // past row 1, gives row 2.
        db.deleteAllRecord();
        Assert.Equal(0, db.GetCount(1, 1));
        Assert.Equal("Name a Guy/Girl who you want to date?", db.ReadTextForGame(1, 1));
    }
}
