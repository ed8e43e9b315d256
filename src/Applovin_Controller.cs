/*
 * Shows AppLovin interstitial and rewarded ads for the game. Start initializes the SDK, registers
 * the listener name and preloads one ad of each kind. The Has methods report whether an ad is
 * ready and start a new load when it is not. The Show methods display an ad and queue a reload one
 * second later. SDK event strings are passed to Ads_Controller.instance as reward, video-began and
 * video-ended calls.
 */
using System;
using UnityEngine;

public class Applovin_Controller : MonoBehaviour
{
    private const string SDK_KEY = "YOUR_APPLOVIN_SDK_KEY";
    
    // Start is called before the first frame update
    void Start()
    {
        AppLovin.SetSdkKey (SDK_KEY);
        AppLovin.InitializeSdk();
        // The listener is registered by a string name, and onAppLovinEventReceived below handles
        // the events that arrive for it.
        AppLovin.SetUnityAdListener("Applovin_Controller");
        CacheInterstitial();
        CacheRewarded();
    }
    
    #region CACHE FUNCTIONS
    
    public void CacheInterstitial()
    {
        AppLovin.PreloadInterstitial();
    }
  
    
    public void CacheRewarded()
    {
        AppLovin.LoadRewardedInterstitial ( null );
    }

    #endregion


    #region HAS READY FUNCTIONS

    /// <summary>
    /// A false result also starts a preload, so a later call can succeed; each false call requests
    /// another preload.
    /// </summary>
    public bool HasInterstiatial()
    {
        if(AppLovin.HasPreloadedInterstitial())
            return true;
        else {
            CacheInterstitial();
            return false;
        }
    }
    
    public bool HasRewarded()
    {
        if(AppLovin.IsIncentInterstitialReady())
            return true;
        else {
            CacheRewarded();
            return false;
        }
    }
    #endregion

    #region SHOW FUNCTIONS

    public void ShowInterstitial() {
        AppLovin.ShowInterstitial();
        // Invoke finds the method by its string name, so renaming CacheInterstitial stops the
        // reload without a compile error.
        Invoke("CacheInterstitial",1);
    }
    
    public void ShowRewarded()
    {
        AppLovin.ShowRewardedInterstitial();
        Invoke("CacheRewarded",1);
    }
    #endregion

    
    /// <summary>
    /// Substrings are tested in order and only the first match acts. An event containing none of
    /// them is ignored.
    /// </summary>
    private void onAppLovinEventReceived(string ev)
    {
        if( ev.Contains( "REWARDAPPROVEDINFO" ) )
        {
            // A rewarded video was successfully displayed and the user should be rewarded
            Ads_Controller.instance.RewardEvent();

        }
        
        else if( ev.Contains( "VIDEOBEGAN" ) )
        {
            Ads_Controller.instance.VIDEO_BEGAN();

        }
        
        else if( ev.Contains( "VIDEOSTOPPED" ) )
        {
            Ads_Controller.instance.VIDEO_END();

        }

    }
}
