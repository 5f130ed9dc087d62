/*
 * Exercises the phone-facing helpers through their singletons, without a device. It covers the
 * game-over dialog, the country chooser, the XML parser, the alert and notification plugin, the ad
 * wrapper and the small animation components. Each test drives a helper directly and then checks
 * its effects. Those effects show up as on-screen label text and active objects, stored
 * PlayerPrefs values, lines in EngineHost.Printed, and values handed to subscribed delegates.
 * Answers that would come from the phone are supplied through UnityPlayer.AnswerChooser. Network
 * answers are queued with Reply before the call that reads them.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhoneTests : GameTest
{
    [Fact]
    public void TheGameOverDialogShowsLocalAndTopScoresAndReportsItsButtons()
    {
        ToPuzzle();
        GameOverHandler dialog = GameOverHandler.GetInstance();
        Assert.False(dialog.IsGameOverDialog());
        // Current score 7 beats the stored best of 3, so LocalTopScore is expected to become 7
        // while the dialog still labels 3 as the best score.
        dialog.showGameOverDialog(7, 3, "Bo");
        Assert.True(dialog.IsGameOverDialog());
        Assert.Equal("Name : Bo", TextOf("local_top_score_name"));
        Assert.Equal("Best Score : 3", TextOf("local_top_score"));
        Assert.Equal("Current Score : 7", TextOf("local_current_score"));
        Assert.Equal(7, PlayerPrefs.GetInt("LocalTopScore", 0));
        // The global top-score labels are only filled a couple of frames later, so they are
        // checked after RunFrames(2) rather than right after the dialog opens.
        EngineHost.RunFrames(2);
        Assert.Equal("Name : Ann", TextOf("global_top_score_name"));
        Assert.Equal("Country : India", TextOf("global_player_country"));
        Assert.Equal("Best Score : 42", TextOf("global_top_score"));
        Assert.Equal("Level Completed", TextOf("game_over_title"));
        GameOverHandler.EGameOverEvents chosen = 0;
        // Buttons 1 to 3 are expected to map one-to-one onto EGameOverEvents values and to close
        // the dialog each time. A handler is added on every pass, but every copy writes the same
        // value into chosen, so the check still holds.
        foreach (int button in new[] { 1, 2, 3 })
        {
            GameOverHandler._mHandleGameEvent += delegate (GameOverHandler.EGameOverEvents e) { chosen = e; };
            dialog.HandleGameOverDialogEvent(button);
            Assert.Equal((GameOverHandler.EGameOverEvents)button, chosen);
            Assert.False(dialog.IsGameOverDialog());
        }

        // A different global reply is queued before the second dialog. Even so, the global name
        // label is expected to keep its earlier value.
        Reply(SCORE, "Cy<br/>Peru");
        // 12 against a best of 9 raises LocalTopScore to 12. This variant titles the dialog "Game
        // Over" and leaves the next-level button inactive.
        dialog.showGameOverDialogWithoutNextLevelButon(12, 9, "Bo");
        EngineHost.RunFrames(2);
        Assert.Equal(12, PlayerPrefs.GetInt("LocalTopScore", 0));
        Assert.Equal("Game Over", TextOf("game_over_title"));
        Assert.Equal("Name : Ann", TextOf("global_top_score_name"));
        Assert.False(Active("nextLevelGameOverDlg"));
    }

    [Fact]
    public void TheCountryChooserHandsTheChosenCountryOn()
    {
        string chosen = null;
        CountryListHandler.GetInstance()._mEventCountryList += delegate (string aName) { chosen = aName; };
        CountryListHandler.GetInstance().showCountryList();
        Assert.True(CountryListHandler.GetInstance().IsVisible());
        Assert.True(Shown("phone: country list open"));
        // The chooser stays open until the phone side answers. AnswerChooser stands in for the
        // user's pick, and the chosen name should reach _mEventCountryList and close the list.
        com.unity3d.player.UnityPlayer.AnswerChooser("India");
        Assert.Equal("India", chosen);
        Assert.False(CountryListHandler.GetInstance().IsVisible());
    }

    [Fact]
    public void TheXmlParserListsLeafTagsAndValuesOrFails()
    {
        string result = null;
        // Tags and values are joined into one comparable string. The first XML gives
        // "name,price,empty|A,3,", showing that only leaf elements are listed, in document order,
        // and that an empty element adds an empty value.
        XmlParser.XmlParsingComlete done = delegate (ArrayList aTags, ArrayList aValues) { result = string.Join(",", aTags.Cast<string>()) + "|" + string.Join(",", aValues.Cast<string>()); };
        XmlParser.XmlParsingFailed failed = delegate { result = "failed"; };
        XmlParser.GetInstance().mParsingEvent += done;
        XmlParser.GetInstance().mParsingFailed += failed;
        // The same handlers are attached to the localization instance as well, so result is set
        // whichever instance ends up raising the event.
        XmlParser.GetInstanceForXmlLocalization().mParsingEvent += done;
        XmlParser.GetInstanceForXmlLocalization().mParsingFailed += failed;
        XmlParser.GetInstance().startParsingFromData("<root><item><name>A</name><price>3</price></item><empty/></root>");
        Assert.Equal("name,price,empty|A,3,", result);
        // An unclosed element must raise mParsingFailed instead of a partial result.
        XmlParser.GetInstance().startParsingFromData("<root><open></root>");
        Assert.Equal("failed", result);
        Reply("/feed.xml", "<a><b>1</b></a>");
        // The URL form fetches the queued reply first. A URL with no reply is expected to end in
        // the failure delegate, just as malformed data does.
        XmlParser.GetInstance().startParsing("http://feeds.example/feed.xml");
        Assert.Equal("b|1", result);
        XmlParser.GetInstance().startParsing("http://feeds.example/missing.xml");
        Assert.Equal("failed", result);
    }

    [Fact]
    public void PhoneHelpersShowMessagesAndOpenPages()
    {
        AlertHandlerPlugin phone = AlertHandlerPlugin.GetInstance();
        phone.showMsg("hi");
        phone.showMsg("later", 3);
        phone.showMsgInLoop("again");
        phone.showProgressBarDialog("Wait");
        phone.cancelProgressBar();
        phone.showAlertDialog("OK", "Title", "Body");
        phone.OpenUrl("http://a.example/x?a=1mmitandb=2");
        phone.OpenMoreAppsPage();
        phone.sendEmail();
        phone.ShareFile("/tmp/p.png", "s", "t", false);
        phone.ShowWebViewWithButtons("cats", "1", "2", "3", "4", "5", "6");
        // Each helper call is expected to print exactly one line, in call order, so the whole
        // Printed list is compared at once. The OpenUrl line shows the query text rewritten before
        // the page is opened.
        Assert.Equal(new[] { "toast: hi", "toast: later (3 s)", "toast: again (repeating)", "phone: progress Wait", "phone: progress closed", "phone: alert Title: Body [OK]",
            "phone: open url http://a.example/x?a=1&b=2", "phone: open url https://play.google.com/store/apps/dev?id=0000000000000000000", "phone: e-mail to support@example.com",
            "phone: share /tmp/p.png text=Created By : https://play.google.com/store/apps/details?id=com.mmitpuzzles.picturepuzzle subject=Message for you", "phone: web view cats" }, EngineHost.Printed);
        // PackageName is static and shared by later tests, so the finally block puts it back even
        // if an assertion fails. With another package name, sendEmail prints the bare line and the
        // game's own package no longer counts as installed.
        com.unity3d.player.UnityPlayerActivity.PackageName = "com.example.other";
        try
        {
            phone.sendEmail();
            Assert.Equal("phone: e-mail", EngineHost.Printed.Last());
            Assert.False(phone.IsPackageInstalled("com.mmitpuzzles.picturepuzzle"));
        }
        finally
        {
            com.unity3d.player.UnityPlayerActivity.PackageName = "com.mmitpuzzles.picturepuzzle";
        }
        phone.ExitAppp();
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void PhoneHelpersKeepTheNotificationAndAnswerAboutThePhone()
    {
        // Registering before SetNotificationStatus(true) must leave the status false. The second
        // registration happens after the switch is set.
        AlertHandlerPlugin.RegisterNotification("T", "S", "Sum", "0");
        AlertHandlerPlugin phone = AlertHandlerPlugin.GetInstance();
        Assert.False(phone.GetNotificationStatus());
        phone.SetNotificationStatus(true);
        AlertHandlerPlugin.RegisterNotification("T2", "S2", "Sum2", "0");
        Assert.True(phone.GetNotificationStatus());
        AlertHandlerPlugin.ChangeNotificationMessages("T3", "S3", "Sum3");
        // ChangeNotificationMessages is expected to replace the three stored texts in the order
        // given.
        Assert.Equal(new[] { "T3", "S3", "Sum3" }, com.mmitpuzzles.alarmservices.ElnonorNotificationHandler.mMessages);
        phone.CancelNotification();
        AlertHandlerPlugin.ShowSettingsMenu();
        Assert.True(Shown("phone: notifications cancelled") && Shown("phone: notification settings"));

        Assert.Equal("unnamed", phone.getInstallerAppName());
        Assert.True(phone.IsPackageInstalled("com.mmitpuzzles.picturepuzzle"));
        Assert.False(StartAdsHandler.IsPackageInstalled("com.mmitpuzzles.picturepuzzlefull"));
        Assert.True(phone.IsConnected());
        // GetShuffledArray(5) should return a permutation of the strings "1" to "5", so the values
        // are sorted before comparing.
        Assert.Equal(new[] { "1", "2", "3", "4", "5" }, phone.GetShuffledArray(5).Cast<string>().OrderBy(delegate (string n) { return n; }));
        // The scale helpers multiply by fixed factors: 240 becomes 540 (×2.25) and 400 becomes 960
        // (×2.4).
        Assert.Equal(540f, AlertHandlerPlugin.ScaleX(240));
        Assert.Equal(960f, AlertHandlerPlugin.ScaleY(400));
        // The icon path "Buttons/star" is expected to put the sprite named "star" on Logo.
        phone.ChangeIcon("Logo", "Buttons/star");
        AlertHandlerPlugin.ChangeText("Title", "Hello");
        Assert.Equal("star", PictureOf("Logo"));
        Assert.Equal("Hello", TextOf("Title"));

        string picked = null;
        AlertHandlerPlugin._PicEvent = delegate (string aUrl) { picked = aUrl; };
        // Passing false opens the camera. The picked file path arrives through AnswerChooser and
        // is passed on to _PicEvent.
        phone.LaunchGalleryOrCameraView(false);
        Assert.True(Shown("phone: camera open"));
        com.unity3d.player.UnityPlayer.AnswerChooser("/sdcard/p.png");
        Assert.Equal("/sdcard/p.png", picked);
    }

    [Fact]
    public void AdsCloseIntoTheirCallbackAndBannersShowUnlessPaid()
    {
        ToMainMenu(false);
        RequestElnonorAdsFull ads = RequestElnonorAdsFull.GetInstance();
        ads.ShowBannerAds(true);
        // Showing a top banner first hides the bottom one, so the last two printed lines come in
        // that order.
        Assert.Equal(new[] { "ad: banner hidden at Bottom", "ad: banner shown at Top" }, EngineHost.Printed.Skip(EngineHost.Printed.Count - 2));
        Assert.True(ads.IsBannerVisible());
        ads.HideBannerAd();
        Assert.False(ads.IsBannerVisible());
        // Seven seconds are let pass before the interstitial; the later blocked-ads block waits
        // the same again.
        Seconds(7);
        int closed = 0;
        RequestElnonorAdsFull._mClosedAd += delegate { closed++; };
        // Each call adds one to closed, though a handler is added before each call. So a callback
        // is expected to run once and then be dropped. The second call shows nothing new but still
        // reports a close.
        ads.ShowInterstitial();
        Assert.Equal(1, closed);
        Assert.StartsWith("ad: interstitial", EngineHost.Printed.Last());
        int shown = EngineHost.Printed.Count;
        RequestElnonorAdsFull._mClosedAd += delegate { closed++; };
        ads.ShowInterstitial();
        Assert.Equal(2, closed);
        Assert.Equal(shown, EngineHost.Printed.Count);
        ads.LoadRewardedVideo();
        Seconds(1);
        Assert.True(Shown("ad: rewarded video YOUR_PLACEMENT_ID loaded"));
        new GameObject("GiftButton");
        ads.ShowHideGiftButton();
        Assert.False(Active("GiftButton"));

        // With the file blocked, neither the interstitial nor the banner may print anything. The
        // closed callback must still fire, so callers waiting on it keep moving.
        StartAdsHandler.mIsFileIsBlocked = true;
        EngineHost.Printed.Clear();
        Seconds(7);
        RequestElnonorAdsFull._mClosedAd += delegate { closed++; };
        ads.ShowInterstitial();
        ads.ShowBannerAds(false);
        Assert.Equal(3, closed);
        Assert.Empty(EngineHost.Printed);
    }

    [Fact]
    public void SmallPartsMoveAndAnswer()
    {
        GameObject coin = new GameObject("coin");
        MoveCoinImage arc = coin.AddComponent<MoveCoinImage>();
        arc.mTargetPos = new Vector2(300, 100);
        arc.mArcHeight = 50;
        EngineHost.RunFrames(8);
        // Partway through the flight, the coin should sit above the straight line from the origin
        // to (300, 100). At x = 150 that line is y = 50, so the arc must be higher than that.
        Assert.True(coin.GetComponent<RectTransform>().anchoredPosition.y > 100 * coin.GetComponent<RectTransform>().anchoredPosition.x / 300);
        EngineHost.RunFrames(10);
        Assert.Equal(new Vector2(300, 100), coin.GetComponent<RectTransform>().anchoredPosition);

        GameObject drop = new GameObject("drop");
        drop.transform.position = new Vector3(0, 0, 5);
        FallImage fall = drop.AddComponent<FallImage>();
        fall.mTargetPos = new Vector3(100, 50, 0);
        fall.mSpeed = 200;
        // At speed 200, the 112-unit trip to (100, 50) ends within one second. z stays at 5
        // because only x and y follow the target.
        Seconds(1);
        Assert.Equal(new Vector3(100, 50, 5), drop.transform.position);
        // A second FallImage on the same object takes over and reaches its new target within two
        // frames.
        drop.AddComponent<FallImage>().mTargetPos = new Vector3(100, 80, 0);
        EngineHost.RunFrames(2);
        Assert.Equal(new Vector3(100, 80, 5), drop.transform.position);

        GameObject mover = new GameObject("mover");
        MovementHandler movement = mover.AddComponent<MovementHandler>();
        movement.mDestance = 10;
        movement.mSpeed = 2;
        // The mover steps 2 units a frame out to mDestance and back. So the frames read 2, 4, 6,
        // 8, 10, then 8, 6, 4, 2, 0, giving a maximum of 10 and a minimum of 0 within 20 frames.
        float[] xs = Enumerable.Range(0, 20).Select(delegate (int i) { EngineHost.RunFrame(); return mover.transform.position.x; }).ToArray();
        Assert.Equal(10, xs.Max());
        Assert.Equal(0, xs.Min());
        Assert.Equal(new float[] { 2, 4, 6, 8, 10, 8, 6, 4 }, xs.Take(8));
        // Clearing mIsLeftOrRight flips the direction of the swing, giving -2, -4, … -10 and then
        // back.
        movement.mIsLeftOrRight = false;
        xs = Enumerable.Range(0, 20).Select(delegate (int i) { EngineHost.RunFrame(); return mover.transform.position.x; }).ToArray();
        Assert.Equal(new float[] { -2, -4, -6, -8, -10, -8 }, xs.Take(6));

        int completed = 0;
        AnimationComplete._mAnimationComplete += delegate { completed++; };
        new GameObject("anim").AddComponent<AnimationComplete>().AnimationCompleteEvent();
        Assert.Equal(1, completed);

        // The dialog hides itself on its first frame, which is why a frame is run before checking.
        new GameObject("dialog").AddComponent<ConfirmationDlg>();
        EngineHost.RunFrame();
        Assert.False(Active("dialog"));
        ConfirmationDlg.ShowConfirmationDialog("Yes", "No", "Sure?");
        Assert.Equal("Yes", TextOf("PositiveButton"));
        Assert.Equal("Sure?", TextOf("confirmationDlgText"));
        int answer = -1;
        ConfirmationDlg._DeleteConfirmationEvent = delegate (int aId) { answer = aId; };
        // The button indexes are expected to come out reversed: button 0 reports 1 and button 1
        // reports 0.
        Script<ConfirmationDlg>("dialog").ButtonClicked(0);
        Assert.Equal(1, answer);
        Script<ConfirmationDlg>("dialog").ButtonClicked(1);
        Assert.Equal(0, answer);
    }
}
