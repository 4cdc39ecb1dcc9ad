// Stand-in for the GoogleMobileAds.Api ad service (not the real SDK, which can't run here): an ad loads at
// once, unless a test sets loadError; an interstitial closes on the frame after it is shown, as when the
// viewer closes it. What is on screen is kept in onScreen.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdSize { SmartBanner }

	public enum AdPosition { Top }

	public enum Gender { Male }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string device) { return this; }
			public Builder AddKeyword(string keyword) { return this; }
			public Builder SetGender(Gender gender) { return this; }
			public Builder SetBirthday(DateTime birthday) { return this; }
			public Builder TagForChildDirectedTreatment(bool childDirected) { return this; }
			public Builder AddExtra(string key, string value) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public abstract class Ad
	{
		public static string loadError;
		public static readonly List<Ad> onScreen = new List<Ad>();
		protected bool loaded;
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		public void LoadAd(AdRequest request)
		{
			loaded = loadError == null;
			if (loaded)
				Raise(AdLoaded);
			else if (AdFailedToLoad != null)
				AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = loadError });
		}

		public void Destroy()
		{
			onScreen.Remove(this);
		}

		protected void Open()
		{
			onScreen.Add(this);
			Raise(AdOpened);
		}

		protected void Close()
		{
			onScreen.Remove(this);
			Raise(AdClosing);
			Raise(AdClosed);
		}

		private void Raise(EventHandler<EventArgs> handler)
		{
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}

	public class BannerView : Ad
	{
		public BannerView(string unitId, AdSize size, AdPosition position) { }

		public void Show()
		{
			if (!onScreen.Contains(this))
				onScreen.Add(this);
		}

		public void Hide()
		{
			Destroy();
		}
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd(string unitId) { }

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			loaded = false;
			Open();
			Engine.Later(Close);
		}
	}
}
