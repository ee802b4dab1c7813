/*
 * Decides when to show Appodeal interstitial and rewarded-video ads, and keeps game audio and time
 * in step with them. Start initializes the SDK with the app key and registers two listener
 * adapters whose events feed the handler methods here. Opening an ad mutes audio, and an
 * interstitial also pauses time; closing one restores audio from PlayerManager's settings.
 * OnGameEnd and OnRetryEnd read and reset PlayerManager counters to pace interstitials.
 * showRewardedVideoAd records in isFreeCharge which reward the next finished video grants, and
 * outcomes are reported to GameData as analytics events.
 */
using UnityEngine;
using System.Xml.Serialization;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using GameAnalyticsSDK;
public class AdManager : MonoBehaviour
{
    #region "Singleton"
    /// <summary>
    /// Filled lazily by the first Instance access through a scene search, so Instance returns null
    /// when no AdManager is in the scene.
    /// </summary>
    private static AdManager adManager;

    public static AdManager Instance
    {
        get
        {
            if (adManager == null)
            {
                adManager = FindObjectOfType<AdManager>();
            }
            return adManager;
        }
    }
    #endregion
    public string appKey;
    public int gameTurnModulo;
    /// <summary>
    /// Set by showRewardedVideoAd and read later in OnVideoAdWatched, so it must not change between
    /// showing a video and its completion callback. True selects the battery reward and false
    /// selects the power-up reward.
    /// </summary>
    bool isFreeCharge;


    #region Functions for Ads

    /// <summary>
    /// Once exactly 15 levels are unlocked, ads are switched on and gameTurn is preset to 5 so the
    /// following check passes. For example, with EnableAds 0 and LevelsUnlocked 15, this call sets
    /// gameTurn to 5. If ads were not removed and an interstitial is loaded, it then shows one and
    /// resets gameTurn to 0. This method never raises gameTurn.
    /// </summary>
    public void OnGameEnd()
    {
        if (PlayerManager.Instance.LevelsUnlocked == 15 && PlayerManager.Instance.EnableAds == 0)
        {
            PlayerManager.Instance.EnableAds = 1;
            PlayerManager.Instance.gameTurn = 5;
        }
        if (PlayerManager.Instance.RemoveAds == 0 && PlayerManager.Instance.EnableAds == 1 && PlayerManager.Instance.gameTurn >= 5 && Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            PlayerManager.Instance.gameTurn = 0;
            showInterstitialAd();
        }
    }

    /// <summary>
    /// Shows an interstitial after three or more retries, whatever EnableAds holds. retryCount is
    /// reset only when the ad is actually shown, so an unloaded ad leaves the count in place to
    /// trigger on a later call.
    /// </summary>
    public void OnRetryEnd()
    {
        if (PlayerManager.Instance.RemoveAds == 0 && PlayerManager.Instance.retryCount >= 3 && Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            PlayerManager.Instance.retryCount = 0;
            showInterstitialAd();
        }
    }

    #endregion

    void Start()
    {
        Init();
        // Keeps the object across scene loads, so callbacks registered in Init still reach this
        // instance after scene changes.
        DontDestroyOnLoad(gameObject);
    }
    void Init()
    {
        Appodeal.disableLocationPermissionCheck();
        // Only the rewarded-video and interstitial types are requested, combined as bit flags. The
        // locally created callback objects are then handed to the SDK as listeners.
        Appodeal.initialize(appKey, Appodeal.REWARDED_VIDEO | Appodeal.INTERSTITIAL);

        VideoAdCallbacks videoCallbacks = new VideoAdCallbacks();
        videoCallbacks.OnVideoAdWatched += OnVideoAdWatched;
        videoCallbacks.OnVideoAdOpen += OnVideoAdOpen;
        videoCallbacks.OnVideoAdClosed += OnVideoAdClosed;

        InterstitialAdCallbacks interstitialAdCallbacks = new InterstitialAdCallbacks();
        interstitialAdCallbacks.OnInterstitialClose += OnInterstitialClose;
        interstitialAdCallbacks.OnInterstitialOpen += OnInterstitialOpen;

        Appodeal.setRewardedVideoCallbacks(videoCallbacks);
        Appodeal.setInterstitialCallbacks(interstitialAdCallbacks);
    }

