/*
 * Checks the main menu and its dialogs through the shared GameTest helpers. Menu buttons are
 * pressed by number, and the outcome is read from printed phone, ad and scene lines, active
 * canvases, sprite names and the background music source. Some tests continue across Restart to
 * see what stays stored on the same phone; others press back to walk through the layers of open
 * panels.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    private static MainMenuHandler Menu() { return Script<MainMenuHandler>("MainMenuCanvas"); }

    /// <summary>
    /// Background music counts as playing when the music object's AudioSource is playing.
    /// </summary>
    private static bool IsMusicPlaying() { return Script<AudioSource>("AudioSourceBackgroundMusic").isPlaying; }

    [Fact]
    public void MainMenuButtonsDoWhatTheySay()
    {
        // Answering No to sound keeps the music off.
        ToMainMenu(false);
        Assert.False(IsMusicPlaying());
        // Buttons 2, 3, 5, 11 and 12 only pass requests to the phone: a share intent, two pages to
        // open, an e-mail and the notification settings.
        Menu().ButtonClicked(2);
        Assert.True(Shown("phone: start intent action=android.intent.action.SEND type=text/plain android.intent.extra.TITLE=Share Via android.intent.extra.SUBJECT=Game for You android.intent.extra.TEXT=Hi! sharing you awesome game Picture Puzzle. https://play.google.com/store/apps/details?id=com.mmitpuzzles.picturepuzzle"));
        Menu().ButtonClicked(3);
        Assert.True(Shown("phone: open url https://www.facebook.com/examplepage/"));
        Menu().ButtonClicked(5);
        Assert.True(Shown("phone: open url com.mmitpuzzles.picturepuzzle"));
        // Button 4 opens About and button 7 closes it; button 10 closes SelectionScene.
        Menu().ButtonClicked(4);
        Assert.True(Active("AboutCanvas"));
        Menu().ButtonClicked(7);
        Assert.False(Active("AboutCanvas"));
        Menu().ButtonClicked(11);
        Assert.True(Shown("phone: e-mail to support@example.com"));
        Menu().ButtonClicked(12);
        Assert.True(Shown("phone: notification settings"));
        Obj("SelectionScene").SetActive(true);
        Menu().ButtonClicked(10);
        Assert.False(Active("SelectionScene"));
        // Button 9 loads the quotes scene.
        Menu().ButtonClicked(9);
        Seconds(0.1f);
        Assert.True(Shown("scene: Whatsapp_Quots_Scene"));

        // Printed is cleared so the scene checks below only see the loads made by going back and
        // pressing button 1.
        EngineHost.Printed.Clear();
        Script<WhatsappQuotsHandler>("QuotesCanvas").ButtonClicked(1);
        Seconds(0.5f);
        Menu().ButtonClicked(1);
        Seconds(0.5f);
        // Button 1 goes straight to the game scene, with no loading scene in between.
        Assert.True(Shown("scene: Game_Play_Scene"));
        Assert.False(Shown("scene: Loading_Scene"));
    }

    [Fact]
    public void TheSoundButtonStopsAndStartsTheMusicAndSwapsItsIcon()
    {
        // Answering Yes starts the music.
        ToMainMenu(true);
        Assert.True(IsMusicPlaying());
        Assert.Equal("volume_on", PictureOf("SoundButton"));
        // Button 6 toggles the music, the shared mIsSoundEnable flag and the button's sprite.
        Menu().ButtonClicked(6);
        Assert.False(IsMusicPlaying());
        Assert.False(EntryExitDialogHandler.mIsSoundEnable);
        Assert.Equal("volume_off", PictureOf("SoundButton"));
        Menu().ButtonClicked(6);
        Assert.True(IsMusicPlaying());
        Assert.Equal("volume_on", PictureOf("SoundButton"));
    }

    [Fact]
    public void TheMusicHandlerKeepsTheSameClipAndSwitchesToAnother()
    {
        ToMainMenu(true);
        BackgroundMusicHandler music = Script<BackgroundMusicHandler>("AudioSourceBackgroundMusic");
        // Each clip is one second long: 44100 samples on one channel at 44100 Hz.
        AudioClip first = AudioClip.Create("first", 44100, 1, 44100, false);
        AudioClip second = AudioClip.Create("second", 44100, 1, 44100, false);
        music.StopBackgroundMusic();
        music._AudioClips = new[] { first, second };
        music.PlayBackgroundMusic(0, false);
        Seconds(0.6f);
        // Asking again for the clip already in use does not restart it, so after 1.2 s in total
        // the one-second clip has ended and nothing plays.
        music.PlayBackgroundMusic(0, false);
        Seconds(0.6f);
        Assert.False(music.IsPlaying());
        music.PlayBackgroundMusic(0, false);
        // A different index swaps the source's clip.
        music.PlayBackgroundMusic(1, false);
        Assert.Same(second, Script<AudioSource>("AudioSourceBackgroundMusic").clip);
        // With sound disabled, a play request is ignored even with the second argument true.
        EntryExitDialogHandler.mIsSoundEnable = false;
        music.StopBackgroundMusic();
        music.PlayBackgroundMusic(0, true);
        Assert.False(music.IsPlaying());
    }

    [Fact]
    public void TheNotificationToggleFlipsTheLabelAndTheStatusKeptAcrossRuns()
    {
        ToMainMenu(false);
        Assert.Equal("Notification on", TextOf("NotificationStatusText"));
        // The toggle flips the label and the plugin's status, and the off state is kept across
        // Restart.
        Menu().HandleNotification();
        Assert.Equal("Notification off", TextOf("NotificationStatusText"));
        Assert.False(AlertHandlerPlugin.GetInstance().GetNotificationStatus());
        Restart();
        ToMainMenu(false);
        Assert.Equal("Notification off", TextOf("NotificationStatusText"));
        Assert.False(AlertHandlerPlugin.GetInstance().GetNotificationStatus());
        // Turning it back on shows the label with a capital O and sets
        // ElnonorNotificationHandler.mStatus to "1".
        Menu().HandleNotification();
        Assert.Equal("Notification On", TextOf("NotificationStatusText"));
        Assert.Equal("1", com.mmitpuzzles.alarmservices.ElnonorNotificationHandler.mStatus);
    }

    [Fact]
    public void TheEntryDialogAsksForSoundOnTheFirstMainMenuOnly()
    {
        // After 7.5 s the start sequence reaches the main menu with the sound question open and no
        // music.
        SceneTable.Start();
        Seconds(7.5f);
        Assert.Equal("Play with sound?", TextOf("EntryExitDialog"));
        Assert.True(Active("EntryExitDialog"));
        Assert.False(IsMusicPlaying());
        // Button 3 opens a store page and leaves the dialog open. Button 1 answers Yes: the music
        // starts, a bottom banner shows and the rate-us dialog follows.
        Script<EntryExitDialogHandler>("EntryExitDialog").ButtonClicked(3);
        Assert.True(Shown("phone: open url https://play.google.com/store/apps/dev?id=0000000000000000000"));
        Script<EntryExitDialogHandler>("EntryExitDialog").ButtonClicked(1);
        Assert.False(Active("EntryExitDialog"));
        Assert.True(IsMusicPlaying());
        Assert.True(Shown("ad: banner shown at Bottom"));
        Assert.True(Active("RateUsDialog"));
        // The rate-us dialog's button 1 opens the game's store page and closes the dialog.
        Script<RateUsHandler>("RateUsDialog").ButtonClicked(1);
        Assert.True(Shown("phone: open url com.mmitpuzzles.picturepuzzle"));
        Assert.False(Active("RateUsDialog"));

        // Going to the puzzle and back with GameCanvas button 4 returns to the menu without asking
        // about sound again.
        Menu().ButtonClicked(8);
        Seconds(0.5f);
        Script<GamePlayHandler>("GameCanvas").ButtonClicked(4);
        Seconds(0.5f);
        Assert.True(Active("MainMenuCanvas"));
        Assert.False(Active("EntryExitDialog"));
    }

    [Fact]
    public void TheBackKeyClosesEachLayerThenAsksToExit()
    {
        ToMainMenu(true);
        // Program.Run is given a command that activates SelectionScene, and the rate-us dialog is
        // opened on top.
        Program.Run("SelectionScene SetActive true");
        RateUsHandler.GetInstance().showRateUsDialog();
        // Each back press closes one layer. SelectionScene closes before the rate-us dialog, and
        // About closes before SettingCanvas even though SettingCanvas was opened later.
        EngineHost.PressBack();
        Seconds(0.4f);
        Assert.False(Active("SelectionScene"));
        Assert.True(Active("RateUsDialog"));
        EngineHost.PressBack();
        Seconds(0.4f);
        Assert.False(Active("RateUsDialog"));
        Menu().ButtonClicked(4);
        Program.Run("SettingCanvas SetActive true");
        EngineHost.PressBack();
        Seconds(0.4f);
        Assert.False(Active("AboutCanvas"));
        Assert.True(Active("SettingCanvas"));
        EngineHost.PressBack();
        Seconds(0.4f);
        Assert.False(Active("SettingCanvas"));

        // With nothing left open, back asks to exit and pauses the music. Button 2 declines and
        // resumes it; button 1 quits.
        EngineHost.PressBack();
        Seconds(0.4f);
        Assert.Equal("Exit the game?", TextOf("EntryExitDialog"));
        Assert.False(IsMusicPlaying());
        Script<EntryExitDialogHandler>("EntryExitDialog").ButtonClicked(2);
        Assert.True(IsMusicPlaying());
        EngineHost.PressBack();
        Seconds(0.4f);
        Script<EntryExitDialogHandler>("EntryExitDialog").ButtonClicked(1);
        Assert.True(Shown("phone: app exits"));
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void BackWhileTheEntryDialogShowsExitsTheApp()
    {
        SceneTable.Start();
        Seconds(7.5f);
        // Back while the first sound question is open quits at once.
        EngineHost.PressBack();
        Assert.True(EngineHost.HasQuit);
    }
}
