/*
 * Seven-day login reward window. init walks Bg/Content two levels deep, rows then cells, and
 * builds one item per cell, indexed from 0 in hierarchy order. Each item shows LoginPackData entry
 * index+1. showView sets every item from OS_User.loginAwardId: lower indices are AlreadyGet with
 * their mask shown, the equal index is AbleToGet, and higher indices are NotGet. Signing pays out
 * entry loginAwardId+1, which is the claimable item's own data, then dispatches UpdateLoginGiftId,
 * sets an alarm through OS_GameManager and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class OS_WLoginAward : GameWindow {

    private class LoginAwardItem {

        private enum ItemState {
            AlreadyGet,
            AbleToGet,
            NotGet
        }

        private GameObject mask;
        private Image bgImage;
        private Image titleImage;
        private int itemIndex;

        private ItemState _itemState;
        private ItemState itemState {
            get {
                return _itemState;
            }
            set {
                switch (value) {
                    case ItemState.AbleToGet:
                        bgImage.sprite = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("Windows/LoginAward", "Bg_1");
                        titleImage.sprite = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("Windows/LoginAward", "Title_1");
                        break;
                    case ItemState.AlreadyGet:
                        bgImage.sprite = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("Windows/LoginAward", "Bg_1");
                        titleImage.sprite = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("Windows/LoginAward", "Title_1");
                        // The mask is only ever switched on here; the other states leave it as it
                        // was.
                        mask.SetActive(true);
                        break;
                    default:
                        bgImage.sprite = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("Windows/LoginAward", "Bg_2");
                        titleImage.sprite = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("Windows/LoginAward", "Title_2");
                        break;
                }
                _itemState = value;
                // The images are resized to match the sprites just assigned.
                bgImage.SetNativeSize();
                titleImage.SetNativeSize();
            }
        }

        public LoginAwardItem(Transform itemTm, int index)
        {
            itemIndex = index;
            mask = itemTm.Find("Mask").gameObject;
            bgImage = itemTm.Find("Bg").GetComponent<Image>();
            titleImage = itemTm.Find("Day").GetComponent<Image>();
            // Table ids start at 1 while item indices start at 0, so item 0 shows the day-1 entry.
            LoginPackData packData = DataManage.Manage.getTable<LoginPackData>().getData(index+1);
            Text numText = itemTm.Find("Num/Text").GetComponent<Text>();
            numText.text = "+"+packData.awardNum;
            Text timeText = itemTm.Find("Day/Text").GetComponent<Text>();
            timeText.text = packData.name;
        }

        public void upDateState(int index, bool isCanGet) {
            if (itemIndex.Equals(index))
            {
                // Equals on ints compares the values, so this branch covers the item for the
                // current id.
                itemState = isCanGet ? ItemState.AbleToGet : ItemState.NotGet;
            }
            else if (itemIndex < index)
            {
                itemState = ItemState.AlreadyGet;
            }
            else {
                itemState = ItemState.NotGet;
            }
        }
    }

    private LoginAwardItem[] itemAry;

    public override void init() {
        Button confirmBtn = transform.Find("Bg/SignBtn").GetComponent<Button>();
        confirmBtn.onClick.AddListener(btnCallBack_Sign);

        Transform contentTm = transform.Find("Bg/Content");
        // The array holds exactly seven items; an eighth cell in the hierarchy would throw
        // IndexOutOfRangeException on assignment.
        itemAry = new LoginAwardItem[7];
        int index = 0;
        for (int i = 0; i < contentTm.childCount; i++) {
            Transform t = contentTm.GetChild(i);
            for (int j = 0; j < t.childCount; j++) {
                LoginAwardItem item = new LoginAwardItem(t.GetChild(j), index);
                itemAry[index] = item;
                index++;
            }
        }
    }

    public void showView() {

        for (int i = 0; i < itemAry.Length; i++) {
            // true is always passed, so the current day's item is claimable whenever the window
            // opens; with loginAwardId 2, items 0 and 1 are masked and item 2 is claimable.
            itemAry[i].upDateState(SingleClass<OS_User>.Manage.loginAwardId, true);
        }
        
        this.gameObject.SetActive(true);
    }

    private void btnCallBack_Sign() {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        // The next id matches the claimable item's data; a loginAwardId of 2 pays getData(3), the
        // same entry item 2 shows.
        int nextId = SingleClass<OS_User>.Manage.loginAwardId + 1;
        LoginPackData packData = DataManage.Manage.getTable<LoginPackData>().getData(nextId);
        BaseManage<OS_GoldManager>.Manage.onGoldChange(packData.awardNum, Vector2.zero);
        SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.UpdateLoginGiftId, nextId);
        SingletonManage<OS_GameManager>.Interface.addLoginAlarmClock();
        this.gameObject.SetActive(false);
    }

}
