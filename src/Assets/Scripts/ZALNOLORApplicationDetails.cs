/*
 * Defines serializable settings for the app's ad, analytics, attribution and push SDKs and adds
 * them to Melsatra.ApplicationDetails. One PluginInfo set is kept per platform. The shortcut
 * properties and DefaultAdZoneKey all read from AndroidPluginInfo. Unity serializes the public
 * fields of [Serializable] classes, so these values are filled in as data rather than in code.
 */
using UnityEngine;
using System;

[Serializable]
public class FlurryInfo
{
    public string AppKey;
}

[Serializable]
public class AdColonyInfo
{
    public string AppId;
    public string SecretKey;
    public string ZoneID;
}

[Serializable]
public class VungleInfo
{
    public string AndroidAppId;
    public string IOSAppId;
}

[Serializable]
public class AdjustInfo
{
    public string AppToken;
}

[Serializable]
public class OneSignalInfo
{
    public string AppId;
    public string GoogleProjectId;
}

[Serializable]
public class IronSourceInfo
{
    public string AppId;
    public IronSourceZoneInfo[] ZoneInfo;
}

[Serializable]
public class IronSourceZoneInfo
{
    public string Name;
    public string ZoneID;
}

[Serializable]
public class PluginInfo
{
    public AdColonyInfo AdColonyInfo;
    public VungleInfo VungleInfo;
    public AdjustInfo AdjustInfo;
    public OneSignalInfo OneSignalInfo;
    public IronSourceInfo IronSourceInfo;
}

[Serializable]
public class ZALNOLORApplicationDetails : Melsatra.ApplicationDetails
{
    /// <summary>
    /// new hides the base static property. The base instance is cast, so it throws
    /// InvalidCastException if the base holds some other ApplicationDetails subtype; a null
    /// instance passes through as null.
    /// </summary>
    public new static ZALNOLORApplicationDetails CurrentDetails
    {
        get { return (ZALNOLORApplicationDetails) Melsatra.ApplicationDetails.CurrentDetails; }
    }
    public string AndroidIapKey;

    public PluginInfo IosPluginInfo;
    public PluginInfo AndroidPluginInfo;

    /// <summary>
    /// Every shortcut dereferences AndroidPluginInfo, so a null there throws
    /// NullReferenceException, and none of them ever reads IosPluginInfo.
    /// </summary>
    public AdColonyInfo AdcolonyInfo
    {
        get { return AndroidPluginInfo.AdColonyInfo; }
    }
    public VungleInfo VungleInfo
    {
        get { return AndroidPluginInfo.VungleInfo; }
    }
    public AdjustInfo AdjustInfo
    {
        get { return AndroidPluginInfo.AdjustInfo; }
    }
    public OneSignalInfo OneSignalInfo
    {
        get { return AndroidPluginInfo.OneSignalInfo; }
    }
    public IronSourceInfo IronSourceInfo
    {
        get { return AndroidPluginInfo.IronSourceInfo; }
    }

    public string DefaultAdZoneKey
    {
        get
        {
            // Returns the ZoneID of the first zone only: with zones A and B it gives A's ZoneID,
            // and with an empty array it gives string.Empty. A null IronSourceInfo or ZoneInfo
            // throws instead.
            if (IronSourceInfo.ZoneInfo.Length > 0)
            {
                return IronSourceInfo.ZoneInfo[0].ZoneID;
            }

            return string.Empty;
        }
    }
}
