/*
 * Plays a slot-machine reveal over columns under Center/Content, each showing random skins of the
 * quality equal to its index. doLottery stores the won skin and starts the spin. Each frame,
 * Update lifts every column by turnSpeed and moves one column that reached maxThreshold back below
 * the others, counting wraps; three wraps make one turn. After maxTurnNum turns the spin slows,
 * and the selected column gets the won skin when it wraps. Once the turns exceed maxTurnNum and
 * the wrap order reaches the selected column, the columns snap to rest and skinObtain is shown.
 * Both buttons are ignored while spinning.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class OS_SkinLottery : MonoBehaviour {
	private Text lotteryText;
	private GameObject marquee;
	private GameObject getSkinObj;

    private int maxTurnNum = 3;
    /// <summary>
    /// Anchored y values: a column at or above maxThreshold is moved down by the span between the
    /// two thresholds.
    /// </summary>
    private float minThreshold = -1430;
    private float maxThreshold = 715;
    private bool isTurn;
    private int turnNum;
    private float turnSpeed;
    /// <summary>
    /// Cycles 0, 1, 2 and advances on each wrap; it marks which column leads.
    /// </summary>
    private int headIndex;
    private int selectedIndex;
    /// <summary>
    /// Wraps counted toward the next turn.
    /// </summary>
    private int passNum;
    private int skinId;
    private LotteryItem[] itemAry;
    private System.Action lotteryCallBack;
    private OS_SkinObtain _skinObtain = null;
    private OS_SkinObtain skinObtain
    {
        get {
            if (_skinObtain == null)
            {
                GameObject go = SingleClass<ResourcesManage>.Manage.loadAsset<GameObject>("Other", "SkinObtain");
                go = Object.Instantiate(go);
                go.transform.SetParent(transform.parent, false);
                _skinObtain = go.AddComponent<OS_SkinObtain>();
                _skinObtain.init();
            }
            return _skinObtain;
        }
    }

    public void init(System.Action lotteryCallBack) {
        this.lotteryCallBack = lotteryCallBack;
        Transform centerTm = transform.Find("Center/Content");
        itemAry = new LotteryItem[centerTm.childCount];
        var skinList = DataManage.Manage.getTable<SkinData>().table.Values.ToList();
        for (int i = 0; i < centerTm.childCount; i++) {
            RectTransform columnTm = centerTm.GetChild(i).GetComponent<RectTransform>();
            List<SkinData> slist = skinList.FindAll(a => a.quality.Equals(i));
            itemAry[i] = new LotteryItem();
            itemAry[i].init(columnTm, slist);
        }
        lotteryText = transform.Find("Center/Bg/LotteryBtn/gold").GetComponent<Text>();
        marquee = transform.Find("Center/Bg/Marquee").gameObject;
        getSkinObj = transform.Find("Center/Bg/GetSkin").gameObject;
        transform.Find("Center/Bg/LotteryBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_Lottery);
        transform.Find("Center/Bg/CloseBtn").GetComponent<Button>().onClick.AddListener(btnCallBack_Close);
    }

    public void doLottery(int skinId, int quality, int templottery) {
        this.skinId = skinId;
        // The quality doubles as the index of the column that stops in the center.
        this.selectedIndex = quality;
        //起始转速为0
        turnSpeed = 0;
        turnNum = 0;
        passNum = 0;
        isTurn = true;
        lotteryText.text = templottery.ToString();
        marquee.SetActive(true);
        getSkinObj.SetActive(false);
        gameObject.SetActive(true);
    }

    private void onAnimationEnd() {
        marquee.SetActive(false);
        getSkinObj.SetActive(true);
        skinObtain.show(skinId);
    }

    private void btnCallBack_Lottery() {
        if (!isTurn && lotteryCallBack != null) {
            lotteryCallBack();
        }
    }

    private void btnCallBack_Close() {
        if (!isTurn) {
            gameObject.SetActive(false);
        }
    }

    void Update() {
        if (isTurn) {
            for (int i = 0; i < itemAry.Length; i++) {
                if (itemAry[i].isBeyondMaxThreshold(maxThreshold)) {
                    // The overshoot is kept: y 730 becomes -1430 + 730 - 715 = -1415.
                    Vector2 startPos = new Vector2(0, minThreshold + itemAry[i].anchorPos.y - maxThreshold);
                    itemAry[i].setAnchorPos(startPos);
                    headIndex++;
                    headIndex = headIndex > 2 ? 0 : headIndex;
                    passNum++;
                    if (passNum >= 3) {
                        passNum = 0;
                        turnNum++;
                    }
                    // In the final turns, the selected column gets the won skin on its wrap; other
                    // columns keep drawing random skins.
                    if (turnNum >= maxTurnNum) {
                        if (i.Equals(selectedIndex)) {
                            itemAry[i].setSkin(skinId);
                            break;                            
                        }
                    }
                    itemAry[i].setSkin();
                    // Only one column wraps per frame.
                    break;
                }
            }
            if (turnNum >= maxTurnNum) {
                // Before the final turns the speed is a fixed 50 per frame; after them it drops by
                // 30 per second, down to 10.
                turnSpeed -= 30 * Time.deltaTime;
                turnSpeed = Mathf.Max(turnSpeed, 10);
            }
            else {
                turnSpeed = 50;
            }
            for (int i = 0; i < itemAry.Length; i++) {
                itemAry[i].setAnchorPos(new Vector2(0, itemAry[i].anchorPos.y + turnSpeed));
            }

            // Resting positions: the selected column at 0, the next one at -715 and the last at
            // -1430.
            if (turnNum > maxTurnNum) {
                if (selectedIndex.Equals(headIndex)) {
                    int tempIndex = headIndex + 1;
                    tempIndex = tempIndex > 2 ? 0 : tempIndex;
                    int tempIndex2 = tempIndex + 1;
                    tempIndex2 = tempIndex2 > 2 ? 0 : tempIndex2;
                    itemAry[selectedIndex].setAnchorPos(Vector2.zero);
                    itemAry[tempIndex].setAnchorPos(new Vector2(0, -maxThreshold));
                    itemAry[tempIndex2].setAnchorPos(new Vector2(0, minThreshold));
                    isTurn = false;
                    onAnimationEnd();
                }
            }
        }
    }

    /// <summary>
    /// Wraps one column's RectTransform and the Image on its first child.
    /// </summary>
    public class LotteryItem {
        private RectTransform rTm;
        private Image icon;
        private List<SkinData> skinList;

        public Vector2 anchorPos {
            get {
                return rTm.anchoredPosition;
            }
            private set {
                rTm.anchoredPosition = value;
            }
        }

        public void init(RectTransform _rTm, List<SkinData> skinList) {
            rTm = _rTm;
            this.skinList = skinList;
            icon = rTm.GetChild(0).GetComponent<Image>();
            setSkin();
        }

        public bool isBeyondMaxThreshold(float maxThreshold) {
            return anchorPos.y >= maxThreshold;
        }

        public void setAnchorPos(Vector2 pos) {
            anchorPos = pos;
        }

        /// <summary>
        /// An id of 0 picks a random skin from the column's list, which must then be non-empty. The
        /// sprite is loaded from "ItemRes" by the id.
        /// </summary>
        public void setSkin(int tempId = 0) {
            if (tempId.Equals(0)) {              
                int index = Random.Range(0, skinList.Count);
                tempId = skinList[index].id;
            }
            icon.sprite = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("ItemRes", tempId.ToString());
            icon.SetNativeSize();
        }
    }
}
