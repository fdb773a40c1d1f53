/*
 * Wraps the AdMob plugin for non-iOS builds behind a single lazily created object. CreateAd builds
 * one GameObject that survives scene loads, and that object registers itself as the instance and
 * initialises the SDK with the app, banner and interstitial ids. GetInstance returns null until
 * then. ShowInstlAd only requests a load, and onInterstitialEvent shows the ad when the loaded
 * event arrives.
 */
using UnityEngine;

public class TCAd : MonoBehaviour {

    static bool kIsCreateAd = false;

    private string appID = "YOUR_ADMOB_APP_ID";
    
    private string bannerID = "YOUR_ADMOB_BANNER_ID";


    private string interstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";


    static TCAd                   pIntance = null;

    admob.Admob ad;

    //-----------

    public static void CreateAd()
    {
        // On iOS no object is made, so GetInstance stays null there.
        if (GameDefine.kIOS)
            return;

        if (kIsCreateAd)
            return;

        kIsCreateAd = true;

        GameObject tAd = new GameObject();
        tAd.name = "TCAd";
        tAd.AddComponent<TCAd>();
        tAd.GetComponent<TCAd>().initAdmob();
        // Kept across scene loads so the static instance stays valid.
        DontDestroyOnLoad(tAd);
    }

    public static TCAd GetInstance()
    {
        return pIntance;
    }

    void initAdmob()
    {
        pIntance = this;
        ad = admob.Admob.Instance();

        ad.bannerEventHandler += onBannerEvent;
        ad.interstitialEventHandler += onInterstitialEvent;

        ad.initSDK(appID);
        ad.initAdmob(bannerID, interstitialID);
    }

    public void ShowBanner()
    {
        admob.Admob.Instance().showBannerRelative(admob.AdSize.SmartBanner, admob.AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
    }

    public void RemoveBanner()
    {
        // The same banner name is passed in ShowBanner, and it identifies which banner to remove.
        admob.Admob.Instance().removeBanner("defaultBanner");
    }

    public void LoadInstlAd()
    {
    }

    public void ShowInstlAd()
    {
        ad.loadInterstitial();
    }

    void onInterstitialEvent(string eventName, string msg)
    {
        if (eventName == admob.AdmobEvent.onAdLoaded)
        {
            ad.showInterstitial();
        }
    }

    void onBannerEvent(string eventName, string msg)
    {
    }
}
