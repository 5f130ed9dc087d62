/*
 * Plays the puzzle screen end to end through GamePlayHandler. The tests cover the setup choices of
 * layout, mode and grid, picture browsing, cutting and shuffling the picture, and the three
 * tile-moving rules. They also cover the time and move limits, the finish and game-over screens,
 * the in-game buttons with the back key, and the rotating other-app buttons. StartRound and Play
 * take three numbers, and a first number of 3 yields the layout with one hidden tile. Tile
 * positions are read back through SlotOf and TileAt, and time is advanced with Seconds or
 * EngineHost frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PuzzleTests : GameTest
{
    [Fact]
    public void SetupChoosesLayoutModeAndGridAndRemembersThem()
    {
        GamePlayHandler game = ToPuzzle();
        Assert.True(Active("ModeCanvas"));
        // The first GetPattern for a layout only stores and highlights it. Calling it again with
        // the same number confirms it and opens picture selection.
        game.GetPattern(2);
        Assert.Equal(2, PlayerPrefs.GetInt("PlayModePrefeb", 0));
        Assert.Equal("play-switch", PictureOf("SwitchButton"));
        Assert.Equal("mode-classic", PictureOf("ClassicButton"));
        Assert.False(Active("ImageSelectionCanvas"));
        game.GetPattern(2);
        Assert.True(Active("ImageSelectionCanvas"));
        Assert.False(Active("ModeCanvas"));
        game.OnModeValueChange(2);
        Assert.Equal(2, PlayerPrefs.GetInt("ModePrefeb", 0));
        Assert.Equal("toggle_on", PictureOf("TimeBackground"));
        Assert.Equal("toggle_off", PictureOf("ClassicBackground"));
        Script<Slider>("GridSlider").value = 5;
        game.OnGridValueChanged();
        Assert.Equal("GRID : 5x5", TextOf("SliderValueText"));
        Assert.Equal(5, PlayerPrefs.GetInt("GridValuePrefeb", 0));

        // Switching to layout 3 shows the remembered 5x5 grid. A slider value of 2 is stored as 3,
        // so that layout never goes below 3x3, while layout 1 accepts 2x2.
        game.GetPattern(3);
        game.GetPattern(3);
        Assert.Equal("GRID : 5x5", TextOf("SliderValueText"));
        Script<Slider>("GridSlider").value = 2;
        game.OnGridValueChanged();
        Assert.Equal(3, PlayerPrefs.GetInt("GridValuePrefeb", 0));
        game.GetPattern(1);
        game.GetPattern(1);
        Script<Slider>("GridSlider").value = 2;
        game.OnGridValueChanged();
        Assert.Equal("GRID : 2x2", TextOf("SliderValueText"));
    }

    [Fact]
    public void PicturesAreChosenBySwipeOrArrowsAndWrap()
    {
        GamePlayHandler game = ToPuzzle();
        game.GetPattern(1);
        Assert.Equal("01/20", TextOf("ImageNoText"));
        // The picture index wraps around, so going back from 01 gives 20/20 and going forward from
        // 20 gives 01.
        game.PreviousImage();
        Assert.Equal("20/20", TextOf("ImageNoText"));
        Assert.Equal("20", PictureOf("SelectedImage"));
        game.NextImage();
        Assert.Equal("01/20", TextOf("ImageNoText"));
        Input.mousePosition = Vector3.zero;
        // A swipe 40 units to the right moves to the next picture and hides the arrow panel. The
        // next gesture starts where that one ended, and a drop of 65 units goes back to 01. A
        // gesture with no movement changes nothing.
        game.TouchBeginSelection();
        Input.mousePosition = new Vector3(40, 5, 0);
        game.TouchReleaseSelection();
        Assert.Equal("02/20", TextOf("ImageNoText"));
        Assert.False(Active("ArrowPanel"));
        game.TouchBeginSelection();
        Input.mousePosition = new Vector3(40, -60, 0);
        game.TouchReleaseSelection();
        Assert.Equal("01/20", TextOf("ImageNoText"));
        game.TouchBeginSelection();
        game.TouchReleaseSelection();
        Assert.Equal("01/20", TextOf("ImageNoText"));
    }

    [Fact]
    public void ARoundCutsThePictureShowsItThenShuffles()
    {
        GamePlayHandler game = ToPuzzle();
        game.GetPattern(2);
        game.GetPattern(2);
        Script<Slider>("GridSlider").value = 3;
        game.OnGridValueChanged();
        game.PlayButtonClicked();
        Assert.True(Active("Grid_3"));
        Assert.False(Active("Grid_4"));
        // At grid 3, each tile sprite is expected to be 140 pixels wide.
        Assert.Equal(140, Obj("Img_0").GetComponent<Image>().sprite.texture.width);
        // The whole picture is shown at about 1.8 s and hidden again by 2.3 s. Only after that are
        // the tiles expected to be shuffled into a permutation of the nine slots.
        Seconds(1.8f);
        Assert.True(Active("PreviewImage"));
        Seconds(0.5f);
        Assert.False(Active("PreviewImage"));
        int[] slots = Enumerable.Range(0, 9).Select(delegate (int i) { return SlotOf("Img_" + i, 3); }).ToArray();
        Assert.Equal(Enumerable.Range(0, 9), slots.OrderBy(delegate (int i) { return i; }));

        // Layout 3 at grid 4 should hide exactly one of the 16 tiles, and that tile must not be
        // Img_15.
        Play(game, 3, 1, 4);
        Assert.Equal(1, Enumerable.Range(0, 16).Count(delegate (int i) { return !Active("Img_" + i); }));
        Assert.True(Active("Img_15"));
        // Sixteen fresh shuffles are sampled. For each one, the pairs out of order across the nine
        // slot values are counted, with the hidden tile counted at its own index. On a board of
        // odd width, an even count is what makes a sliding layout solvable.
        for (int round = 0; round < 16; round++)
        {
            Play(game, 3, 1, 3);
            slots = Enumerable.Range(0, 9).Select(delegate (int i) { return Active("Img_" + i) ? SlotOf("Img_" + i, 3) : i; }).ToArray();
            int inversions = Enumerable.Range(0, 9).Sum(delegate (int i) { return Enumerable.Range(i + 1, 8 - i).Count(delegate (int j) { return slots[i] > slots[j]; }); });
            Assert.True(inversions % 2 == 0, "a slide layout that cannot be solved");
        }
    }

    [Fact]
    public void TheRoundUsesThePictureTopRowFirst()
    {
        Texture2D picture = new Texture2D(60, 60);
        // SetPixels fills from the bottom row upward, so the first 1800 pixels, which are rows 0
        // to 29, make the bottom half blue and the top half red.
        picture.SetPixels(Enumerable.Range(0, 3600).Select(delegate (int i) { return i < 1800 ? new Color(0, 0, 1, 1) : new Color(1, 0, 0, 1); }).ToArray());
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Images"));
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "Images", "21.png"), picture.EncodeToPNG());
        PlayerPrefs.SetInt("LastPlayedImagePrefeb", 21);
        // Img_0's bottom-left pixel must be red, so the first tile comes from the top of the
        // picture. Img_3 must be blue, taken from the bottom half.
        GamePlayHandler game = StartRound(1, 1, 2);
        Assert.Equal(1f, Obj("Img_0").GetComponent<Image>().sprite.texture.GetPixels(0, 0, 1, 1)[0].r);
        Assert.Equal(1f, Obj("Img_3").GetComponent<Image>().sprite.texture.GetPixels(0, 0, 1, 1)[0].b);
        // GetSlices(picture, 2) cuts four 30×30 pieces. The pixel at (29, 29) of slices[1, 0] lies
        // in the blue bottom half.
        Texture2D[,] slices = game.GetSlices(picture, 2);
        Assert.Equal(1f, slices[1, 0].GetPixels(29, 29, 1, 1)[0].b);
        Assert.Equal(30, slices[0, 1].width);
    }

    [Fact]
    public void TimeAndMoveLimitsFollowLayoutAndGrid()
    {
        GamePlayHandler game = Play(ToPuzzle(), 3, 2, 4, 0);
        // The timer reads 00:00 until the round starts. After that, layout 3 at grid 4 in mode 2
        // is expected to start at 05:20, which is 320 seconds.
        Until(delegate { return TextOf("TimerText") != "00:00"; });
        Assert.Equal("05:20", TextOf("TimerText"));
        // The move limit depends on layout and grid: 28 for layout 1 at 4, 55 for layout 2 at 5,
        // 90 for layout 3 at 3 and 240 for layout 3 at 4.
        Play(game, 1, 3, 4);
        Assert.Equal("00/28", TextOf("MovesText"));
        Play(game, 2, 3, 5);
        Assert.Equal("00/55", TextOf("MovesText"));
        Play(game, 3, 3, 3);
        Assert.Equal("00/90", TextOf("MovesText"));
        Play(game, 3, 3, 4);
        Assert.Equal("00/240", TextOf("MovesText"));
    }

    [Fact]
    public void SolvingAClassicRoundShowsTheShareCanvasWithAQuote()
    {
        GamePlayHandler game = StartRound(1, 1, 3);
        // In layout 1, a tile dropped on empty space stays where it was dropped.
        Drag(game, "Img_0", new Vector3(900, 900, 0));
        Assert.Equal(new Vector3(900, 900, 0), Obj("Img_0").transform.position);
        Solve(game, 3);
        // Solving a 3x3 round is expected to take exactly nine counted moves.
        Assert.Equal("09", TextOf("MovesText"));
        EngineHost.RunFrame();
        Assert.True(Active("ShareCanvas"));
        Assert.Equal("completed", PictureOf("gameOverImg"));
        Assert.Equal("1", PictureOf("ShareImage"));
        Assert.Equal("Do not let your hearts be troubled. Trust in God; trust also in me.", TextOf("QuotText"));
        Seconds(1);
        Assert.False(Active("GameOverImage"));
        // Button 4 returns to the main menu and button 8 there starts a new round. After a second
        // solve, the game-over image must stay hidden and no engine errors may be logged.
        game.ButtonClicked(4);
        Seconds(0.1f);
        Script<MainMenuHandler>("MainMenuCanvas").ButtonClicked(8);
        Seconds(0.5f);
        Solve(Play(Script<GamePlayHandler>("GameCanvas"), 1, 1, 2), 2);
        Seconds(1.1f);
        Assert.False(Active("GameOverImage"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void SwitchSwapsOrReturnsAndClassicSwapsOnAnOccupiedTile()
    {
        GamePlayHandler game = StartRound(2, 1, 3);
        Vector3 start = Obj("Img_0").transform.position;
        // In layout 2, a drop away from any tile snaps back and costs no move.
        Drag(game, "Img_0", new Vector3(900, 900, 0));
        Assert.Equal(start, Obj("Img_0").transform.position);
        Assert.Equal("00", TextOf("MovesText"));
        // The target is the slot after Img_0's, wrapping around from 8 to 0, so it always holds a
        // different tile to swap with.
        int target = (SlotOf("Img_0", 3) + 1) % 9;
        string other = Enumerable.Range(0, 9).Select(delegate (int i) { return "Img_" + i; }).First(delegate (string n) { return SlotOf(n, 3) == target; });
        Drag(game, "Img_0", TileAt(3, target));
        Assert.Equal(target, SlotOf("Img_0", 3));
        StringWriter shown = new StringWriter();
        TextWriter console = Console.Out;
        // Program.Run writes to the console, so Console.Out is swapped for a StringWriter to
        // capture the line and then restored.
        Console.SetOut(shown);
        Program.Run("show Img_0");
        Console.SetOut(console);
        Assert.EndsWith(" at " + (Vector2)TileAt(3, target) + Environment.NewLine, shown.ToString());
        // The swap is expected to send the other tile to Img_0's starting position and to count
        // one move.
        Assert.Equal(start, Obj(other).transform.position);
        Assert.Equal("01", TextOf("MovesText"));
    }

    [Fact]
    public void SlideMovesOnlyANeighbourIntoTheEmptyCell()
    {
        GamePlayHandler game = StartRound(3, 1, 3);
        int hidden = Enumerable.Range(0, 9).First(delegate (int i) { return !Active("Img_" + i); });
        // Two slots are neighbours if they sit in the same row and differ by one, or differ by
        // three, which means the same column in adjacent rows.
        System.Func<int, int, bool> adjacent = delegate (int x, int y) { return x / 3 == y / 3 && System.Math.Abs(x - y) == 1 || System.Math.Abs(x - y) == 3; };
        string[] images = Enumerable.Range(0, 9).Where(delegate (int i) { return i != hidden; }).Select(delegate (int i) { return "Img_" + i; }).ToArray();
        string far = images.First(delegate (string n) { return !adjacent(SlotOf(n, 3), hidden); });
        Drag(game, far, TileAt(3, hidden));
        Assert.NotEqual(hidden, SlotOf(far, 3));
        Assert.Equal("00", TextOf("MovesText"));
        string near = images.First(delegate (string n) { return adjacent(SlotOf(n, 3), hidden); });
        int from = SlotOf(near, 3);
        Drag(game, near, TileAt(3, hidden));
        Assert.Equal(hidden, SlotOf(near, 3));
        Assert.Equal("01", TextOf("MovesText"));
        // After the neighbour moves, its old cell is the empty one. A tile that is not next to
        // that cell must not move, so the count stays at 01.
        Drag(game, images.First(delegate (string n) { return n != near && !adjacent(SlotOf(n, 3), from); }), TileAt(3, from));
        Assert.Equal("01", TextOf("MovesText"));
    }

    [Fact]
    public void TimeRunningOutOrMovesUsedUpShowTheGameOverPopup()
    {
        GamePlayHandler game = StartRound(1, 2, 2);
        // A 2x2 round in mode 2 is expected to still be running at 20 s and to have ended by 26 s.
        Seconds(20);
        Assert.False(Active("GameOverPopup"));
        Seconds(6);
        Assert.True(Active("GameOverPopup"));
        Assert.Equal("gameover", PictureOf("gameOverImg"));

        // NewRun presumably clears state left by the time-limited round. Mode 3 at grid 2 then
        // allows ten moves.
        NewRun();
        game = StartRound(1, 3, 2);
        Assert.Equal("00/10", TextOf("MovesText"));
        for (int i = 0; i < 9; i++)
        {
            // Dragging Img_0 back and forth between slots 1 and 2 spends one move per drag. The
            // popup must wait for the tenth move, and it appears a frame later.
            Drag(game, "Img_0", TileAt(2, 1 + i % 2));
        }
        Assert.False(Active("GameOverPopup"));
        Drag(game, "Img_0", TileAt(2, 1));
        EngineHost.RunFrame();
        Assert.Equal("10/10", TextOf("MovesText"));
        Assert.True(Active("GameOverPopup"));
    }

    [Fact]
    public void InGameButtonsAndTheBackKeysLayers()
    {
        GamePlayHandler game = StartRound(1, 1, 3);
        game.ButtonClicked(7);
        Assert.False(Active("HelpImage"));
        game.ButtonClicked(3);
        Assert.True(Active("MenuPanel"));
        EngineHost.PressBack();
        Seconds(0.4f);
        Assert.False(Active("MenuPanel"));

        // Button 2 shows the preview and freezes the timer. The timer text must not change during
        // the 3 s wait, and it runs again once the preview closes.
        game.ButtonClicked(2);
        Assert.True(Active("PreviewImage"));
        string paused = TextOf("TimerText");
        Seconds(3);
        Assert.Equal(paused, TextOf("TimerText"));
        Seconds(1.6f);
        Assert.False(Active("PreviewImage"));
        Assert.NotEqual(paused, TextOf("TimerText"));

        // Button 9 moves on to the next picture, so LastPlayedImagePrefeb becomes 2. Buttons 3 and
        // then 5 close the menu and show the preview again.
        game.ButtonClicked(9);
        Assert.Equal(2, PlayerPrefs.GetInt("LastPlayedImagePrefeb", 0));
        game.ButtonClicked(3);
        game.ButtonClicked(5);
        Seconds(0.3f);
        Assert.False(Active("MenuPanel"));
        Assert.True(Active("PreviewImage"));
        Seconds(3.5f);

        // The back key steps out one layer at a time: the round, then picture selection, then the
        // mode screen. No banner may be shown along the way.
        EngineHost.PressBack();
        Seconds(0.4f);
        Assert.True(Active("ImageSelectionCanvas"));
        EngineHost.PressBack();
        Seconds(0.4f);
        Assert.True(Active("ModeCanvas"));
        Assert.False(Shown("ad: banner shown at Top"));
        Assert.Empty(EngineHost.Errors);
        game.GetPattern(1);
        game.ButtonClicked(6);
        Assert.True(Active("ImageSelectionCanvas"));
        game.ButtonClicked(4);
        Seconds(0.1f);
        Assert.True(Active("MainMenuCanvas"));
    }

    [Fact]
    public void BackOnTheModeScreenReturnsToTheMainMenu()
    {
        ToPuzzle();
        EngineHost.PressBack();
        Seconds(0.1f);
        Assert.True(Active("MainMenuCanvas"));
    }

    [Fact]
    public void OtherAppButtonsRotateAndOpenTheShownApp()
    {
        GamePlayHandler game = ToPuzzle();
        // The two other-app buttons show a pair of app names from a list of four pairs. Each
        // SetDownloadAppButton moves to the next pair and wraps around to the first.
        // DownloadApp(1) or (2) opens the app on the left or right button.
        Assert.Equal("sea", TextOf("LeftAdButton"));
        Assert.Equal("dog", PictureOf("RightAdButton"));
        game.DownloadApp(2);
        Assert.True(Shown("phone: open url http://www.puzzlestudio.example/admin/puzzle_redirect.php?appid=com.puzzlestudio.jigsawpuzzle.dog"));
        string[] pairs = { "love flag", "usa animal", "christmas ganesh", "sea dog" };
        foreach (string pair in pairs)
        {
            game.SetDownloadAppButton();
            Assert.Equal(pair, TextOf("LeftAdButton") + " " + TextOf("RightAdButton"));
        }
        game.SetDownloadAppButton();
        game.DownloadApp(1);
        Assert.True(Shown("phone: open url http://www.puzzlestudio.example/admin/puzzle_redirect.php?appid=com.puzzlestudio.jigsawpuzzle.love"));
    }

    [Fact]
    public void TheLoadingSceneMovesOnToThePuzzle()
    {
        ToMainMenu(false);
        Script<MainMenuHandler>("MainMenuCanvas").ButtonClicked(8);
        EngineHost.RunFrame();
        Assert.True(Active("LoadingCanvas"));
        EngineHost.RunFrames(2);
        Assert.True(Active("GameCanvas"));
    }
}
