/*
 * Settings window for sound and agility. init wires the buttons and shows the sound toggle and
 * agility number from saved state; later clicks update the sound state directly but send the new
 * agility out only as an event.
 */
using UnityEngine;
using UnityEngine.UI;

public class OS_WSetting : GameWindow {

	private GameObject offGo;
	private GameObject onGo;
	private Text agilityText;

	public override void init()
	{

		offGo = transform.Find("Bg/Center/Sound/Off").gameObject;
		offGo.GetComponent<Button>().onClick.AddListener(() => { btnCallBack_Sound(false); });
		onGo = transform.Find("Bg/Center/Sound/On").gameObject;
		onGo.GetComponent<Button>().onClick.AddListener(() => { btnCallBack_Sound(true); });
		// A saved play state of 1 shows the On button; any other value shows Off.
		onGo.SetActive(SoundManager.Manage.SavePlayState == 1);
		offGo.SetActive(!(SoundManager.Manage.SavePlayState == 1));
		transform.Find("Bg/CloseBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_Close);

		transform.Find("Bg/Center/Agility/Add").GetComponent<Button>().onClick.AddListener(()=> { btnCallBack_Agility(1); });
		transform.Find("Bg/Center/Agility/Subtract").GetComponent<Button>().onClick.AddListener(() => { btnCallBack_Agility(-1); });
		agilityText = transform.Find("Bg/Center/Agility/Value").GetComponent<Text>();
		agilityText.text = "" + SingleClass<OS_User>.Manage.agility;
	}

	public void showView()
	{
		gameObject.SetActive(true);
	}

	private void btnCallBack_Sound(bool soundState)
	{
		offGo.SetActive(soundState);
		onGo.SetActive(!soundState);
		SoundManager.Manage.SavePlayState = soundState?0:1;
		SoundManager.Manage.playEffectById((int)SoundClip.Button);
		GA_Ctrl.click_Sound();
	}

	private void btnCallBack_Close()
	{
		SoundManager.Manage.playEffectById((int)SoundClip.Button);
		gameObject.SetActive(false);
	}

	private void btnCallBack_Agility(int value)
	{
		SoundManager.Manage.playEffectById((int)SoundClip.Button);
		// Starts from the value in OS_User each time, steps by one and clamps to 1..10, so Add at
		// 10 still dispatches 10.
		int agility = SingleClass<OS_User>.Manage.agility;
		agility += value;
		agility = Mathf.Clamp(agility, 1, 10);
		agilityText.text = agility.ToString();
		// Listeners of ChangeAgility receive the clamped value; this window keeps no copy of its
		// own.
		SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.ChangeAgility, agility);
		GA_Ctrl.click_Agility(agility.ToString());
	}
}
