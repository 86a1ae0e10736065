// No ad network is in this build: a banner is only logged, an interstitial counts as shown and closed at
// once and none is loaded ahead, and a rewarded video counts as watched to the end.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void RequestBanner(bool bannerUp)
    {
        Debug.Log("Banner " + (bannerUp ? "up" : "down"));
    }

    public void RequestBannerFacebook(bool bannerUp)
    {
        RequestBanner(bannerUp);
    }

    public void ShowInterstitial()
    {
        Debug.Log("Interstitial shown");
        AdController.InterstitialShown = true;
    }

    public void ShowInterstitialFacebook()
    {
        ShowInterstitial();
    }

    // true: the game scene's window to keep the score; false: one more chance in the slot machine.
    public void ShowRewardBasedVideo(bool scoreReward)
    {
        if (scoreReward)
        {
            ScoreManager.RewardVideo();
            ScoreManager.CloseVideo();
        }
        else
        {
            SlotMachine.chances++;
        }
    }
}
