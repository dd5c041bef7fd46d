/*
 * Lazily created singleton that decides whether ads may play and passes ad requests to Connect
 * from NativeConnect. Interstitials and banners are shown only while the "ADS" PlayerPrefs value
 * is zero. Rewarded-video checks and playback skip that flag and always go to Connect. A separate
 * "HaoPing" key records that the rating button was pressed.
 */
using System;
using UnityEngine;
using static NativeConnect;

public class AdMgr
{
    static AdMgr _instance;

    public static AdMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdMgr();
            }
            return _instance;
        }
    }

    public bool isNoADS
    {
        get
        {
            // A missing key reads as 0, so on a fresh install this returns false and ads are
            // shown.
            return PlayerPrefs.GetInt("ADS", 0) != 0;
        }
        set
        {
            PlayerPrefs.SetInt("ADS",1);
        }
    }

    /// <summary>
    /// 插屏广告
    /// </summary>
    /// <param name="adPlayClosedCallBack"></param>
    public void ShowInterAd(Action<string> adPlayClosedCallBack = null)
    {
        if (!isNoADS)
        {
            Connect.showBlock(adPlayClosedCallBack);
        }
        else if (adPlayClosedCallBack != null)
        {
            // With ads turned off, the callback still runs at once with an empty string, so code
            // waiting for an ad to close carries on.
            adPlayClosedCallBack("");
        }
    }

    public void ShowBannerAd() 
    {
        if(!isNoADS)
        {
            Connect.showBanner();
        }
    }

    public void HideBannerAd() 
    {
        // Hiding skips the no-ads check, so it can always clear a banner that is already on
        // screen.
        Connect.hideBanner();
    }

    /// <summary>
    ///激励视频广告 
    /// </summary>
    public bool IsRewardVideoAdLoaded
    {
        get
        {
            return Connect.VideoState;
        }
    }

    public void ShowRewardVideoAd(Action<string> playResult)
    {
        Connect.showVideo(playResult);
    }

    public bool isYes
    {
        get 
        {
            // Only the key's presence is checked; btnYes stores "0", and that value is never read.
            if (PlayerPrefs.HasKey("HaoPing"))
            {
                return true;
            }
            return false;
        }
    }

    public void btnYes() 
    {
        PlayerPrefs.SetString("HaoPing", "0");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.helixrush");
    }

}
