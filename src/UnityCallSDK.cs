/*
 * Lazily created singleton that offers analytics, banner, interstitial and rewarded-video calls.
 * In this code every method body is empty, so each call does nothing. GetVideoState always returns
 * false, so anything that checks it treats a rewarded video as never loaded.
 */
using UnityEngine;

public class UnityCallSDK{

    static UnityCallSDK _Manager;
    public static UnityCallSDK Manager
    {
        get {
            // The instance is created on first access and reused after that.
            if (_Manager == null) {
                _Manager = new UnityCallSDK();
            }
            return _Manager;
        }
    }

    public void Init()
    {
    }

    /// <summary>
    /// 记录事件
    /// </summary>
    /// <param name="category">Category.</param>
    /// <param name="action">Action.</param>
    /// <param name="label">Label.</param>
    public void PostEvent(string category, string action, string label)
    {
    }

    /// <summary>
    /// Banner广告
    /// </summary>
    public void RequestBanner()
    {
    }

    public void ShowBanner()
    {
    }

    public void HideBanner()
    {
    }

    /// <summary>
    /// 插屏广告
    /// </summary>
    public void RequestInterstitial()
    {
    }

    public bool GetVideoState() 
    {
        // The fixed false means no rewarded video is ever reported as ready.
        return false;
    }

    public void ShowInterstitial()
    {
    }

    /// <summary>
    /// 视频播放
    /// </summary>
    public void RequestRewardBasedVideo()
    {
    }

    public void ShowVideo()
    {
    }

    public void onApplicationPause(bool pauseStatus)
    {
    }
}