    /// <summary>
    /// Restores audio from the settings, where any nonzero value means muted, and clears both
    /// ad-pacing counters. It then grants the reward chosen by isFreeCharge: either a battery quick
    /// charge or opened reward cards.
    /// </summary>
    void OnVideoAdWatched()
    {
        AudioManager.Instance.MuteBGM(PlayerManager.Instance.MusicSettings != 0);
        AudioManager.Instance.MuteSFX(PlayerManager.Instance.SoundSettings != 0);
        PlayerManager.Instance.gameTurn = 0;
        PlayerManager.Instance.retryCount = 0;
        if (isFreeCharge)
        {
            GameData.instance.BatteryAds("Watched");
            LifeSystem.Instance.QuickCharge();
            BatteryManager.Instance.ReduceTime();
        }
        else
        {
            GameData.instance.PowerUpAds("Watched");
            RewardSystem.Instance.CardsOpen();
            RewardTimeManager.Instance.CheckTime();
        }
    }
    void OnVideoAdOpen()
    {
        AudioManager.Instance.MuteBGM(true);
        AudioManager.Instance.MuteSFX(true);
    }
    /// <summary>
    /// Also wired to load failure, so sound is given back, as the settings have it, even when no
    /// video appears.
    /// </summary>
    void OnVideoAdClosed()
    {
        AudioManager.Instance.MuteBGM(PlayerManager.Instance.MusicSettings != 0);
        AudioManager.Instance.MuteSFX(PlayerManager.Instance.SoundSettings != 0);
    }
    /// <summary>
    /// Undoes both effects of OnInterstitialOpen. The time scale is set to 1 outright, so a
    /// different scale set before the ad is not kept.
    /// </summary>
    void OnInterstitialClose()
    {
        Time.timeScale = 1;
        AudioManager.Instance.MuteBGM(PlayerManager.Instance.MusicSettings != 0);
        AudioManager.Instance.MuteSFX(PlayerManager.Instance.SoundSettings != 0);
    }

    void OnInterstitialOpen()
    {
        AudioManager.Instance.MuteBGM(true);
        AudioManager.Instance.MuteSFX(true);
        Time.timeScale = 0;
    }
    public void showInterstitialAd()
    {
        Appodeal.show(Appodeal.INTERSTITIAL);
    }

    /// <summary>
    /// Stores the reward kind before the load check so that the later callback sees it. When no
    /// video is loaded, only a Failed analytics event is sent, with no reward and no retry.
    /// </summary>
    public void showRewardedVideoAd(bool freeCharge)
    {
        isFreeCharge = freeCharge;
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }
        else
        {
            if (isFreeCharge)
            {
                GameData.instance.BatteryAds("Failed");
            }
            else
            {
                GameData.instance.PowerUpAds("Failed");
            }
        }
    }
}
/// <summary>
/// Adapts the SDK rewarded-video listener to three events.
/// </summary>
class VideoAdCallbacks : IRewardedVideoAdListener
{
    /// <summary>
    /// Empty delegates as initial values let the raise calls run without null checks when nothing
    /// is subscribed.
    /// </summary>
    public event System.Action OnVideoAdWatched = delegate { };
    public event System.Action OnVideoAdOpen = delegate { };
    public event System.Action OnVideoAdClosed = delegate { };
    public void onRewardedVideoLoaded() { }
    public void onRewardedVideoFailedToLoad()
    {
        OnVideoAdClosed();
    }
    public void onRewardedVideoShown()
    {
        OnVideoAdOpen();
    }
    /// <summary>
    /// Only a video watched to the end raises OnVideoAdWatched; a skipped video raises
    /// OnVideoAdClosed, which gives the sound back.
    /// </summary>
    public void onRewardedVideoClosed(bool isFinished)
    {
        if (isFinished)
        {
            OnVideoAdWatched();
        }
        else
        {
            OnVideoAdClosed();
        }
    }
    public void onRewardedVideoFinished(int amount, string name) { }
}
/// <summary>
/// Adapts the interstitial listener; failure, close and click all raise the close event, which
/// unpauses and gives the sound back as the settings have it.
/// </summary>
class InterstitialAdCallbacks : IInterstitialAdListener
{
    public event System.Action OnInterstitialClose = delegate { };
    public event System.Action OnInterstitialOpen = delegate { };
 
    public void onInterstitialLoaded(bool isPrecache) { }
    public void onInterstitialFailedToLoad()
    {
        OnInterstitialClose();
    }
    public void onInterstitialShown()
    {
        OnInterstitialOpen();
    }
    public void onInterstitialClosed()
    {
        OnInterstitialClose();
    }
    public void onInterstitialClicked() 
    {
        OnInterstitialClose();
    }
}
