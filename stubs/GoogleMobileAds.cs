// Stand-in for the Google Mobile Ads plug-in (an ad service): a banner prints its request,
// reports that it loaded and prints its destruction; nothing is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
		public override string ToString() { return "SmartBanner"; }
	}

	public enum AdPosition { Top, Bottom }

	public enum Gender { Unknown, Male, Female }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";
		readonly string description;
		AdRequest(string description) { this.description = description; }
		public override string ToString() { return description; }

		public class Builder
		{
			readonly List<string> parts = new List<string>();

			Builder Add(string part)
			{
				parts.Add(part);
				return this;
			}

			public Builder AddTestDevice(string deviceId) { return Add("test device " + deviceId); }
			public Builder AddKeyword(string keyword) { return Add("keyword " + keyword); }
			public Builder SetGender(Gender gender) { return Add("gender " + gender); }
			public Builder SetBirthday(DateTime birthday) { return Add("birthday " + birthday.ToString("yyyy-MM-dd")); }
			public Builder TagForChildDirectedTreatment(bool tag) { return Add("child-directed " + tag); }
			public Builder AddExtra(string key, string value) { return Add(key + "=" + value); }
			public AdRequest Build() { return new AdRequest(string.Join(", ", parts)); }
		}
	}

	public class BannerView
	{
		readonly string adUnitId;
		readonly AdSize size;
		readonly AdPosition position;

#pragma warning disable 67
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
#pragma warning restore 67

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			size = adSize;
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log("[ads] " + size + " banner " + adUnitId + " at the " + position + ": " + request);
			// AdLoaded is raised inside LoadAd itself, before it returns, and AdFailedToLoad never
			// is. The real plug-in raises one of them later, once the request completes.
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		public void Destroy() { Debug.Log("[ads] " + size + " banner " + adUnitId + " destroyed"); }
	}
}
