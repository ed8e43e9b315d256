/*
 * Holds three ad networks in a fixed order: Chartboost, then AppLovin, then Unity Ads. A Has_
 * method is true when any network has that kind of ad. A Show_ method shows the ad from the first
 * network in that order that has one, and does nothing when none has. Show_Rewarded stores which
 * reward is due, and RewardEvent later reads it to either resume the run through the pause panel
 * or pay Stars. VIDEO_BEGAN and VIDEO_END mute and unmute all sound around a video.
 */
using UnityEngine;

/// <summary>
/// Shows ads through the three networks beside it; the first that has one ready shows it.
/// </summary>
public class Ads_Controller : MonoBehaviour
{
    public static Ads_Controller instance;
    /// <summary>
    /// Only interstitials check this flag. Rewarded videos are still offered after ads are bought.
    /// </summary>
    public static bool AdsBought;

    private const int VIDEO_CURRENCY = 20;

    public GameController gameController;

    public CB_Controller cbController;
    public Applovin_Controller applovinController;
    public UnityAds_Controller unityAdsController;

    public enum Rewarded
    {
        Respawn,
        Coins
    }

    private Rewarded currentReward;

    void Awake()
    {
        instance = this;
        // The Splash scene builds this object, so it has to survive the load of the game scene.
        DontDestroyOnLoad(gameObject);
    }

    public bool Has_Interstitial()
    {
        if (AdsBought)
            return false;

        return cbController.HasInterstiatial() || applovinController.HasInterstiatial() || unityAdsController.HasInterstiatial();
    }

    public bool Has_Rewarded()
    {
        return cbController.HasRewarded() || applovinController.HasRewarded() || unityAdsController.HasRewarded();
    }

    public void Show_Interstitial()
    {
        if (cbController.HasInterstiatial())
            cbController.ShowInterstitial();
        else if (applovinController.HasInterstiatial())
            applovinController.ShowInterstitial();
        else if (unityAdsController.HasInterstiatial())
            unityAdsController.ShowInterstitial();
    }

    public void Show_Rewarded(Rewarded reward)
    {
        // The reward is stored before the show call, because a network can report the reward
        // during that call, as the stubs do.
        currentReward = reward;

        if (cbController.HasRewarded())
            cbController.ShowRewarded();
        else if (applovinController.HasRewarded())
            applovinController.ShowRewarded();
        else if (unityAdsController.HasRewarded())
            unityAdsController.ShowRewarded();
    }

    public void RewardEvent()
    {
        UIController uiController = gameController.uiController;

        if (currentReward == Rewarded.Respawn)
        {
            uiController.SaveMePanel.SetActive(false);
            uiController.PausePanel.transform.localScale = new Vector3(1, 1, 1);
            uiController.PausePanel.SetActive(true);
        }
        else if (currentReward == Rewarded.Coins)
        {
            // For example, a coins reward shows "You got 20 Stars..." and adds 20 to the currency.
            uiController.GotCoins("You got " + VIDEO_CURRENCY + " Stars for watching the video ^_^");
            gameController.UpdateCurrency(VIDEO_CURRENCY);
        }
    }

    public void VIDEO_BEGAN()
    {
        AudioController.instance.MuteAllSound();
    }

    public void VIDEO_END()
    {
        AudioController.instance.UnMuteAllSound();
    }
}
