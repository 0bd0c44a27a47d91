/*
 * Keeps one persistent object that loads and shows Google Mobile Ads banner, interstitial and
 * reward-based video ads. Start attaches handlers to the shared reward video and, when online,
 * requests all three kinds. Close and failure handlers issue the next request, so a fresh ad is
 * usually queued. The Show methods check connectivity, then run coroutines that wait for loading
 * or a fixed delay before displaying. The public reward flag is set only by the rewarded event,
 * which also adds score.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AdmobManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake, and later copies destroy their own GameObject, so Instance returns
    /// the surviving one.
    /// </summary>
    public static AdmobManager _instance; 
    InterstitialAd interstitial;
    BannerView bannerView;
    RewardBasedVideoAd rewardBasedVideo;

    public string BannerId;
    public string InterstitialId;
    public string rewardId;
    public bool reward;

    public static AdmobManager Instance
    {
        get
        {
            return _instance;
        }
    }
    void Awake()
    {  
        // Runs before the duplicate check, so every copy calls it, including one destroyed right
        // after.
        DontDestroyOnLoad(this);
        
        if (_instance == null)
        {
            _instance = this;
        }                
        else
        {
            DestroyObject(this.gameObject);
        }
    }
    void Start()
    {
        // The video comes from the library's shared instance rather than being built per request,
        // so these handlers stay attached across every later LoadAd.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;        
        // When offline at start, nothing is requested here, so interstitial and bannerView stay
        // null until ShowInterstial or ShowBanner requests them.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            RequestBanner();
            RequestRewardBasedVideo();
            RequestInterstitial();
        }
    }
    private void RequestInterstitial()
    {
        // Each request destroys the previous InterstitialAd and builds a new one, and its handlers
        // start the next request after a close or a failure.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(InterstitialId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.OnAdFailedToLoad += HandleFailedToLoadInterstitial;
        interstitial.OnAdClosed += HandleOnAdClosed;
        interstitial.LoadAd(request);
    }
    private void RequestBanner()
    {
        // The banner is loaded and then hidden, and ShowBanner or the failure handler displays it
        // later.
        bannerView = new BannerView(BannerId, AdSize.Banner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        bannerView.OnAdFailedToLoad += HandleBannerFailedToLoad;
        bannerView.Hide();
    }
    /// <summary>
    /// bannerView is already set here, so ShowBanner only schedules a Show after three seconds and
    /// builds no new banner.
    /// </summary>
    public void HandleBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        ShowBanner();    
    }
    private void RequestRewardBasedVideo()
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, rewardId);
    }
    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        // Cleared at open so a value from an earlier video cannot carry into this viewing.
        reward = false;
    }
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        reward = false;
        RequestRewardBasedVideo();
    }
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        reward = false;
        RequestRewardBasedVideo();
    }
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // Example: a stored Score of 1200 becomes 1700, and a missing key reads as 0, giving 500.
        reward = true;
        RequestRewardBasedVideo();
        PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + 500);
        MainMenuManager.Instance.ScoreText.text = PlayerPrefs.GetInt("Score").ToString();
        MainMenuManager.Instance.rewardMenu.SetActive(false);
    }
    public void ShowRewardAdd()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(ShowRewardVideoWhenLoaded());
        }
    }
    IEnumerator ShowRewardVideoWhenLoaded()
    {
        // Waits frame by frame until the video reports loaded, then checks again after a short
        // pause before calling Show.
        yield return new WaitUntil(() => { return rewardBasedVideo.IsLoaded(); });
        yield return new WaitForSeconds(0.1f);
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }
    public void ShowBanner()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (bannerView == null)
            {
                RequestBanner();
            }
            StartCoroutine(ShowBannerAfterDelay());
        }
    }
    IEnumerator ShowBannerAfterDelay()
    {
        // The wait gives the hidden banner from RequestBanner time to load before it is shown.
        yield return new WaitForSeconds(3);
        bannerView.Show();
    }
    public void HandleFailedToLoadInterstitial(object sender, AdFailedToLoadEventArgs args)
    {
        RequestInterstitial();
    }
    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        RequestInterstitial();
    }
    public void ShowInterstial()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (interstitial == null)
            {
                RequestInterstitial();
            }
            StartCoroutine(ShowInterstitialWhenLoaded());
        }
    }
    IEnumerator ShowInterstitialWhenLoaded()
    {
        // The lambda reads the field each frame, so it follows whichever object
        // RequestInterstitial last assigned.
        yield return new WaitUntil(() => { return interstitial.IsLoaded(); });
        yield return new WaitForSeconds(0.1f);
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }
    public void DestroyBanerAd()
    {
        // The field keeps its reference after Destroy, so ShowBanner's null check still finds a
        // banner.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }
    public void HideBanner1()
    {
        // Any exception from Hide is caught and discarded, including one from a null bannerView
        // before the first request.
        try
        {
            bannerView.Hide();
        }
        catch(Exception) { }
    }
}
