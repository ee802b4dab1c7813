/*
 * Walks the menu flow outside play: start screen to title, the first-play intro story, the level
 * map's locked and unlocked buttons, the unlock animation, chapter skips, the world view and
 * sticker album, settings, and unlock-all followed by reset. Each test drives the same Host
 * command language as the play tests and reads its results from the returned log, from
 * Engine.Objects and from singletons such as PlayerManager, LevelManager and MainManager. Progress
 * is mostly set on PlayerManager before the first wait, so the title and the map see it when they
 * open.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu jobs (start, title, story, map, album, settings, reset), run through the host's scenes.</summary>
public class SceneTests
{
    /// <summary>
    /// Each test instance gets its own Host over a fresh GUID-named temp folder.
    /// </summary>
    readonly Host host = new Host(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));

    /// <summary>
    /// Matches inactive objects too, so tests can check activeInHierarchy or component state on
    /// hidden menus.
    /// </summary>
    static GameObject Find(string name) { return Engine.Objects.First(g => g.name == name); }

    [Fact]
    public void StartShowsTheLogoThenTheTitleMenu()
    {
        // The title is not up at 1.5 s but is by 2.5 s, so the logo shows for between those two
        // times.
        Assert.DoesNotContain("scene Title", host.Run("wait 1.5"));
        var shown = host.Run("wait 1");
        Assert.Contains("scene Title", shown);
        Assert.True(Find("TitleScreen.menu").activeInHierarchy);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void FirstPlayTellsTheIntroStoryAndLeadsIntoTheFirstTutorial()
    {
        host.Run("wait 3");
        var story = host.Run("call TitleScreen.PlayGame");
        Assert.Contains("scene Story", story);
        Assert.Contains("shown Story.Story1", story);
        Assert.Equal(StoryManager.StoryState.Intro1, StoryManager.instance.CurrentStory);
        // The three steps' outputs are joined, so the second message may show at any of them.
        Assert.Contains("shown Converstion.messages[1]", host.Run("wait 3") + host.Run("call Converstion.TapToContinue") + host.Run("wait 2"));
        host.Run("wait 26");
        // After the story, the level is still -1 and Tutorial is queued as the next scene.
        Assert.Equal(-1, LevelManager.instance.currentLevel);
        Assert.Equal("Tutorial", MainManager.instance.nextSceneName);
    }

    [Fact]
    public void LaterPlayOpensTheMapAndPlaysAnUnlockedLevelOnly()
    {
        PlayerManager.Instance.LevelsUnlocked = 4;
        PlayerManager.Instance.BatteryLife = 100;
        host.Run("wait 3");
        Assert.Contains("scene Level", host.Run("call TitleScreen.PlayGame"));
        // With four levels unlocked, the button under Levels[4] takes presses and the one under
        // Levels[5] does not.
        Assert.True(Find("LevelSelection.Levels[4]/2").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.False(Find("LevelSelection.Levels[5]/2").GetComponent<UnityEngine.UI.Button>().interactable);
        // Play 5 sets level 5 as current and queues GamePlay.
        host.Run("call LevelSelection.Play 5");
        Assert.Equal(5, LevelManager.instance.currentLevel);
        Assert.Equal("GamePlay", MainManager.instance.nextSceneName);
    }

    [Fact]
    public void TheUnlockAnimationPlaysAfterTheFirstWinOfTheNewestLevelOnly()
    {
        PlayerManager.Instance.LevelsUnlocked = 1;
        PlayerManager.Instance.BatteryLife = 100;
        host.Run("wait 3");
        host.Run("call TitleScreen.PlayGame");
        // Each call plays level 2, wins it with one up-right swipe from the left end, goes home
        // and waits for the map.
        string WinLevelTwo() => string.Concat(new[] { "call LevelSelection.Play 2", "wait 1.5", "swipe -3.1 0 30", "call GamePlay.Home", "wait 5" }.Select(host.Run));
        Assert.Contains("shown LevelSelection.anim", WinLevelTwo());
        // LevelAnim records level 2, so a second win of the same level plays no unlock animation.
        Assert.Equal(2, PlayerManager.Instance.LevelAnim);
        Assert.DoesNotContain("shown LevelSelection.anim", WinLevelTwo());
    }

    [Fact]
    public void SkippingAChapterRecordsTheSkipAndGoesBackToTheMap()
    {
        PlayerManager.Instance.LevelsUnlocked = 12;
        PlayerManager.Instance.StorySkip2 = 1;
        host.Run("wait 3");
        host.Run("call TitleScreen.PlayGame");
        Assert.Contains("shown Story.Story2", host.Run("call LevelSelection.PlayStory 2"));
        host.Run("wait 1");
        var skipped = host.Run("call TabletInteraction.Skip");
        Assert.Contains("analytics: Story:Chapter2:Skipped", skipped);
        // The map may arrive in Skip's own output or within the next second, so both are searched.
        Assert.Contains("scene Level", skipped + host.Run("wait 1"));
    }

    [Fact]
    public void WorldViewAndAlbumOpenAndClose()
    {
        host.Run("wait 3");
        host.Run("call TitleScreen.Unlock");
        PlayerManager.Instance.HouseStickerCount = 10;
        // isStart is cleared before PlayGame, and the test then expects WorldUI's Back to show the
        // world view and Level to hide it.
        GameManager.instance.isStart = false;
        host.Run("call TitleScreen.PlayGame");
        Assert.Contains("shown WorldUI.worldUI", host.Run("call WorldUI.Back"));
        Assert.Contains("hidden WorldUI.worldUI", host.Run("call WorldUI.Level"));
        var album = host.Run("call StickerMenu.ShowStickersCollected");
        Assert.Contains("shown StickerMenu.stickerMenu", album);
        // Ten house stickers show in the album as 10/10.
        Assert.Contains("StickerMenu.TotalStickers: '10/10'", album);
        Assert.Contains("hidden StickerMenu.stickerMenu", host.Run("call StickerMenu.OpenCloseStickerMenu false"));
        PlayerManager.Instance.LevelsUnlocked = 40;
        // Closing the album with 40 levels unlocked shows the iMessage pop-up instead of only
        // hiding the menu.
        Assert.Contains("shown StickerMenu.iMessagePopUp", host.Run("call StickerMenu.OpenCloseStickerMenu false"));
        Assert.Contains("scene Title", host.Run("call WorldUI.Home") + host.Run("wait 1"));
    }

    [Fact]
    public void SettingsChangeAndPersist()
    {
        host.Run("wait 3");
        Assert.Contains("shown TitleScreen.settings", host.Run("call TitleScreen.Settings false"));
        // The toggle command flips the Music toggle and calls MusicOnAndOFF. MusicSettings becomes
        // 1 and the toggle reads off when settings reopen, so 1 means music off.
        host.Run("toggle SettingsMenu.Music SettingsMenu.MusicOnAndOFF");
        Assert.Equal(1, PlayerPrefs.GetInt("MusicSettings"));
        Assert.Contains("shown SettingsMenu.LanguageScreen", host.Run("call SettingsMenu.LanguagesOnOff true"));
        host.Run("call SettingsMenu.LanguageButtonClick 3");
        // The chosen language's button stops taking presses.
        Assert.False(Find("SettingsMenu.LanguageButton[3]").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Contains("shown SettingsMenu.CreditsMenu", host.Run("call SettingsMenu.CreditsOnOff true"));
        host.Run("call TitleScreen.Settings true");
        Assert.False(Find("SettingsMenu.Music").GetComponent<UnityEngine.UI.Toggle>().isOn);
    }

    [Fact]
    public void UnlockAllOpensEveryLevelAndResetClearsProgress()
    {
        host.Run("wait 3");
        host.Run("call TitleScreen.Unlock");
        // Unlock raises progress to all 150 levels and gives 10 hints.
        Assert.Equal(150, PlayerManager.Instance.LevelsUnlocked);
        Assert.Equal(10, PlayerManager.Instance.HintCount);
        PlayerManager.Instance.BatteryLife = 50;
        host.Run("call TitleScreen.PlayGame");
        host.Run("call NotificationManager.SetBatteryNotification");
        // At 50 battery, SetBatteryNotification leaves exactly one notification scheduled.
        Assert.Single(NPBinding.NotificationService.ScheduledNotifications);
        host.Run("call WorldUI.Home");
        host.Run("wait 1");
        // Reset clears progress in PlayerManager, in PlayerPrefs, in the scheduled notifications
        // and in the cloud copy.
        host.Run("call TitleScreen.Reset");
        Assert.Equal(0, PlayerManager.Instance.LevelsUnlocked);
        Assert.Equal(0, PlayerPrefs.GetInt("HintCount"));
        Assert.Empty(NPBinding.NotificationService.ScheduledNotifications);
        Assert.Equal(0, NPBinding.CloudServices.GetLong("Levels"));
    }
}
