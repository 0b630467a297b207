// Stand-ins for the ad and analytics services. No ad is ever shown or watched here: only a test's own
// call may make an ad ready or choose how showing it ends.
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
}

// Analytics: logs each level event.
public class UmSDK : Singleton<UmSDK>
{
    public void StartLevel(string level) { Debug.Log("UmSDK start level " + level); }
    public void FinishLevel(string level) { Debug.Log("UmSDK finish level " + level); }
    public void FailLevel(string level) { Debug.Log("UmSDK fail level " + level); }
}

// Interstitial ads: none is shown.
public class GadSDK : Singleton<GadSDK>
{
    public void ShowInterstitialAD() { Debug.Log("GadSDK interstitial requested; no ad is shown"); }
}

// Rewarded video ads: never ready, and showing one fails.
public class UnityAdsSDK : Singleton<UnityAdsSDK>
{
    public ShowResult ShowResult { get; set; }

    // Set by tests only.
    public bool testReady;
    public ShowResult testResult = ShowResult.Failed;

    public bool AdsIsReady() { return testReady; }

    public void ShowUnityAds(Action<ShowResult> callback) { callback(testReady ? testResult : ShowResult.Failed); }
}
