// Stand-in for the ad network: no ads can be had here, so each call prints what an ad network
// would show or hide, and no rewarded video is ever available. The two rewarded-video fields are
// the ones the network's callback would set.
using UnityEngine;

public static class AdsManagerKG
{
    public static bool rewardedVideoAvailability;
    public static bool rewardedVideoCallBackReturned;
    public static bool rewardedVideoCompleted;

    public static void ShowBanner() { Debug.Log("ads: show banner"); }
    public static void HideBanner() { Debug.Log("ads: hide banner"); }
    public static void ShowStaticInterstitial() { Debug.Log("ads: show static interstitial"); }
    public static void ShowVideoInterstitial() { Debug.Log("ads: show video interstitial"); }
    public static void ShowRewardedVideoInterstitial() { Debug.Log("ads: show rewarded video"); }

    public static void CheckRewardedVideoInterstitialAvailablity()
    {
        rewardedVideoAvailability = false;
    }
}
