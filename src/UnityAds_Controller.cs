/*
 * Shows Unity Ads through the static Advertisement API. The readiness checks only report state and
 * never request a load. The interstitial uses the default placement and has no callback. The
 * rewarded ad uses the "rewardedVideo" placement and turns its result into Ads_Controller reward
 * and video-end calls.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds_Controller : MonoBehaviour
{
    
    #region HAS READY FUNCTIONS

    public bool HasInterstiatial()
    {
        if(Advertisement.IsReady())
            return true;
        else {
            return false;
        }
    }
    
    public bool HasRewarded()
    {
        if(Advertisement.IsReady("rewardedVideo"))
            return true;
        else {
            return false;
        }
    }
    #endregion

    #region SHOW FUNCTIONS

    /// <summary>
    /// Unlike ShowRewarded, this sends no VIDEO_BEGAN or VIDEO_END and gets no result callback.
    /// </summary>
    public void ShowInterstitial() {
        Advertisement.Show();
    }
    
    public void ShowRewarded()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        // VIDEO_BEGAN is sent before Show, even if the ad then fails. The Failed branch sends the
        // matching VIDEO_END.
        Ads_Controller.instance.VIDEO_BEGAN();
        Advertisement.Show("rewardedVideo",options);
    }

        /// <summary>
        /// Only Finished gives a reward. Each of the three handled results sends VIDEO_END.
        /// </summary>
        void HandleShowResult (ShowResult result) {
            if (result == ShowResult.Finished) {
                Debug.Log( "Video completed - Offer a reward to the player" );

                Ads_Controller.instance.RewardEvent();
                Ads_Controller.instance.VIDEO_END();
            }
            else if (result == ShowResult.Skipped) {
                Debug.LogWarning( "Video was skipped - Do NOT reward the player" );
				Ads_Controller.instance.VIDEO_END();

			}
            else if (result == ShowResult.Failed) {
                Debug.LogError( "Video failed to show" );
                Ads_Controller.instance.VIDEO_END();
            }
        }
    #endregion

    

    
}
