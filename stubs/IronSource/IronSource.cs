// Stand-in for the IronSource ads plug-in (IronSource): no ad is ever available; a show request ends in the show-failed event.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Imitates the ironSource ads plug-in without any ad network: both availability checks always
/// answer false, and each show call raises only its show-failed event with error 509, so no opened,
/// rewarded, credited or closed event ever fires.
/// </summary>
public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string OFFERWALL = "offerwall";
}

public class IronSourceConfig
{
    static readonly IronSourceConfig _instance = new IronSourceConfig();

    public static IronSourceConfig Instance
    {
        get { return _instance; }
    }

    public void setClientSideCallbacks(bool status)
    {
    }
}

public class IronSourceError
{
    readonly int _code;
    readonly string _description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        _code = errorCode;
        _description = errorDescription;
    }

    public int getErrorCode()
    {
        return _code;
    }

    public string getDescription()
    {
        return _description;
    }

    public override string ToString()
    {
        return _code + " : " + _description;
    }
}

public class IronSourcePlacement
{
    readonly string _placementName;
    readonly int _rewardAmount;

    public IronSourcePlacement(string placementName, int rewardAmount)
    {
        _placementName = placementName;
        _rewardAmount = rewardAmount;
    }

    public string getPlacementName()
    {
        return _placementName;
    }

    public int getRewardAmount()
    {
        return _rewardAmount;
    }
}

public class IronSourceEvents : MonoBehaviour
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    public static event Action onOfferwallOpenedEvent;
    public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;
    public static event Action onOfferwallClosedEvent;
    public static event Action<IronSourceError> onOfferwallShowFailedEvent;
    public static event Action<IronSourceError> onGetOfferwallCreditsFailedEvent;
    public static event Action<bool> onOfferwallAvailableEvent;

    internal static void RewardedVideoAdShowFailed(IronSourceError error)
    {
        if (onRewardedVideoAdShowFailedEvent != null)
        {
            onRewardedVideoAdShowFailedEvent(error);
        }
    }

    internal static void OfferwallShowFailed(IronSourceError error)
    {
        if (onOfferwallShowFailedEvent != null)
        {
            onOfferwallShowFailedEvent(error);
        }
    }
}

public class IronSource
{
    const int NoAdsToShowCode = 509;
    const string NoAdsToShow = "No ads to show";

    static readonly IronSource _agent = new IronSource();

    string _appKey;

    public static IronSource Agent
    {
        get { return _agent; }
    }

    public void init(string appKey, params string[] adUnits)
    {
        _appKey = appKey;
        Debug.Log("[IronSource] init " + appKey + " for " + string.Join(", ", adUnits));
    }

    public void validateIntegration()
    {
        Debug.Log("[IronSource] integration: " + (_appKey == null ? "not initialised" : "no ad network here"));
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return false;
    }

    /// <summary>
    /// The real plug-in plays an ad here; this stub ignores the placement name and raises the
    /// failure inside this call.
    /// </summary>
    public void showRewardedVideo(string placementName)
    {
        IronSourceEvents.RewardedVideoAdShowFailed(new IronSourceError(NoAdsToShowCode, NoAdsToShow));
    }

    public bool isOfferwallAvailable()
    {
        return false;
    }

    public void showOfferwall()
    {
        IronSourceEvents.OfferwallShowFailed(new IronSourceError(NoAdsToShowCode, NoAdsToShow));
    }
}
