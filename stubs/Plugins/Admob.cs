// Plain stand-in of the AdMob Unity plugin (namespace admob): the members TCAd calls. It shows no
// ads; it logs what would be shown, and a requested interstitial is loaded at once.
using UnityEngine;

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public class AdmobEvent
    {
        public const string onAdLoaded = "onAdLoaded";
    }

    public class AdSize
    {
        public static AdSize SmartBanner = new AdSize();
    }

    public class AdPosition
    {
        public const int BOTTOM_CENTER = 2;
    }

    public class Admob
    {
        static Admob sInstance;

        public event AdmobEventHandler bannerEventHandler;
        public event AdmobEventHandler interstitialEventHandler;

        public static Admob Instance()
        {
            if (sInstance == null)
                sInstance = new Admob();
            return sInstance;
        }

        public void initSDK(string appId) { Debug.Log("Admob initSDK " + appId); }

        public void initAdmob(string bannerId, string interstitialId) { Debug.Log("Admob initAdmob " + bannerId + " " + interstitialId); }

        public void showBannerRelative(AdSize size, int position, int marginY, string instanceName)
        {
            Debug.Log("Admob showBanner " + instanceName);
            if (bannerEventHandler != null)
                bannerEventHandler(AdmobEvent.onAdLoaded, instanceName);
        }

        public void removeBanner(string instanceName) { Debug.Log("Admob removeBanner " + instanceName); }

        public void loadInterstitial()
        {
            Debug.Log("Admob loadInterstitial");
            // The load event fires at once, inside this call, while a real ad load reports back
            // later.
            if (interstitialEventHandler != null)
                interstitialEventHandler(AdmobEvent.onAdLoaded, string.Empty);
        }

        public void showInterstitial() { Debug.Log("Admob showInterstitial"); }
    }
}
