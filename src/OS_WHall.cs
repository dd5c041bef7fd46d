/*
 * Home-screen window. init wires every button, adds a FlutterBall drift to each child of Logo, and
 * shows the task signal when more tasks are fulfilled than rewarded; UpdateTaskSignal events then
 * drive that signal. Play dispatches EnterRoom with 0 and hides the hall. SuperPlay and Video act
 * only inside the rewarded-video callback, and only when it reports "True". Other buttons log
 * analytics and open windows through OS_WindowManager, calling showView on the created window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OS_WHall : GameWindow {

    private Text maxScore;
    private GameObject signal;

    public override void init()
    {
        Button btn_play = transform.Find("PlayBtn").GetComponent<Button>();
        btn_play.onClick.AddListener(btnCallBack_Play);
        Button btn_SuperPlay = transform.Find("SuperPlayBtn").GetComponent<Button>();
        btn_SuperPlay.onClick.AddListener(btnCallBack_SuperPlay);
        Button btn_setting = transform.Find("SettingBtn").GetComponent<Button>();
        btn_setting.onClick.AddListener(btnCallBack_Setting);
        Button btn_shop= transform.Find("Bottom/ShopBtn").GetComponent<Button>();
        btn_shop.onClick.AddListener(btnCallBack_Shop);
        Button btn_award = transform.Find("Bottom/AwardBtn").GetComponent<Button>();
        btn_award.onClick.AddListener(btnCallBack_Challenge);
        Button btn_ad = transform.Find("Bottom/ADBtn").GetComponent<Button>();
        btn_ad.onClick.AddListener(btnCallBack_AD);
        Button btn_share = transform.Find("Bottom/ShareBtn").GetComponent<Button>();
        btn_share.onClick.AddListener(btnCallBack_Share);
        Button btn_video = transform.Find("VideoBtn").GetComponent<Button>();
        btn_video.onClick.AddListener(btnCallBack_Video);

        maxScore = transform.Find("Score/num").GetComponent<Text>();
        signal = transform.Find("Bottom/AwardBtn/Signal").gameObject;
        // With 3 tasks fulfilled and 2 rewarded, the count comparison shows the signal, since one
        // reward is still unclaimed.
        signal.SetActive(SingleClass<OS_User>.Manage.fulfilTaskList.Count > SingleClass<OS_User>.Manage.taskAwardList.Count);

        Transform logoTm = transform.Find("Logo");
        for (int i = 0; i < logoTm.childCount; i++)
        {
            GameObject childGo = logoTm.GetChild(i).gameObject;
            FlutterBall b = childGo.AddComponent<FlutterBall>();
            // initBall runs right after AddComponent, so the starting point is cached before the
            // component's first Update.
            b.initBall();
        }

        SingleClass<EventDispatcher>.Manage.AddListener<bool>(EventKey.UpdateTaskSignal, updateSignalActive);
    }

    public void showView()
    {
        this.gameObject.SetActive(true);
        // The top score is read again on every show, so a new best from the last game appears when
        // the hall comes back.
        maxScore.text = SingleClass<OS_User>.Manage.topScore.ToString();
    }


    private void btnCallBack_Play() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        GA_Ctrl.click_Start();
        SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.EnterRoom, 0);
        this.gameObject.SetActive(false);
    }

    private void btnCallBack_SuperPlay()
    {
        GA_Ctrl.Click_Video();
        // A video is requested only once one reports as loaded; otherwise the player sees a
        // tooltip and nothing else happens.
        if (AdMgr.Instance.IsRewardVideoAdLoaded)
        {
            AdMgr.Instance.ShowRewardVideoAd(superPlayCallBack);

        }
        else
        {
            BaseManage<OS_TooltipManager>.Manage.showTooltip("Video is loading");
        }
    }

    private void superPlayCallBack(string result) {

        // Any result other than "True" leaves the hall open and starts nothing.
        if (result.Equals("True"))
        {
            GA_Ctrl.Click_VideoSucceed();
            SoundManager.Manage.playEffectById((int)SoundClip.Button);
            GA_Ctrl.click_Start();
            // EnterRoom gets 1 here and 0 from the plain Play button, so a start earned by video
            // can be told apart.
            SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.EnterRoom, 1);
            this.gameObject.SetActive(false);
        }
       
    }


    private void btnCallBack_Setting()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        GA_Ctrl.click_Set();
        SingleClass<OS_WindowManager>.Manage.createWindow<OS_WSetting>(WindowID.Setting, (obj) => {
            obj.showView();
        });
    }

    private void btnCallBack_Shop()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        GA_Ctrl.Click_Shop();
        SingleClass<OS_WindowManager>.Manage.createWindow<OS_WShop>(WindowID.Shop, (obj) => {
            obj.showView();
        });
    }

    private void btnCallBack_Challenge()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        GA_Ctrl.Click_Achievement();
        SingleClass<OS_WindowManager>.Manage.createWindow<OS_WChallenge>(WindowID.Challenge, (obj) => {
            obj.showView();
        });
    }

    private void btnCallBack_AD()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        GA_Ctrl.Click_NoADS();
        // A tooltip appears only when ads are already turned off; otherwise the press just plays a
        // sound and logs the event.
        if (AdMgr.Instance.isNoADS)
        {
            BaseManage<OS_TooltipManager>.Manage.showTooltip("Already have");
        }
    }

    private void btnCallBack_Share()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);

    }
    /// <summary>
    /// 看视频
    /// </summary>
    private void btnCallBack_Video()
    {
        GA_Ctrl.Click_Video();
        if (AdMgr.Instance.IsRewardVideoAdLoaded)
        {
            AdMgr.Instance.ShowRewardVideoAd(watchVideoCallBack);

        }
        else
        {
            BaseManage<OS_TooltipManager>.Manage.showTooltip("Video is loading");
        }
    }

    private void watchVideoCallBack(string result) {
        if (result.Equals("True"))
        {
            GA_Ctrl.Click_VideoSucceed();
            // A watched video always pays a fixed 50 gold.
            BaseManage<OS_GoldManager>.Manage.onGoldChange(50, Vector2.zero);
        }
    }

    /// <summary>
    /// 更新任务信号量
    /// </summary>
    /// <param name="isTrue"></param>
    private void updateSignalActive(bool isTrue) {
        signal.SetActive(isTrue);
    }

}
