// Stand-ins for the two ad SDKs, which are not rebuilt here: Appodeal (AppodealAds.*) and the StartApp
// plugin. Appodeal marks the ad types it is initialized with as loaded and shows an ad by calling the
// registered listener at once; StartApp shows no ad and never takes the back key.
namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded(bool isPrecache);
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
        void onInterstitialExpired();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded(bool isPrecache);
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
        void onRewardedVideoExpired();
        void onRewardedVideoClicked();
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int REWARDED_VIDEO = 2;
        static int loaded;
        static IInterstitialAdListener interstitialListener;
        static IRewardedVideoAdListener rewardedListener;

        public static void disableLocationPermissionCheck() { }
        public static void disableNetwork(string network) { }
        public static void initialize(string appKey, int adTypes, bool hasConsent) => loaded |= adTypes;
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) => interstitialListener = listener;
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) => rewardedListener = listener;
        public static bool isLoaded(int adType) => (loaded & adType) == adType;

        public static bool show(int adType)
        {
            if (!isLoaded(adType)) return false;
            if (adType == INTERSTITIAL)
            {
                interstitialListener?.onInterstitialShown();
                interstitialListener?.onInterstitialClosed();
            }
            else if (rewardedListener != null)
            {
                rewardedListener.onRewardedVideoShown();
                // Always reports 0 and an empty name. The real Appodeal SDK passes the reward
                // amount and currency set up for the app.
                rewardedListener.onRewardedVideoFinished(0, "");
                rewardedListener.onRewardedVideoClosed(true);
            }
            return true;
        }

        internal static void Reset()
        {
            loaded = 0;
            interstitialListener = null;
            rewardedListener = null;
        }
    }
}

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static void loadAd() { }
        public static bool onBackPressed(string gameObjectName) => false;
    }
}
