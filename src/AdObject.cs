/*
 * Keeps one ad object across scene loads: Awake stores it in instance and loads a rewarded video,
 * an interstitial and a bottom banner with the configured unit ids. A finished rewarded video from
 * either ad source ends in RewardPlayer. RewardPlayer adds the coins through NetworkManager's
 * login object and raises the coin update event.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdObject : MonoBehaviour
{
    public static AdObject instance;

    /// <summary>
    /// A video watched to the end pays the multiplayer entry fee.
    /// </summary>
    public const int REWARDED_VIDEO_COINS = 100;

    public string rewardedVideoAdUnitId, interstitialAdUnitId, bannerAdUnitId;
    public RewardBasedVideoAd rewardBasedVideo;
    InterstitialAd interstitial;
    BannerView bannerView;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedVideoAdUnitId);
        interstitial = new InterstitialAd(interstitialAdUnitId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
        bannerView = new BannerView(bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void DisplayInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            // The next interstitial is requested right after showing; DisplayInterstitial shows
            // nothing while none is loaded.
            interstitial.LoadAd(new AdRequest.Builder().Build());
        }
    }

    public void HideBannerAd()
    {
        bannerView.Hide();
    }

    /// <summary>
    /// The AdMob video when one is loaded, else Unity Ads' video.
    /// </summary>
    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            // Unity Ads pays only on Finished; skipped or failed videos give nothing.
            Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
        }
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            RewardPlayer();
        }
    }

    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        RewardPlayer();
        // A new video is loaded after each reward so the next call can show AdMob's again instead
        // of falling back.
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedVideoAdUnitId);
    }

    void RewardPlayer()
    {
        NetworkManager.instance.playfabLoginObj.AddVirtualCurrency(REWARDED_VIDEO_COINS);
        EventHandler.TriggerEvent(EEventID.EVENT_ON_UPDATECOINS_ON_REWARDED_VIDEO_WATCHED);
    }
}
