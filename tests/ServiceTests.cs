/*
 * Exercises the services behind the menus and play: battery drain and refill, the shop and
 * purchases, ad-driven gift cards, cloud mirroring, achievements, interstitials, analytics event
 * names, music, post-processing effects and a few standalone helpers. The constructor zeroes
 * UnbiasedTime.offset and clears recorded achievement progress before it builds the Host, so each
 * test starts on the unshifted clock. Tests pass time by raising the offset and reopening the map.
 * Dispose puts back the offset, the culture and the ad hook, then fails the test if the engine
 * logged any error during it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

/// <summary>The service jobs (battery, shop, rewards, cloud, achievements, ads, analytics, sound, effects, library pieces).</summary>
public class ServiceTests : IDisposable
{
    /// <summary>
    /// The folder is kept in a field so a test can build a second Host over the same folder and see
    /// the saved settings after a restart.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    /// <summary>
    /// The culture at construction is kept here and restored in Dispose, because tests switch
    /// CurrentCulture between de-DE and en-US.
    /// </summary>
    readonly CultureInfo culture = CultureInfo.CurrentCulture;
    /// <summary>
    /// Not readonly, since MuteSettingsAreHonouredAfterARestart replaces it with a new Host.
    /// </summary>
    Host host;

    public ServiceTests()
    {
        // Reset before the Host is built, so its start-up reads the unshifted clock.
        UnbiasedTime.offset = TimeSpan.Zero;
        NPBinding.GameServices.AchievementProgress.Clear();
        host = new Host(folder);
    }

    public void Dispose()
    {
        UnbiasedTime.offset = TimeSpan.Zero;
        CultureInfo.CurrentCulture = culture;
        // Cleared so that a callback capturing this test's locals cannot run during a later test.
        Appodeal.WhileShownInTest = null;
        // Runs after the test body, so any engine error logged along the way fails the test even
        // when its own asserts passed.
        Assert.Empty(Engine.errors);
    }

    static GameObject Find(string name) { return Engine.Objects.First(g => g.name == name); }

    string Run(params string[] lines) { return string.Concat(lines.Select(host.Run)); }

    /// <summary>Opens the level map with the given progress.</summary>
    string Map(int levels, float battery)
    {
        PlayerManager.Instance.LevelsUnlocked = levels;
        PlayerManager.Instance.BatteryLife = battery;
        // Progress and battery are set before the title wait, so the map that PlayGame opens shows
        // them.
        return Run("wait 3", "call TitleScreen.PlayGame", "wait 1");
    }

    /// <summary>Leaves the map for the title and comes back, as a player reopening it.</summary>
    string Reopen() { return Run("call WorldUI.Back", "call TitleScreen.PlayGame", "wait 1"); }

    /// <summary>
    /// The AudioManager object carries two AudioSources, music first and effects second, and these
    /// properties depend on that order.
    /// </summary>
    static AudioSource Music { get { return AudioManager.Instance.GetComponents<AudioSource>()[0]; } }
    static AudioSource Effects { get { return AudioManager.Instance.GetComponents<AudioSource>()[1]; } }

    // J14

    [Fact]
    public void EachLevelCostsFiveAndAnEmptyBatteryOpensItsShopInsteadOfPlaying()
    {
        PlayerManager.Instance.NotificationPermission = 1;
        // With three levels and a battery of 10, one play costs 5, leaving 5, and a notification
        // is scheduled for ChargeEndTime.
        Map(3, 10);
        var played = Run("call LevelSelection.Play 2", "wait 2", "call GamePlay.Home", "wait 2");
        Assert.Contains("LifeSystem.batteryText: '5'", played);
        Assert.Contains("notification: ", played);
        Assert.Equal(BatteryManager.Instance.ChargeEndTime.ToString(), NPBinding.NotificationService.ScheduledNotifications.Last().FireDate.ToString());

        // The reload charges another 5 and drains 5 to 0, so the drained event is logged and the
        // battery shop opens.
        var lost = Run("call LevelSelection.Play 2", "wait 2", "call GamePlay.Reload False", "wait 1");
        Assert.Contains("LifeSystem.batteryText: '0'", lost);
        Assert.Contains("analytics: Battery:Drained", lost);
        Assert.Contains("shown LifeSystem.BatteryShop", lost);
        Assert.Contains("scene Level", host.Run("call LifeSystem.OpenCloseBatteryShop False"));
        // At 0 battery, Play opens the shop again and the next scene stays Level.
        Assert.Contains("shown LifeSystem.BatteryShop", host.Run("call LevelSelection.Play 2"));
        Assert.Equal("Level", MainManager.instance.nextSceneName);
    }

    [Fact]
    public void TheBatteryRefillsOverClockTime()
    {
        PlayerManager.Instance.BatteryTutorial = 1;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Map(3, 100);
        // Two drains with a CheckTime between them take the battery from 100 to 90.
        Run("call LifeSystem.DecreaseLife", "call BatteryManager.CheckTime", "call LifeSystem.DecreaseLife", "wait 2");
        Assert.Equal(90, PlayerManager.Instance.BatteryLife);
        CultureInfo.CurrentCulture = new CultureInfo("en-US");   // the device language changed meanwhile
        // After 8 minutes one step of 5 has come back (90 to 95). After 16 minutes the second step
        // has too: the battery reads full at 100 and TimeNoted is cleared.
        UnbiasedTime.offset = TimeSpan.FromMinutes(8);
        Assert.Contains("LifeSystem.batteryText: '95'", Reopen());
        UnbiasedTime.offset = TimeSpan.FromMinutes(16);
        var full = Reopen();
        Assert.Contains("analytics: Battery:Recharged:Full", full);
        Assert.Contains("BatteryManager.timeLabel: 'Battery Full!'", full);
        Assert.Contains("LifeSystem.batteryText: '100'", full);
        Assert.Equal(0, PlayerManager.Instance.TimeNoted);
    }

    [Fact]
    public void FreeChargeThroughAnAdFillsTheBatteryThenWaitsOutAMinuteCooldown()
    {
        PlayerManager.Instance.BatteryTutorial = 1;
        PlayerManager.Instance.NotificationPermission = 1;
        Map(3, 100);
        Run("call LifeSystem.DecreaseLife", "call BatteryManager.CheckTime", "call LifeSystem.DecreaseLife", "wait 1");
        // The free charge plays a rewarded video, cancels notifications, refills from 90 to 100
        // and hides the ad button, showing a cooldown of 00:59.
        var ad = Run("call LifeSystem.OpenCloseBatteryShop True", "call LifeSystem.FreeCharge");
        Assert.Contains("ad: rewarded video", ad);
        Assert.Contains("notification: all cancelled", ad);
        Assert.Contains("BatteryManager.timeLabel: 'Battery Full!'", ad);
        Assert.Contains("hidden BatteryManager.WatchAd", ad);
        Assert.Contains("BatteryManager.coolDownTimeLabel: '00:59'", ad);
        Assert.Equal(100, PlayerManager.Instance.BatteryLife);

        // The button stays hidden through 58 s and is back by 60 s, when CoolDownTimeNoted is
        // cleared.
        Assert.DoesNotContain("shown BatteryManager.WatchAd", host.Run("wait 58"));
        Assert.Contains("shown BatteryManager.WatchAd", host.Run("wait 2"));
        Assert.Equal(0, PlayerManager.Instance.CoolDownTimeNoted);
        PlayerManager.Instance.BatteryLife = 70;
        // From 70, QuickCharge brings the battery to 90.
        host.Run("call LifeSystem.QuickCharge");
        Assert.Equal(90, PlayerManager.Instance.BatteryLife);
    }

    // J15

    [Fact]
    public void TheShopListsPricesAndAnUnpaidPurchaseGrantsNothing()
    {
        var map = Map(12, 100);
        // With twelve levels unlocked, the map's shop shows these prices.
        Assert.Contains("ShopMenu.powerUp5PriceT: '$0.99'", map);
        Assert.Contains("ShopMenu.godsWrath100PriceT: '$0.99'", map);
        // With no payment queued, the purchase fails. The failure is logged to analytics, the
        // processing screen is not left up, and no power-ups are added.
        var buy = Run("call ShopMenu.OpenCloseShopMenu True", "call ShopMenu.BuyItem PowerUp50", "wait 1");
        Assert.Contains("purchase: POWERUP_PACK_50EACH not paid", buy);
        Assert.Contains("analytics: Purchase:Failed:POWERUP_PACK_50EACH", buy);
        Assert.False(Find("MainManager.processingScreen").activeSelf);
        Assert.Equal(0, PlayerManager.Instance.ReverseCount + PlayerManager.Instance.HintCount + PlayerManager.Instance.WrathCount);
        Assert.Contains("purchase: restore found nothing", Run("call WorldUI.Back", "call SettingsMenu.Restore"));
        // RemoveAds without a queued payment leaves RemoveAds at 0.
        Run("call TitleScreen.RemoveAds");
        Assert.Equal(0, PlayerManager.Instance.RemoveAds);
    }

    [Fact]
    public void APaidPurchaseGrantsItsPack()
    {
        Map(12, 40);
        // PayNextPurchaseInTest pays for one purchase only: the second Refill right after it is
        // not paid.
        VoxelBusters.NativePlugins.Billing.PayNextPurchaseInTest();
        var bought = Run("call ShopMenu.BuyItem Hint40", "wait 1");
        Assert.Contains("purchase: HINT_PACK_40EACH paid", bought);
        Assert.Contains("ShopMenu.hintCount: '40'", bought);
        Assert.Equal(0, PlayerManager.Instance.ReverseCount);
        VoxelBusters.NativePlugins.Billing.PayNextPurchaseInTest();
        // A paid Refill takes the battery from 40 to 100.
        Run("call ShopMenu.BuyItem Refill");
        Assert.Equal(100, PlayerManager.Instance.BatteryLife);
        Assert.Contains("purchase: REFILL_CHARGE not paid", Run("call ShopMenu.BuyItem Refill"));
        VoxelBusters.NativePlugins.Billing.PayNextPurchaseInTest();
        // After Infinite is bought, DecreaseLife leaves the battery at 100.
        Run("call ShopMenu.BuyItem Infinite", "call LifeSystem.DecreaseLife");
        Assert.Equal(100, PlayerManager.Instance.BatteryLife);
    }

    // J16

    [Fact]
    public void AnAdOpensTheCardsAndClosingThemGrantsOnePowerUp()
    {
        PlayerPrefs.SetString("lastSaveTime1", DateTime.Now.AddSeconds(-90).ToBinary().ToString());   // the gift clock was reset 90 s ago
        RealTimeCounter.timer = true;   // as at a fresh start of the game
        Map(12, 100);
        var gift = Find("RealTimeCounter.giftTime").GetComponent<UnityEngine.UI.Text>();
        // Ninety seconds into the gift clock the label reads 18:2x, and ten seconds later 18:1x.
        // That fits a 20-minute count, which ResetClock restarts at 19:59.
        Assert.StartsWith("FREE GIFT in 18:2", gift.text);
        host.Run("wait 10");
        Assert.StartsWith("FREE GIFT in 18:1", gift.text);
        var cards = host.Run("call RewardSystem.FreePowerUpReward");
        Assert.Contains("analytics: Powerup:Ads:Watched", cards);
        Assert.Contains("shown RewardSystem.CardsMenu", cards);
        // Opening a card once the ad is done reports the watch-ad achievement as complete.
        Assert.Contains("achievement: ACHIEVEMENT_ID_WATCH_AD_5_TIMES 100%", Run("wait 5", "call RewardSystem.OpenCard 2"));
        Assert.Contains("hidden RewardSystem.CardsMenu", Run("call RewardSystem.CardsClose", "wait 1"));
        // Closing the cards grants exactly one power-up across the three kinds.
        Assert.Equal(1, PlayerManager.Instance.ReverseCount + PlayerManager.Instance.HintCount + PlayerManager.Instance.WrathCount);
        Assert.Contains("RealTimeCounter.giftTime: 'FREE GIFT in 19:59'", host.Run("call RealTimeCounter.ResetClock"));
    }

    [Fact]
    public void TheGiftWaitsSixHoursOfClockTime()
    {
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Map(12, 100);
        var started = host.Run("call RewardSystem.FreePowerUpReward");
        // Starting the gift timer shows 05:59:59 and hides the ad button. At 359 minutes the
        // button is still hidden, and at 361 it is back and GiftTimeNoted is cleared.
        Assert.Contains("RewardTimeManager.timeLabel: '05:59:59'", started);
        Assert.Contains("hidden RewardTimeManager.WatchAd", started);
        CultureInfo.CurrentCulture = new CultureInfo("en-US");   // the device language changed meanwhile
        UnbiasedTime.offset = TimeSpan.FromMinutes(359);
        Assert.DoesNotContain("shown RewardTimeManager.WatchAd", Reopen());
        UnbiasedTime.offset = TimeSpan.FromMinutes(361);
        Assert.Contains("shown RewardTimeManager.WatchAd", Reopen());
        Assert.Equal(0, PlayerManager.Instance.GiftTimeNoted);
    }

    // J20

    [Fact]
    public void ProgressIsMirroredToTheCloudAndAChangeFromAnotherDeviceLandsLocally()
    {
        host.Run("wait 3");
        Assert.True(ICloudHandler.cloudSynced);
        PlayerManager.Instance.HintCount = 3;
        // A local change is written to the cloud store at once.
        Assert.Equal(3, NPBinding.CloudServices.GetLong("HintCount"));
        // Each cloud command sets a cloud key as another device would, and the integer, per-level
        // and float values all land locally.
        Run("cloud Levels 20", "cloud Level7MoveReward 1", "cloud BatteryLife 42.5");
        Assert.Equal(20, PlayerManager.Instance.LevelsUnlocked);
        Assert.Equal(1, PlayerPrefs.GetInt("Level7MoveReward"));
        Assert.Equal(42.5f, PlayerManager.Instance.BatteryLife);

        // With IcloudSettings at 1, a cloud change no longer lands, so Levels stays at 20. A reset
        // still clears the cloud copy.
        PlayerManager.Instance.IcloudSettings = 1;
        host.Run("cloud Levels 30");
        Assert.Equal(20, PlayerManager.Instance.LevelsUnlocked);
        host.Run("call TitleScreen.Reset");
        Assert.Equal(0, NPBinding.CloudServices.GetLong("Levels"));
        Assert.Equal(0, NPBinding.CloudServices.GetLong("Level7MoveReward"));
    }

    // J21

    [Fact]
    public void AchievementsAreReportedAndShownAndPermissionAndReviewAsked()
    {
        Map(3, 50);
        Assert.True(NPBinding.GameServices.LocalUser.IsAuthenticated);
        // Requesting permission logs a notification line and saves NotificationPermission as 1.
        Assert.Contains("notification: ", Run("call NotificationManager.RequestPermission", "wait 1"));
        Assert.Equal(1, PlayerManager.Instance.NotificationPermission);
        // From a battery of 50, QuickCharge reports the battery achievement and saves
        // BatteryTutorial as 1.
        Assert.Contains("achievement: YOUR_BATTERY_ACHIEVEMENT_ID 100%", host.Run("call LifeSystem.QuickCharge"));
        Assert.Equal(1, PlayerManager.Instance.BatteryTutorial);
        Assert.Contains("review: asked", Run("call NotificationManager.RequestReview", "wait 1"));
        Assert.Equal(1, PlayerManager.Instance.Rate);
        var title = Run("call WorldUI.Back", "call SettingsMenu.Achievements", "call TitleScreen.Rate");
        Assert.Contains("achievements: shown", title);
        Assert.Contains("review: asked", title);
    }

    // J22

    [Fact]
    public void AnInterstitialPausesPlayAndMutesSoundWhileShown()
    {
        bool paused = false, muted = false;
        // The hook runs while the ad is on screen. It records whether time is stopped and whether
        // both sources are muted.
        Appodeal.WhileShownInTest = () => { paused = Time.timeScale == 0; muted = Music.mute && Effects.mute; };
        Assert.Contains("ad: interstitial", Map(15, 100));
        Assert.Equal(1, PlayerManager.Instance.EnableAds);
        Assert.True(paused && muted);
        // Once the ad ends, the time scale and both mutes are back to normal.
        Assert.Equal(1, Time.timeScale);
        Assert.False(Music.mute || Effects.mute);

        PlayerManager.Instance.MusicSettings = 1;
        // A skipped rewarded video opens no cards. With MusicSettings at 1 the music stays muted
        // throughout, while effects are not muted.
        Appodeal.SkipVideoInTest = true;
        Assert.DoesNotContain("shown RewardSystem.CardsMenu", host.Run("call RewardSystem.FreePowerUpReward"));
        Assert.True(Music.mute);
        Assert.False(Effects.mute);
        PlayerManager.Instance.gameTurn = 5;
        host.Run("call AdManager.OnGameEnd");
        Assert.True(Music.mute);
    }

    [Fact]
    public void InterstitialsFollowEnoughGamesOrRetriesUnlessAdsAreRemoved()
    {
        Map(20, 100);
        PlayerManager.Instance.EnableAds = 1;
        PlayerManager.Instance.gameTurn = 4;
        // An interstitial shows at five finished games, not at four, and then gameTurn goes back
        // to 0. Three retries also bring one on.
        Assert.DoesNotContain("ad:", host.Run("call AdManager.OnGameEnd"));
        PlayerManager.Instance.gameTurn = 5;
        Assert.Contains("ad: interstitial", host.Run("call AdManager.OnGameEnd"));
        Assert.Equal(0, PlayerManager.Instance.gameTurn);
        PlayerManager.Instance.retryCount = 3;
        Assert.Contains("ad: interstitial", host.Run("call AdManager.OnRetryEnd"));

        VoxelBusters.NativePlugins.Billing.PayNextPurchaseInTest();
        Run("call WorldUI.Back", "call TitleScreen.RemoveAds");
        Assert.Equal(1, PlayerManager.Instance.RemoveAds);
        PlayerManager.Instance.gameTurn = 5;
        PlayerManager.Instance.retryCount = 3;
        // After a paid RemoveAds, neither five games nor three retries bring an interstitial.
        Assert.DoesNotContain("ad:", Run("call AdManager.OnGameEnd", "call AdManager.OnRetryEnd"));
    }

    // J23

    [Fact]
    public void DesignEventsNameTheWorldMonumentAndLevel()
    {
        host.Run("wait 3");
        // Cleared after start-up so that only the events from these calls are compared, in order.
        GameAnalytics.designEvents.Clear();
        // The events place level 37 under Pyramid, 12 under ToriiGate, 100 under TajMahal and 130
        // under SOL. CheckChapter 24 logs Pyramid unlocked, and progression end 0 logs the
        // tutorial complete.
        Run("call GameData.LevelProgressionStart 37", "call GameData.LevelProgressionEnd 0", "call GameData.RetryPerLevel 12",
            "call GameData.CheckSticker 100", "call GameData.CheckChapter 24", "call GameData.PowerupUsedInLevel 130 Wrath");
        StoryManager.instance.CurrentStory = StoryManager.StoryState.Chapter3;
        host.Run("call GameData.CheckStorySkipped");
        Assert.Equal(new[] { "WorldI:Pyramid:Level37:Start", "Tutorial:Complete", "LevelAttempts:WorldI:ToriiGate:Level12",
            "WorldI:TajMahal:Level100:StickerCollected", "WorldI:Pyramid:Unlocked", "WorldI:SOL:Level130:Wrath", "Powerup:Used:Wrath",
            "Story:Chapter3:Skipped" }, GameAnalytics.designEvents);
    }

    // J24

    [Fact]
    public void MusicFollowsTheChapterAndTheVolumeIsLoweredAndRestored()
    {
        Map(30, 100);
        // With thirty levels unlocked the egypt clip plays, looping. With twelve the windmill clip
        // plays.
        Assert.Same(AudioManager.Instance.egypt, Music.clip);
        Assert.True(Music.isPlaying && Music.loop);
        host.Run("call WorldUI.Back");
        Map(12, 100);
        Assert.Same(AudioManager.Instance.windmill, Music.clip);
        host.Run("call AudioManager.MinimizeVolume");
        // MinimizeVolume lowers music to 0.4, and MaximizeVolume raises it back to 1.
        Assert.Equal(0.4f, Music.volume);
        host.Run("call AudioManager.MaximizeVolume");
        Assert.Equal(1f, Music.volume);
        host.Run("call ShopMenu.OpenCloseShopMenu True");
        // Opening the shop plays click2 as a one-shot on the effects source.
        Assert.Same(AudioManager.Instance.click2, Effects.lastShot);
    }

    [Fact]
    public void MuteSettingsAreHonouredAfterARestart()
    {
        PlayerManager.Instance.SoundSettings = 1;
        // Each new Host over the same folder starts the game again from saved settings.
        // SoundSettings 1 mutes only the effects, and adding MusicSettings 1 mutes both sources.
        host = new Host(folder);
        Map(3, 100);
        Assert.True(Effects.mute);
        Assert.False(Music.mute);
        PlayerManager.Instance.MusicSettings = 1;
        host = new Host(folder);
        Assert.True(Music.mute && Effects.mute);
    }

    // J25

    [Fact]
    public void PowerUpEffectsRampUpAndResetBack()
    {
        Map(3, 100);
        Run("call LevelSelection.Play 2", "wait 1");
        var profile = Camera.main.GetComponent<PostProcessingBehaviour>().profile;
        var effects = PostProcessingController.Instance;
        // Setting the state to Hint starts a ramp. At 0.1 s frame blending is 0.5 and bloom is
        // 0.085. By 0.3 s bloom reaches 0.17 and the state is back to Idle.
        effects.CURRENTSTATE = PostProcessingController.PowerUpState.Hint;
        host.Run("wait 0.1");
        Assert.Equal(0.5f, profile.motionBlur.settings.frameBlending, 3);
        Assert.Equal(0.085f, profile.bloom.settings.bloom.intensity, 3);
        host.Run("wait 0.2");
        Assert.Equal(0.17f, profile.bloom.settings.bloom.intensity, 3);
        Assert.Equal(PostProcessingController.PowerUpState.Idle, effects.CURRENTSTATE);

        // Rewind raises chromatic aberration to 1. Reset then brings blending, aberration and
        // bloom back to 0 and the state to Idle.
        effects.CURRENTSTATE = PostProcessingController.PowerUpState.Rewind;
        host.Run("wait 0.3");
        Assert.Equal(1f, profile.chromaticAberration.settings.intensity, 3);
        effects.CURRENTSTATE = PostProcessingController.PowerUpState.Reset;
        host.Run("wait 0.3");
        Assert.Equal(0f, profile.motionBlur.settings.frameBlending + profile.chromaticAberration.settings.intensity + profile.bloom.settings.bloom.intensity, 3);
        Assert.Equal(PostProcessingController.PowerUpState.Idle, effects.CURRENTSTATE);
    }

    [Fact]
    public void TheCameraFitsTheScreenAndTheWorldGivesItsSpritesAndColour()
    {
        Map(3, 100);
        Run("call LevelSelection.Play 2", "wait 1");
        // In a level, the camera's orthographic size is 5 and its cam field points at its own
        // object.
        Assert.Equal(5f, Camera.main.orthographicSize);
        Assert.Same(Camera.main.gameObject, Camera.main.GetComponent<GameplayCamera>().cam);
        Assert.Equal((Color)new Color32(178, 255, 249, 255), Camera.main.backgroundColor);
        // The world gives the platform and dot sprites at these indices of its sheet.
        Assert.Equal("Platforms_0", Find("Platform").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Platforms_5", Find("BlackDot").GetComponent<SpriteRenderer>().sprite.name);

        // Engine.Build adds a RandomizeAnimation with maxRange 3 and an Animator. After a frame
        // the test accepts a RandAnim value from 0 to 2, one below maxRange.
        Engine.Build(() => Scenes.Make<RandomizeAnimation>(r => { r.maxRange = 3; r.gameObject.AddComponent<Animator>(); }));
        host.Run("wait 0.1");
        Assert.InRange((int)Find("RandomizeAnimation").GetComponent<Animator>().parameters["RandAnim"], 0, 2);
    }

    // J26

    public class Saved { public string Name; public int[] Levels; }

    [Fact]
    public void AnObjectSavedAsXmlLoadsBack()
    {
        string name = "Saved" + Guid.NewGuid().ToString("N");
        // The file goes under Resources beside the test binaries and is loaded back by name
        // without its extension. The GUID keeps the name unique, and finally deletes the file even
        // when an assert fails.
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".xml");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        try
        {
            new Saved { Name = "House", Levels = new[] { 1, 10 } }.SaveXml<Saved>(file);
            var loaded = XmlIO.LoadXml<Saved>(name);
            Assert.Equal("House", loaded.Name);
            Assert.Equal(new[] { 1, 10 }, loaded.Levels);
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void TheMaterialFactoryKeepsOneMaterialPerShader()
    {
        // The factory keeps one material per shader name. The same name returns the same instance,
        // another shader gives another instance, and an unknown shader throws ArgumentException.
        var factory = new MaterialFactory();
        var sprites = factory.Get("Sprites/Default");
        Assert.Same(sprites, factory.Get("Sprites/Default"));
        Assert.Equal("PostFX - Default", sprites.name);
        Assert.NotSame(sprites, factory.Get("Standard"));
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));
        factory.Dispose();
        host.Run("wait 0.1");
        // After Dispose and one frame, the material compares equal to null, as a destroyed Unity
        // object does.
        Assert.True(sprites == null);
    }

    [Fact]
    public void TheWheelSpinsWithTheArrowKeys()
    {
        Engine.LoadScene("Wheel");
        host.Run("key UpArrow 0.2");
        var wheel = Find("ExampleWheelController").GetComponent<ExampleWheelController>();
        int motion = Shader.PropertyToID("_MotionAmount");
        // After 0.2 s of UpArrow, the angular velocity x is -12 (0.12 once divided by -100), and
        // the motion amount matches it. Two more seconds stop it at 0.25, and four seconds of
        // DownArrow take it to -0.25.
        Assert.Equal(0.12f, wheel.GetComponent<Rigidbody>().angularVelocity.x / -100, 2);
        Assert.Equal(0.12f, wheel.motionVectorRenderer.material.GetFloat(motion), 2);
        host.Run("key UpArrow 2");
        Assert.Equal(0.25f, wheel.motionVectorRenderer.material.GetFloat(motion));
        host.Run("key DownArrow 4");
        Assert.Equal(-0.25f, wheel.motionVectorRenderer.material.GetFloat(motion));
    }
}
