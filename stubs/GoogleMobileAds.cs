// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): a plain replacement with no
// ad network. A load ends on the next frame: it loads while the device is online, else it raises
// OnAdFailedToLoad. Each ad prints a line where the real one would be seen on screen.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class Reward : EventArgs { }

	/// <summary>What the three kinds of ad share: a load, its failure and the close after a show.</summary>
	public class Ad
	{
		protected string id;
		bool loaded;

		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request)
		{
			Engine.later.Add(() =>
			{
				if (Application.internetReachability != NetworkReachability.NotReachable)
					loaded = true;
				else
					OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
			});
		}

		public bool IsLoaded() { return loaded; }

		protected void Say(string what) { Console.WriteLine(GetType().Name + " " + id + " " + what); }

		/// <summary>Puts a loaded ad on screen; one that is not loaded does nothing.</summary>
		protected bool PutOnScreen()
		{
			if (!loaded)
				return false;
			loaded = false;
			Say("on screen");
			return true;
		}

		protected void Close() { OnAdClosed?.Invoke(this, EventArgs.Empty); }
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd(string adUnitId) { id = adUnitId; }

		public void Show()
		{
			if (PutOnScreen())
				Close();
		}

		/// <summary>Releases the ad; after its close nothing of it is on screen, so nothing prints.</summary>
		public void Destroy() { }
	}

	public class BannerView : Ad
	{
		public BannerView(string adUnitId, AdSize size, AdPosition position) { id = adUnitId; }

		public void Show() { Say("shown"); }
		public void Hide() { Say("hidden"); }
		public void Destroy() { Say("destroyed"); }
	}

	/// <summary>The viewer watches each shown video to the end.</summary>
	public class RewardBasedVideoAd : Ad
	{
		static RewardBasedVideoAd instance;

		public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<Reward> OnAdRewarded;

		internal static void Reset() { instance = null; }

		public void LoadAd(AdRequest request, string adUnitId)
		{
			id = adUnitId;
			LoadAd(request);
		}

		public void Show()
		{
			if (!PutOnScreen())
				return;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, new Reward());
			Close();
		}
	}
}
