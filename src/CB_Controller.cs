/*
 * Shows Chartboost interstitial and rewarded ads at CBLocation.Default. Start turns on
 * auto-caching and caches both kinds. The Has and Show methods mirror the other ad controllers: a
 * miss triggers a cache, and a show queues a re-cache after one second. OnEnable and OnDisable
 * attach and detach five SDK event handlers. Those handlers forward display, close, dismiss and
 * completion events to Ads_Controller.instance.
 */
using ChartboostSDK;
using UnityEngine;

public class CB_Controller : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Chartboost.setAutoCacheAds(true);
        CacheInterstitial();
        CacheRewarded();
    }
    
    
    public void CacheInterstitial()
    {
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    public void CacheRewarded()
    {
        Chartboost.cacheRewardedVideo(CBLocation.Default);

    }
    
    #region HAS READY FUNCTIONS

    /// <summary>
    /// When no interstitial is cached, this requests one and returns false, so the caller should
    /// ask again later.
    /// </summary>
    public bool HasInterstiatial()
    {
        if(Chartboost.hasInterstitial(CBLocation.Default))
            return true;
        else {
            CacheInterstitial();
            return false;
        }
    }
    
    public bool HasRewarded()
    {
        if(Chartboost.hasRewardedVideo(CBLocation.Default))
            return true;
        else
        {
            CacheRewarded();
            return false;
        }
    }
    #endregion

    #region SHOW FUNCTIONS

    public void ShowInterstitial() {  
            Chartboost.showInterstitial(CBLocation.Default);
            // The re-cache is called by its string name through Invoke and runs one second after
            // the show call.
            Invoke("CacheInterstitial",1);
       
    }
    
    public void ShowRewarded()
    {
       
            Chartboost.showRewardedVideo(CBLocation.Default);
            Invoke("CacheRewarded",1);
      
    }
    #endregion


    /// <summary>
    /// OnEnable runs before Start, so the handlers are attached before the first ads are cached.
    /// </summary>
    void OnEnable()
    {
  
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didCloseInterstitial += Chartboost_didCloseInterstitial;
        Chartboost.didCloseRewardedVideo += Chartboost_didCloseRewardedVideo;  
        Chartboost.didDismissInterstitial += Chartboost_didDismissInterstitial;
        Chartboost.willDisplayVideo += Chartboost_willDisplayVideo;

    }

    void Chartboost_willDisplayVideo(CBLocation location)
    {
        Debug.Log("willDisplayVideo: " + location);
		Ads_Controller.instance.VIDEO_BEGAN();

    }

    /// <summary>
    /// An interstitial dismiss and an interstitial close both send VIDEO_END. If both events fire
    /// for one ad, Ads_Controller gets VIDEO_END twice.
    /// </summary>
    void Chartboost_didDismissInterstitial(CBLocation location)
    {
        Debug.Log("didDismissRewardedVideo: " + location);
		Ads_Controller.instance.VIDEO_END();

	}

    void Chartboost_didCloseRewardedVideo(CBLocation location)
    {
        Debug.Log("didCloseRewardedVideo: " + location);
		Ads_Controller.instance.VIDEO_END();

	}

    void Chartboost_didCloseInterstitial(CBLocation location)
    {
        Debug.Log("didCloseInterstitial: " + location);
		Ads_Controller.instance.VIDEO_END();

	}

    /// <summary>
    /// The reward is sent before VIDEO_END. If didCloseRewardedVideo also fires, VIDEO_END arrives
    /// a second time.
    /// </summary>
    void didCompleteRewardedVideo(CBLocation location, int reward)
    {
		
		Ads_Controller.instance.RewardEvent();
		Ads_Controller.instance.VIDEO_END();
        Debug.Log(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
    }

	/// <summary>
	/// This must detach the same five handlers that OnEnable attaches. Otherwise disabling and
	/// re-enabling would leave duplicate subscriptions, and each event would run twice.
	/// </summary>
	void OnDisable()
	{
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didCloseInterstitial -= Chartboost_didCloseInterstitial;
        Chartboost.didCloseRewardedVideo -= Chartboost_didCloseRewardedVideo;
        Chartboost.didDismissInterstitial -= Chartboost_didDismissInterstitial;
        Chartboost.willDisplayVideo -= Chartboost_willDisplayVideo;

    }
}
