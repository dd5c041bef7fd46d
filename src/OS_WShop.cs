/*
 * Skin shop window: it builds one grid cell per SkinData row, moves a highlight marker between
 * cells, and lets the player equip owned skins, unlock video skins by watching enough rewarded
 * videos, or spend gold on a lottery. Skin changes go out as events while the window tracks the
 * equipped id; the main snake only switches skin when the window closes. Each ShopItem binds a
 * cell to its row and reports clicks back through onPitchOn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OS_WShop : GameWindow {
	private Transform pitchTm;
	private GameObject mask;
	private Text goldText;
	private List<ShopItem> itemList;
	private OS_SkinObtain _skinObtain;
	/// <summary>
	/// Created on first use from the SkinObtain asset, parented under this window without keeping
	/// world position, then initialised once.
	/// </summary>
	private OS_SkinObtain skinObtain {
		get {
			if (_skinObtain == null)
            {
				var skinObtainGo = SingleClass<ResourcesManage>.Manage.loadAsset<GameObject>("Other", "SkinObtain");
				skinObtainGo = Instantiate(skinObtainGo);
				skinObtainGo.transform.SetParent(transform, false);
				_skinObtain = skinObtainGo.AddComponent<OS_SkinObtain>();
				_skinObtain.init();
			}
			return _skinObtain;
		}
	}
	private int lastEquipId;

	public override void init()
	{
		mask = transform.Find("Mask").gameObject;
		pitchTm = transform.Find("Scroll View/Viewport/PitchOn");
		goldText = transform.Find("Bottom/LotteryBtn/Gold").GetComponent<Text>();
		goldText.text = "" + SingleClass<OS_User>.Manage.lottery;
		transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_Close);
		transform.Find("Bottom/LotteryBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_Lottery);
		createGrid();
	}


	private void createGrid()
	{
		itemList = new List<ShopItem>();
		Transform contentTm = transform.Find("Scroll View/Viewport/Content");
		GameObject itemGo = contentTm.GetChild(0).gameObject;
		Transform pitchItemTm = null;
		// Rows are fetched by ids 1 to Count, so the table is expected to use consecutive ids from
		// 1. The existing first child is the template and becomes cell 1; the rest are clones of
		// it.
		for (int i = 1; i <= DataManage.Manage.getTable<SkinData>().table.Count; i++)
		{
			Transform tr;
			if (i == 1)
			{
				tr = itemGo.transform;
			}
			else
			{
				tr = UnityEngine.Object.Instantiate(itemGo).transform;
				tr.SetParent(contentTm, false);
			}
			SkinData skinData = DataManage.Manage.getTable<SkinData>().getData(i);
			ShopItem item = new ShopItem(skinData, onPitchOn);
			item.init(tr);
			itemList.Add(item);
			// The equipped skin's cell gets the highlight; if no row matches, setPitchParent
			// receives null.
			if (skinData.id.Equals(SingleClass<OS_User>.Manage.equipSkin))
			{
				pitchItemTm = item.itemTm;
			}
		}
		lastEquipId = SingleClass<OS_User>.Manage.equipSkin;
		setPitchParent(pitchItemTm);
	}

	public void showView()
	{
		gameObject.SetActive(true);
		AdMgr.Instance.HideBannerAd();
	}

	private void btnCallBack_Close()
	{
		if (lastEquipId != SingleClass<OS_User>.Manage.equipSkin)
		{
			lastEquipId = SingleClass<OS_User>.Manage.equipSkin;
			BaseManage<OS_MainSnake>.Manage.switchTheSkin(lastEquipId);
		}
		SoundManager.Manage.playEffectById((int)SoundClip.Button);
		gameObject.SetActive(false);
	}
	
	private void btnCallBack_Lottery()
	{
		SoundManager.Manage.playEffectById((int)SoundClip.Button);
		// The price is OS_User.lottery; each draw raises the next price by 100 through
		// UpDateLottery, for example 300 becomes 400.
		if (BaseManage<OS_GoldManager>.Manage.goldNum >= SingleClass<OS_User>.Manage.lottery)
		{
			// When every skin is already owned there is nothing to draw, so no gold is taken.
			if (SingleClass<OS_User>.Manage.skins.Count >= itemList.Count)
            {
				BaseManage<OS_TooltipManager>.Manage.showTooltip("All skin has been unlocked");
                return;
            }
			BaseManage<OS_GoldManager>.Manage.onGoldChange(-SingleClass<OS_User>.Manage.lottery);
			int lottery = SingleClass<OS_User>.Manage.lottery + 100;
			SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.UpDateLottery, lottery);
			goldText.text = "" + lottery;
			ShopItem rewardItem = getRewardTheSkin();
			// The unlock is sent at once; the animation below only reveals it.
			SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.UnlockTheSkin, rewardItem.skinData.id);
			GA_Ctrl.Click_Lottery();
			StartCoroutine(doLottery(rewardItem));
		}
		else
		{
			BaseManage<OS_TooltipManager>.Manage.showTooltip("Lack of gold COINS");
		}
	}

	private ShopItem getRewardTheSkin()
	{
		// The reward is not random: it is the locked skin with the highest weight, and the sort
		// negates the comparison to put that one first.
		List<ShopItem> skinSortList = itemList.FindAll((item)=> {
			return !SingleClass<OS_User>.Manage.skins.Contains(item.skinData.id);
		});
		skinSortList.Sort((a,b)=> {
			return -a.skinData.weights.CompareTo(b.skinData.weights);
		});
		return skinSortList[0];
	}

	/// <summary>
	/// Owned skins are equipped, video skins start a video, and any other locked skin only shows a
	/// tooltip.
	/// </summary>
	private void onPitchOn(ShopItem item)
	{
		if (SingleClass<OS_User>.Manage.skins.Contains(item.skinData.id))
		{
			doSwitchTheSkin(item);
		}
		else
		{
			if (item.skinData.video > 0)
            {
				doWatchVideo(item);
			}
			else
            {
				BaseManage<OS_TooltipManager>.Manage.showTooltip("not unlock");
			}
		}
	}

	private void doWatchVideo(ShopItem item)
	{
		if (AdMgr.Instance.IsRewardVideoAdLoaded)
		{
			AdMgr.Instance.ShowRewardVideoAd((result)=> {
				if (result.Equals("True"))
				{
					// Each successful view counts once; the skin unlocks when the remaining count
					// reaches zero or below.
					if (item.updateVideoCount() <= 0)
					{
						SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.UnlockTheSkin, item.skinData.id);
						getNewSkin(item);
					}
				}
				else
				{
					BaseManage<OS_TooltipManager>.Manage.showTooltip("Failed to watch video");
				}
			});
		}
		else
		{
			BaseManage<OS_TooltipManager>.Manage.showTooltip("Video is loading");
		}
	}

	private void doSwitchTheSkin(ShopItem item)
	{
		// Clicking the already equipped skin does nothing.
		if (!SingleClass<OS_User>.Manage.equipSkin.Equals(item.skinData.id))
		{
			SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.SwitchTheSkin, item.skinData.id);
			GA_Ctrl.Click_SkinUse("" + item.skinData.id);
			item.unlock();
			setPitchParent(item.itemTm);
		}
	}

	/// <summary>
	/// The mask blocks input while the highlight jumps to 20 random cells, 16 at 0.1 s and the last
	/// four at 0.3, 0.5, 0.7 and 0.9 s, about 4 s in total, before landing on the reward.
	/// </summary>
	private IEnumerator doLottery(ShopItem rewardItem)
	{
		mask.SetActive(true);
		int count = 20;
		float second = 0.1f;
		for (int i = 0; i < count; i++)
		{
			int random = UnityEngine.Random.Range(0, itemList.Count);
			setPitchParent(itemList[random].itemTm);
			if (i >= count - 4)
			{
				second += 0.2f;
			}
			yield return new WaitForSeconds(second);
		}
		getNewSkin(rewardItem);
		mask.SetActive(false);
	}

	private void getNewSkin(ShopItem rewardItem)
    {
		doSwitchTheSkin(rewardItem);
		skinObtain.show(rewardItem.skinData.id);
	}

	private void setPitchParent(Transform parent)
	{
		// Parent must not be null. After reparenting, the marker is itself a child, so childCount
		// minus 2 puts it second to last, ahead of the cell's last original child; with five
		// original children it goes to index 4.
		pitchTm.SetParent(parent, false);
		pitchTm.SetSiblingIndex(parent.childCount - 2);
	}

	public class ShopItem {
		public Transform itemTm;
		private GameObject notUnlock;
		private Text videoCount;
		private GameObject newObj;
		public SkinData skinData;

		Action<ShopItem> pitchOnAction;
		public ShopItem(SkinData skinData, Action<ShopItem> pitchOn)
        {
			this.skinData = skinData;
			pitchOnAction = pitchOn;
		}

		public void init(Transform itemTm)
        {
			this.itemTm = itemTm;
			notUnlock = itemTm.Find("Lock").gameObject;
			// The lock overlay shows for unowned skins; inside it the padlock appears for video 0
			// and the video counter for positive counts.
			notUnlock.SetActive(!SingleClass<OS_User>.Manage.skins.Contains(skinData.id));
			var lockGo = notUnlock.transform.Find("lock").gameObject;
			var videoGo = notUnlock.transform.Find("video").gameObject;
			videoCount = notUnlock.transform.Find("video/Num").GetComponent<Text>();
			lockGo.SetActive(skinData.video == 0);
			videoGo.SetActive(skinData.video > 0);
			if (skinData.video > 0)
            {
				videoCount.text = "" + SingleClass<OS_User>.Manage.getSkinVideoCount(skinData.id, skinData.video);
			}

			newObj = itemTm.Find("New").gameObject;

			Image icon = itemTm.Find("Icon/Image").GetComponent<Image>();
			icon.sprite = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("ItemRes", skinData.id.ToString());
			icon.SetNativeSize();

			Image quality = itemTm.Find("Quality").GetComponent<Image>();
			if (skinData.quality > 0)
            {
				quality.sprite = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("Windows/Shop", "Quality_" + skinData.quality);
				quality.SetNativeSize();
				quality.gameObject.SetActive(true);
			}
			else
            {
				quality.gameObject.SetActive(false);
			}

			Image skill = itemTm.Find("Skill").GetComponent<Image>();
			if (skinData.skill > 0)
			{
				skill.sprite = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("Windows/Shop", "Skill_" + skinData.skill);
				skill.SetNativeSize();
				skill.gameObject.SetActive(true);
			}
			else
			{
				skill.gameObject.SetActive(false);
			}

			itemTm.GetComponent<Button>().onClick.AddListener(btnCallBack_Pitch);
		}

		private void btnCallBack_Pitch()
		{
			pitchOnAction?.Invoke(this);
		}

		public void unlock()
        {
			// Only a cell that was still locked gets its New badge, so equipping an owned skin
			// adds none.
			if (notUnlock != null && notUnlock.activeSelf)
            {
				newObj.SetActive(true);
				notUnlock.SetActive(false);
			}
		}

		/// <summary>
		/// Records one more view in OS_User, then shows and returns the count it reports for this
		/// skin.
		/// </summary>
		public int updateVideoCount()
        {
			SingleClass<OS_User>.Manage.updateSkinVideo(skinData.id);
			int videoCountNum = SingleClass<OS_User>.Manage.getSkinVideoCount(skinData.id, skinData.video);
			videoCount.text = "" + videoCountNum;
			return videoCountNum;
		}
	}
}
