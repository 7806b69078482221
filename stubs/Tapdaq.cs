// Stand-in for the Tapdaq ad SDK: Init loads the config, a requested ad is then ready, showing one prints it,
// and a shown rewarded video is validated at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tapdaq
{
	public enum TDMBannerSize { TDMBannerSizeStandard }

	public enum TDBannerPosition { TDMBannerPositionTop }

	public class TDVideoReward { }

	public static class TDCallbacks
	{
		public static event Action TapdaqConfigLoaded;
		public static event Action<TDVideoReward> RewardVideoValidated;

		internal static void ConfigLoaded() => TapdaqConfigLoaded?.Invoke();
		internal static void VideoValidated(TDVideoReward reward) => RewardVideoValidated?.Invoke(reward);
	}

	public static class AdManager
	{
		static HashSet<string> loaded = new HashSet<string>();

		public static void Init()
		{
			Debug.Log("Tapdaq: initialised");
			TDCallbacks.ConfigLoaded();
		}

		public static void RequestBanner(TDMBannerSize size) => loaded.Add("banner");
		public static bool IsBannerReady() => loaded.Contains("banner");
		public static void ShowBanner(TDBannerPosition position) => Debug.Log("Tapdaq: banner shown");
		/// <summary>
		/// Does nothing here, whereas Tapdaq's HideBanner takes the banner off the screen.
		/// </summary>
		public static void HideBanner() { }

		public static void LoadInterstitial(string tag) => loaded.Add("interstitial " + tag);
		public static bool IsInterstitialReady(string tag) => loaded.Contains("interstitial " + tag);
		public static void ShowInterstitial(string tag) => Debug.Log("Tapdaq: interstitial " + tag + " shown");

		public static void LoadRewardedVideo(string tag) => loaded.Add("video " + tag);
		public static bool IsRewardedVideoReady(string tag) => loaded.Contains("video " + tag);

		public static void ShowRewardVideo(string tag)
		{
			Debug.Log("Tapdaq: rewarded video " + tag + " shown");
			TDCallbacks.VideoValidated(new TDVideoReward());
		}
	}
}
