// Stand-in for the Appodeal ads SDK: initialise, isLoaded, and show, which calls the registered
// listeners as an ad network would (rewarded: shown, finished, closed; interstitial: shown, closed).
// A test may have the next rewarded video closed before its end (shown, closed unfinished).
using System;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoClosed(bool isFinished);
        void onRewardedVideoFinished(int amount, string name);
    }

    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded(bool isPrecache);
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        public const int NONE = 0;
        public const int INTERSTITIAL = 3;
        public const int REWARDED_VIDEO = 128;

        private static int initialisedTypes;
        private static IRewardedVideoAdListener rewardedVideoListener;
        private static IInterstitialAdListener interstitialListener;

        // Only a test sets this: it runs while an ad is on screen, between the shown and closed callbacks.
        public static Action WhileShownInTest;

        // Only a test sets this: the next rewarded video is closed before its end.
        public static bool SkipVideoInTest;

        public static void disableLocationPermissionCheck()
        {
        }

        public static void initialize(string appKey, int adTypes)
        {
            initialisedTypes |= adTypes;
        }

        // An ad of every initialised type is always loaded.
        public static bool isLoaded(int adTypes)
        {
            return adTypes != NONE && (initialisedTypes & adTypes) == adTypes;
        }

        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes))
            {
                return false;
            }
            if (adTypes == REWARDED_VIDEO)
            {
                Console.WriteLine("ad: rewarded video");
                if (rewardedVideoListener != null)
                {
                    rewardedVideoListener.onRewardedVideoShown();
                    WhileShownInTest?.Invoke();
                    if (!SkipVideoInTest)
                        rewardedVideoListener.onRewardedVideoFinished(1, "reward");
                    rewardedVideoListener.onRewardedVideoClosed(!SkipVideoInTest);
                    SkipVideoInTest = false;
                }
                return true;
            }
            if (adTypes == INTERSTITIAL)
            {
                Console.WriteLine("ad: interstitial");
                if (interstitialListener != null)
                {
                    interstitialListener.onInterstitialShown();
                    WhileShownInTest?.Invoke();
                    interstitialListener.onInterstitialClosed();
                }
                return true;
            }
            return false;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedVideoListener = listener;
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            interstitialListener = listener;
        }
    }
}
