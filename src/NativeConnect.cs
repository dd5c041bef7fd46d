/*
 * Keeps one persistent scene object that maps event names to a single callback each and fires them
 * from pipe-separated messages. The flow methods register the caller's callbacks and then call
 * InvokeEvent at once. A callback therefore runs synchronously, with a fixed payload, before the
 * method returns.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class NativeConnect : MonoBehaviour
{

    private static NativeConnect _connect;
    public static NativeConnect Connect
    {
        get
        {
            // Created on first access and kept across scene loads; a component placed in a scene
            // by hand does not set _connect.
            if (_connect == null)
            {
                GameObject g = new GameObject();
                g.name = "NativeConnect";
                _connect = g.AddComponent<NativeConnect>();
                DontDestroyOnLoad(g);
            }
            return _connect;
        }
    }
    private const string AndroidConnectClassName = "com.AlsaVex.SDK.UnityConnect";
    private const string AndroidAdsClassName = "com.AlsaVex.SDK.AdsManager";
    private const string AndroidConfigClassName = "com.AlsaVex.Snake.BuildConfig";
    /// <summary>
    /// One callback per event name; a later addListener for the same name replaces the earlier one.
    /// </summary>
    private Dictionary<string, Action<string>> eventCallBackDic = new Dictionary<string, Action<string>>();
    private NativeConnect()
    { }

    public void addListener(string key, System.Action<string> callBack)
    {
        if (eventCallBackDic.ContainsKey(key))
        {
            eventCallBackDic[key] = callBack;
        }
        else
        {
            eventCallBackDic.Add(key, callBack);
        }
    }

    public void InvokeEvent(string info)
    {
        // Text before the first '|' is the event name and the second part is the payload, so
        // "Video|False" gives "Video" and "False". A message without '|' passes "", parts after a
        // second '|' are dropped, and unknown names are ignored.
        string[] infos = info.Split('|');
        if (eventCallBackDic.ContainsKey(infos[0]))
        {
            eventCallBackDic[infos[0]].Invoke((infos.Length >= 2 ? infos[1] : ""));
        }
    }

    public bool UserAdjust
    {
        get
        {

            return false;
        }
    }
    public bool SDKChangeAccount
    {
        get
        {

            return false;
        }
    }




    public void showToast(String str)
    {

    }
    public void vibrate(string str)
    {

    }
    public void closeVibrate()
    {

    }
    #region     flow

    public void callLogin(string info, Action<string> callbackLogin, Action<string> callbackChangeAccount)
    {
        // A null callback leaves any callback registered earlier under that name in place.
        if (callbackLogin != null)
        {
            addListener("Login", callbackLogin);
        }
        if (callbackChangeAccount != null)
        {
            addListener("ChangeAccount", callbackChangeAccount);
        }

        // Fires the Login callback right away with an empty payload; the ChangeAccount callback
        // runs only through callChangeAccount.
        InvokeEvent("Login");
    }


    public void callExit(string info, Action<string> callBackExit)
    {
        if (callBackExit != null)
        {
            addListener("Exit", callBackExit);

        }
        InvokeEvent("Exit");
    }


    public void callChangeAccount(string info)
    {
        InvokeEvent("ChangeAccount");
    }

    public void callReportRoleInfo(string info)
    {
       
    }

    public void callPay(string payinfo)
    {
        
    }

    #endregion

    public void postEvent(string category, string action, string label)
    {

        // All three values must be non-empty, or the event is rejected with an error log. The
        // label is not part of the logged line.
        if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(action) || string.IsNullOrEmpty(label))
        {
            Debug.LogError("PostEvent parameter have null");
            return;
        }
        {

            Debug.Log("New GA Event:" + category + "-" + action);


        }
    }
    public void showBanner()
    {
    }

    public void hideBanner()
    {
    }
    public void showBlock(Action<string> callBackBlock)
    {
        if (callBackBlock != null)
        {
            addListener("Block", callBackBlock);

        }
        InvokeEvent("Block");

    }
    public bool VideoState
    {
        get
        {

            return false;
        }
    }

    public void showVideo(Action<string> callBackVideo)
    {
        if (callBackVideo != null)
        {
            addListener("Video", callBackVideo);

        }
        // The Video callback receives "False" as its payload.
        InvokeEvent("Video|False");

    }

}
