/*
 * Drives the start-up scene through SceneTable.Start and checks what it does with the queued
 * server replies. It covers the notification registration, the ad-status request and how its
 * answer is stored or blocks ads, the timed loading pictures before the main menu, and the
 * download of new puzzle pictures named in a reply. The new-picture checks include how that
 * download handles names that would escape the picture folder, files that already exist and
 * downloads that fail. Each case sets up its replies and static flags first, then starts the scene
 * and advances time with Seconds.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartUpRegistersTheNotificationReadsTheAdStatusShowsTheAdAndOpensTheMainMenu()
    {
        SceneTable.Start();
        Seconds(0.5f);
        Assert.True(Shown("phone: notification registered: Jesus puzzle is waiting for you!"));
        Assert.True(WasRequested(STATUS + "?urlversion=1&p=com.mmitpuzzles.picturepuzzle&v=1.0"));
        string picture = PictureOf("loadingImage");
        // The loading picture is expected to change every 0.2 s. The interstitial appears only at
        // about 2.2 s, after which the main menu is active.
        Seconds(0.2f);
        Assert.NotEqual(picture, PictureOf("loadingImage"));
        Assert.False(Shown("ad: interstitial"));
        Seconds(1.5f);
        Assert.True(Shown("ad: interstitial"));
        Assert.True(Active("MainMenuCanvas"));
        Assert.Empty(EngineHost.Errors);
    }
}

public class AdStatusTests : GameTest
{
    [Fact]
    public void StatusThreeBlocksAdsAndAValtanoReplyStoresTheAdSettings()
    {
        // A status answer of "3" marks the file as paid. Start-up then skips the interstitial, and
        // ShowBannerAds prints nothing.
        Reply(STATUS, "3");
        SceneTable.Start();
        Seconds(0.6f);
        Assert.True(StartAdsHandler.IsFilePaid());
        Assert.True(Active("MainMenuCanvas"));
        Assert.False(Shown("ad: interstitial"));
        EngineHost.Printed.Clear();
        RequestElnonorAdsFull.GetInstance().ShowBannerAds(false);
        Assert.False(Shown("ad: banner shown"));

        EngineHost.Reset();
        StartAdsHandler.mIsFileIsBlocked = false;
        // A '#'-separated answer should be stored field by field into PlayerPrefs.
        // GOOGLE_PERCENTAGE is kept as an int, and the gift flag turns on while the file stays
        // unpaid.
        Reply(STATUS, "wall=1#facebook=0#fb_valtano#google=ca-valtano#wait=0#mobvista=unit9#mvapp=app9#percentage=4");
        SceneTable.Start();
        Seconds(0.5f);
        Assert.Equal("ca-valtano", PlayerPrefs.GetString("GOOGLE_AD", null));
        Assert.Equal("fb_valtano", PlayerPrefs.GetString("FACEBOOK_ID", null));
        Assert.Equal("0", PlayerPrefs.GetString("FACEBOOK_SHOW_STATUS", null));
        Assert.Equal("unit9", PlayerPrefs.GetString("WALL_APP_MOBVISTA", null));
        Assert.Equal(4, PlayerPrefs.GetInt("GOOGLE_PERCENTAGE", 0));
        Assert.True(StartAdsHandler.IsShowGift());
        Assert.False(StartAdsHandler.IsFilePaid());
    }

    [Fact]
    public void AFailedStatusRequestChangesNothing()
    {
        // A null body stands for a failed request. Start-up must keep the default Google id and
        // show percentage of 11.
        Reply(STATUS, (byte[])null);
        SceneTable.Start();
        Seconds(0.5f);
        Assert.False(StartAdsHandler.IsFilePaid());
        Assert.Equal("YOUR_ADMOB_INTERSTITIAL_ID", StartAdsHandler.GetGoogleId());
        Assert.Equal(11, StartAdsHandler.GetGoogleShowPercentage());
    }

    [Fact]
    public void WithAdsBlockedTheLoadingPictureCyclesThroughItsElevenPictures()
    {
        StartAdsHandler.mIsFileIsBlocked = true;
        SceneTable.Start();
        Seconds(0.1f);
        // With ads blocked, the picture cycles through "1" to "11" and starts again. At i = 11, i
        // % 11 + 1 gives "1".
        for (int i = 0; i < 14; i++)
        {
            Seconds(0.2f);
            Assert.Equal((i % 11 + 1).ToString(), PictureOf("loadingImage"));
        }
        Assert.False(Shown("ad: interstitial"));
        Assert.True(Active("MainMenuCanvas"));
    }
}

public class NewPictureTests : GameTest
{
    /// <summary>
    /// Returns the PNG bytes of a blank 30×30 texture, used as the body of each queued picture
    /// download.
    /// </summary>
    private static byte[] Picture()
    {
        return new Texture2D(30, 30).EncodeToPNG();
    }

    [Fact]
    public void NewPicturesAreDownloadedCountedAndAnnouncedOnce()
    {
        Reply("/pics/21.png", Picture());
        Reply("/pics/22.png", Picture());
        // The list reply alternates a URL and a picture name, each followed by '#'.
        Reply(PICTURES, "http://pictures.example/pics/21.png#21#http://pictures.example/pics/22.png#22#");
        SceneTable.Start();
        Seconds(0.5f);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Images", "22.png")));
        // Downloads land in TempImages and are moved into Images, so TempImages is expected to end
        // up empty.
        Assert.Empty(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "TempImages")));
        Restart();
        Assert.Equal(2, DownloadImage.GetNewImagesCount());
        GamePlayHandler game = ToPuzzle();
        game.GetPattern(1);
        // 20 built-in pictures plus 2 new ones give 22/22. Showing the message resets the
        // new-picture count to 0, so it is not shown on the next visit.
        Assert.Equal("Hurray! We have added 2 puzzles. Keep on playing we are regularly updating this game.", TextOf("NewImagesText"));
        Assert.Equal("22/22", TextOf("ImageNoText"));
        Assert.Equal(0, DownloadImage.GetNewImagesCount());
        Obj("NewImagesMsgPanel").SetActive(false);
        EngineHost.PressBack();
        Seconds(0.5f);
        game.GetPattern(1);
        Assert.False(Active("NewImagesMsgPanel"));
    }

    [Fact]
    public void PairsAreReadTwoAtATimeAndNamesThatLeaveTheFolderOrExistAreSkipped()
    {
        Reply("/pics/a.png", Picture());
        // The name "../../escape" must be skipped and must not create a file outside the folder.
        // The trailing URL with no name is ignored, leaving 2 pictures.
        Reply(PICTURES, "http://p.example/pics/a.png#21#http://p.example/pics/a.png#../../escape#http://p.example/pics/a.png#22#http://p.example/pics/a.png");
        SceneTable.Start();
        Seconds(0.5f);
        Assert.Equal(2, DownloadImage.GetNewImagesCount());
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "escape.png")));
        Assert.Equal(2, Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Images")).Length);

        EngineHost.Reset();
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Images"));
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "Images", "21.png"), Picture());
        // 21.png already exists and 22's download fails. So no file is added, and the stored count
        // of 5 stays unchanged.
        Reply(PICTURES, "http://p.example/pics/a.png#21#http://p.example/pics/missing.png#22#");
        DownloadImage.SetNewImagesCount(5);
        SceneTable.Start();
        Seconds(0.5f);
        Assert.Equal(5, DownloadImage.GetNewImagesCount());
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Images", "22.png")));
    }
}
