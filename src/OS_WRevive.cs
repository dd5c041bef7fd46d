/*
 * One window serves two end-of-run views: a revive offer with a countdown and a clearing view with
 * a gold reward. Both share onShow for the scores, and the isCountDown flag links the countdown
 * coroutine to the buttons, which clear it so the timer stops without settling twice. A revive ad
 * leads to PlayerRevive or ArenaSettle depending on its result string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OS_WRevive : GameWindow {
	private Text score;
	private Text maxScore;
	private Transform reviveTm;
	private Image timeBar;
	private Transform clearingTm;
	private Text goldText;
	private int gold;
	private bool isCountDown = false;

	public override void init()
	{
		score = transform.Find("Center/Score/Text").GetComponent<Text>();
		maxScore = transform.Find("Center/MaxScore/Text").GetComponent<Text>();
		reviveTm = transform.Find("Center/Revive");

		timeBar = reviveTm.Find("CountDown/Bar").GetComponent<Image>();
		// The countdown bar itself is a button that starts the revive ad just like ReviveBtn.
		reviveTm.Find("CountDown").GetComponent<Button>().onClick.AddListener(btnCallBack_revive);
		reviveTm.Find("ReviveBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_revive);
		reviveTm.Find("ContinueBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_continue);

		clearingTm = transform.Find("Center/Clearing");
		goldText = clearingTm.Find("Gold/Text").GetComponent<Text>();
		clearingTm.Find("RetrunBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_ReturnHome);
		clearingTm.Find("VideoBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_Video);
	}

	public void showView_Revive()
	{
		onShow(true);
		StartCoroutine(doCountDown());
	}
	public void showView_Clearing(int gold)
	{
		onShow(false);
		// Kept for watchVideoCallBack, which credits this amount after a successful video.
		this.gold = gold;
		goldText.text = "+"+ gold;
	}

	private void onShow(bool isRevive)
	{
		score.text = BaseManage<OS_MainSnake>.Manage.playerScore.ToString();
		maxScore.text = SingleClass<OS_User>.Manage.topScore.ToString();
		reviveTm.gameObject.SetActive(isRevive);
		clearingTm.gameObject.SetActive(!isRevive);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// t gains 0.1 per second, so the bar drains from full to empty over about ten seconds before
	/// the run settles automatically.
	/// </summary>
	private IEnumerator doCountDown()
	{
		isCountDown = true;
		float t = 0;
		while (t < 1 && isCountDown)
		{
			t += Time.deltaTime * 0.1f;
			timeBar.fillAmount = Mathf.Lerp(1, 0, t);
			yield return new WaitForEndOfFrame();
		}
		// False here means a button already ended the countdown and handled settling itself.
		if (isCountDown)
		{
			btnCallBack_continue();
		}
	}

	private void btnCallBack_revive()
	{
		SoundManager.Manage.playEffectById((int)SoundClip.Button);
		GA_Ctrl.Fuhuo_VideoWatchClick();
		isCountDown = false;
		AdMgr.Instance.ShowRewardVideoAd(onResult_Again);
	}
	private void onResult_Again(string result)
	{
		gameObject.SetActive(false);
		// Only the exact string True counts as a successful view; anything else settles the run.
		if (result.Equals("True"))
		{
			SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.PlayerRevive);
		}
		else
		{
			SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.ArenaSettle);
		}
	}
	private void btnCallBack_continue()
	{
		SoundManager.Manage.playEffectById((int)SoundClip.Button);
		GA_Ctrl.Fuhuo_ContinueClick();
		// Cleared before dispatch so the countdown loop ends without calling this again.
		isCountDown = false;
		gameObject.SetActive(false);
		SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.ArenaSettle);
		AdMgr.Instance.ShowInterAd();
	}
	private void btnCallBack_ReturnHome()
	{
		SoundManager.Manage.playEffectById((int)SoundClip.Button);
		gameObject.SetActive(false);
		SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.EnterHall);
	}
	private void btnCallBack_Video()
	{
		SoundManager.Manage.playEffectById((int)SoundClip.Button);
		if (AdMgr.Instance.IsRewardVideoAdLoaded)
		{
			AdMgr.Instance.ShowRewardVideoAd(watchVideoCallBack);
		}
		else
		{
			BaseManage<OS_TooltipManager>.Manage.showTooltip("Video is loading");
		}
	}
	private void watchVideoCallBack(string result)
	{
		// On any other result nothing happens and the clearing view stays open.
		if (result.Equals("True"))
		{
			GA_Ctrl.Click_VideoSucceed();
			BaseManage<OS_GoldManager>.Manage.onGoldChange(gold, Vector2.zero);
			btnCallBack_ReturnHome();
		}
	}
}
