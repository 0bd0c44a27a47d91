/*
 * Checks AdmobManager through the ad stub's printed lines and load state. A single manager
 * outlives scene loads, and nothing is requested or shown while offline. The banner appears three
 * seconds after a request, and failed or shown ads are requested again.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AdsTests : Scene
{
	static AdmobManager Ads { get { return AdmobManager.Instance; } }

	[Fact]
	public void OneManagerIsKept()
	{
		var first = Ads;
		SceneManager.LoadScene("Menu");
		Assert.Same(first, Ads);
		// Exactly one AdmobManager must remain among the scene's objects after the reload.
		Assert.Equal(new[] { first }, Engine.objects.Select(go => go.GetComponent<AdmobManager>()).Where(ads => ads != null));
	}

	[Fact]
	public void StartRequestsEveryAd()
	{
		Assert.Equal(1, Printed("BannerView banner-id hidden"));
		Run("wait 0");
		Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
	}

	[Fact]
	public void OfflineNothingIsRequestedOrShown()
	{
		Open(online: false);
		Run("online on");
		Run("wait 1");
		// Coming back online is expected not to load the video by itself, since its request failed
		// while offline.
		Assert.False(RewardBasedVideoAd.Instance.IsLoaded());
		Assert.DoesNotContain("BannerView", output.ToString());
		Open();
		Run("online off");
		Ads.ShowRewardAdd();
		Run("online on");
		Run("wait 1");
		Assert.DoesNotContain("on screen", output.ToString());
	}

	[Fact]
	public void BannerShowsThreeSecondsLater()
	{
		Ads.ShowBanner();
		// 2.9 s is 145 frames, just short of three seconds. The next 0.2 s passes it.
		Run("wait 2.9");
		Assert.Equal(0, Printed("BannerView banner-id shown"));
		Run("wait 0.2");
		Assert.Equal(1, Printed("BannerView banner-id shown"));
		Ads.HandleBannerFailedToLoad(null, new AdFailedToLoadEventArgs());
		Run("wait 3.1");
		Assert.Equal(2, Printed("BannerView banner-id shown"));
		Ads.HideBanner1();
		Assert.Equal(2, Printed("BannerView banner-id hidden"));
		Ads.DestroyBanerAd();
		Assert.Equal(1, Printed("BannerView banner-id destroyed"));
	}

	[Fact]
	public void AfterAnOfflineStartNoBannerIsSilentAndAdsShowOnceOnline()
	{
		Open(online: false);
		Ads.HideBanner1();
		Ads.DestroyBanerAd();
		Run("online on");
		Ads.ShowInterstial();
		Ads.ShowBanner();
		Run("wait 3.1");
		Assert.Equal(1, Printed("InterstitialAd interstitial-id on screen"));
		Assert.Equal(1, Printed("BannerView banner-id shown"));
	}

	[Fact]
	public void InterstitialShowsOnceLoadedAndIsRequestedAgain()
	{
		Ads.ShowInterstial();
		Run("wait 0.2");
		Ads.ShowInterstial();
		Run("wait 0.2");
		Assert.Equal(2, Printed("InterstitialAd interstitial-id on screen"));
	}

	[Fact]
	public void FailedLoadsAreRequestedAgain()
	{
		Run("online off");
		Run("online on");
		Ads.ShowInterstial();
		Ads.ShowRewardAdd();
		Run("wait 0.2");
		Assert.Equal(1, Printed("InterstitialAd interstitial-id on screen"));
		Assert.Equal(1, Printed("RewardBasedVideoAd reward-id on screen"));
	}

	[Theory]
	[InlineData("Opened", false, false)]
	[InlineData("FailedToLoad", false, true)]
	[InlineData("Closed", false, true)]
	[InlineData("Rewarded", true, true)]
	public void RewardVideoUpkeep(string handler, bool reward, bool requested)
	{
		Open(online: false);
		Run("online on");
		var method = typeof(AdmobManager).GetMethod("HandleRewardBasedVideo" + handler);
		// Set to the opposite of the expected value, so the assertion shows whether the handler
		// set it.
		Ads.reward = !reward;
		// The handler gets a null sender and a new args object of its second parameter's type.
		method.Invoke(Ads, new[] { null, Activator.CreateInstance(method.GetParameters()[1].ParameterType) });
		Assert.Equal(reward, Ads.reward);
		// One frame completes any load that the handler requested.
		Run("wait 0");
		Assert.Equal(requested, RewardBasedVideoAd.Instance.IsLoaded());
	}
}
