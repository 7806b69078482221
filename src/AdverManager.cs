/*
 * Wraps the Tapdaq ad SDK. Start initializes it, and the config-loaded callback requests a banner,
 * the "main_menu" interstitial and the "free_tools" rewarded video. Each Show method displays an
 * ad only when the SDK reports it ready, and otherwise does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Tapdaq;

public class AdverManager : MonoBehaviour
{
    /// <summary>
    /// Set by ShowVideo and read in OnRewardVideoValidated, which raises OnVideoComplete with it.
    /// Only one pending id is kept, so a second ShowVideo before validation replaces the first.
    /// </summary>
    private ActionId currentId;

    public bool isVideoLoaded { get { return AdManager.IsRewardedVideoReady("free_tools"); } }
    public static event Action<ActionId> OnVideoComplete;

    // Use this for initialization
    void Start()
    {
        AdManager.Init();
    }

    void OnEnable()
    {
        TDCallbacks.TapdaqConfigLoaded += OnTapdaqConfigLoaded;
        TDCallbacks.RewardVideoValidated += OnRewardVideoValidated;
    }

    void OnDisable()
    {
        TDCallbacks.TapdaqConfigLoaded -= OnTapdaqConfigLoaded;
        TDCallbacks.RewardVideoValidated -= OnRewardVideoValidated;
    }

    void OnTapdaqConfigLoaded()
    {
        AdManager.RequestBanner(TDMBannerSize.TDMBannerSizeStandard);
        AdManager.LoadInterstitial("main_menu");
        AdManager.LoadRewardedVideo("free_tools");
    }
    public void ShowBanner()
    {
        if (AdManager.IsBannerReady())
            AdManager.ShowBanner(TDBannerPosition.TDMBannerPositionTop);
    }
    public void HideBanner()
    {
        AdManager.HideBanner();
    }

    public void ShowInterstitial()
    {
        if (AdManager.IsInterstitialReady("main_menu"))
            AdManager.ShowInterstitial("main_menu");
    }
    public void ShowVideo(ActionId id)
    {
        currentId = id;
        if (AdManager.IsRewardedVideoReady("free_tools"))
            AdManager.ShowRewardVideo("free_tools");
    }

    void OnRewardVideoValidated(TDVideoReward reward)
    {
        if (OnVideoComplete != null)
            OnVideoComplete(currentId);
    }
}
