/*
 * Settlement window shown after a run: showView fills the score, gold and top score, and its
 * buttons either open the setting or shop window through the window manager or dispatch an event
 * to start another room or return to the hall.
 */
using UnityEngine.UI;

public class OS_WSettle : GameWindow {
	private Text scoreText;
	private Text goldText;
	private Text maxScoreText;

	public override void init()
	{
		transform.Find("SettingBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_Setting);
		transform.Find("Center/OneMoreBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_OneMore);
		transform.Find("Bottom/ShareBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_Share);
		transform.Find("Bottom/HomeBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_Home);
		transform.Find("Bottom/ShopBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_Shop);
		scoreText = transform.Find("Center/Score/Text").GetComponent<Text>();
		goldText = transform.Find("Center/Gold/Text").GetComponent<Text>();
		maxScoreText = transform.Find("Center/TopScore/Text").GetComponent<Text>();
	}

	/// <summary>
	/// Values are read by position, score then gold then top score, so callers must pass at least
	/// three.
	/// </summary>
	public void showView(params int[] valueAry)
	{
		scoreText.text = "" + valueAry[0];
		goldText.text = "" + valueAry[1];
		maxScoreText.text = "" + valueAry[2];
		gameObject.SetActive(true);
	}

	private void btnCallBack_Setting()
	{
		SoundManager.Manage.playEffectById((int)SoundClip.Button);
		// The lambda calls showView on the window the manager hands back.
		SingleClass<OS_WindowManager>.Manage.createWindow<OS_WSetting>(WindowID.Setting, (obj) => { obj.showView(); });
	}

	private void btnCallBack_OneMore()
	{
		SoundManager.Manage.playEffectById((int)SoundClip.Button);
		SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.EnterRoom,1);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Only plays the click sound; no sharing happens in this window.
	/// </summary>
	private void btnCallBack_Share()
	{
		SoundManager.Manage.playEffectById((int)SoundClip.Button);
	}

	private void btnCallBack_Home()
	{
		SoundManager.Manage.playEffectById((int)SoundClip.Button);
		GA_Ctrl.JieSuan_GoHomeClick();
		SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.EnterHall);
		gameObject.SetActive(false);
	}

	private void btnCallBack_Shop()
	{
		SoundManager.Manage.playEffectById((int)SoundClip.Button);
		SingleClass<OS_WindowManager>.Manage.createWindow<OS_WShop>(WindowID.Shop, (obj) => { obj.showView(); });
	}
}
