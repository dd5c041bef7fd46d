/*
 * Shows a randomly chosen background scenery whenever a SwitchScenery event arrives; init must run
 * first to create the list and subscribe. doSwitchScenery closes every scenery built so far, picks
 * an enum value at random, and reuses the matching Scenery or instantiates its prefab and attaches
 * a new one, then shows it. For non-night types the nested Scenery runs an endless coroutine that
 * spawns a pooled sprite item every half second. It moves each live item from top to bottom over
 * ten seconds and returns finished items to a queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OS_BgManager : MonoBehaviour {

    public enum SceneryType {
        Night,  //   夜晚
        Snowy,  //   雪天
        Sunny   //   晴天
    }

    /// <summary>
    /// Each instance owns one scenery object. Night only toggles visibility, so for Night the list,
    /// queue and sprite cache stay null and the coroutine is never started.
    /// </summary>
    private class Scenery : MonoBehaviour {

        private float spaceTime = 0.5f;

        private float totalTime = 10.0f;

        private Transform effectTm;

        [HideInInspector]
        public SceneryType currentType;

        private List<SceneryItem> itemList;

        private Queue<SceneryItem> itemQueue;

        private Dictionary<int, Sprite> spriteDic;

        /// <summary>
        /// This is a real-time moment after which the next item may be created. It starts at zero,
        /// so the first frame of the coroutine spawns an item at once.
        /// </summary>
        private float nextCreateTime;


        public void init(SceneryType type) {
            currentType = type;
            if (!currentType.Equals(SceneryType.Night)) {
                effectTm = transform.Find("Effect");
                itemList = new List<SceneryItem>();
                itemQueue = new Queue<SceneryItem>();
                spriteDic = new Dictionary<int, Sprite>();
            }
        }

        private IEnumerator doShowScenery() {

            // Deactivating the object in closeScenery stops this coroutine, and showScenery starts
            // it again on the next activation.
            while (true) {
                if (Time.realtimeSinceStartup > nextCreateTime) {
                    nextCreateTime = Time.realtimeSinceStartup + spaceTime;
                    createItem();
                }
                // doMove advances each live item. An item that has finished takes itself out of
                // itemList through the removeItem callback.
                for (int i = 0; i < itemList.Count; i++) {
                    itemList[i].doMove();
                }
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Reuses a queued item when one is free. Otherwise it builds a new GameObject under the
        /// Effect child with its own SpriteRenderer. Either way the item gets a fresh sprite and
        /// path and joins the list of moving items.
        /// </summary>
        private void createItem() {
            SceneryItem si;
            if (itemQueue.Count > 0) {
                si = itemQueue.Dequeue();
            }
            else {
                GameObject item = new GameObject();
                item.name = "SceneryItem";
                item.transform.SetParent(effectTm, false);
                si = new SceneryItem(item.transform, totalTime, removeItem);
            }
            Vector3 pos = randomStartPos();
            si.resetItem(randomSprite(), pos, randomTargetPos(pos.x));
            itemList.Add(si);

        }

        /// <summary>
        /// The Contains check makes a repeated call for the same item do nothing, so the queue
        /// never holds an item twice.
        /// </summary>
        private void removeItem(SceneryItem si) {
            if (itemList.Contains(si)) {
                itemList.Remove(si);
                itemQueue.Enqueue(si);
            }
        }

        /// <summary>
        /// Snowy picks indexes 0 to 3 and the other types pick 0 to 1. The sprite name is the enum
        /// name plus the index, for example "Sunny_1"; it is loaded from "Bg" once and then cached
        /// by index.
        /// </summary>
        private Sprite randomSprite() {
            int index = UnityEngine.Random.Range(0, currentType.Equals(SceneryType.Snowy) ? 4 : 2);
            if (!spriteDic.ContainsKey(index)) {
                string spriteName = string.Format("{0:s}_{1:D}", currentType.ToString(), index);
                Sprite sp = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("Bg", spriteName);
                spriteDic.Add(index, sp);
            }
            return spriteDic[index];
        }

        private Vector3 randomStartPos() {
            //  x:-10~10   y:20    z:0
            return new Vector3(UnityEngine.Random.Range(-10.0f,10.0f),20.0f,0);
        }

        /// <summary>
        /// Pushes x one unit further from the centre. For example, a start x of 4.2 gives a target
        /// of 5.2 and -3 gives -4, so items drift outward as they fall from y 20 to y -15.
        /// </summary>
        private Vector3 randomTargetPos(float startX) {
            //   x:startX + (startX/abs(startX))    y:-15   z:0
            startX += startX / Mathf.Abs(startX);
            return new Vector3(startX, -15, 0);
        }

        /// <summary>
        /// The object is activated first because a coroutine cannot be started on an inactive
        /// GameObject.
        /// </summary>
        public void showScenery() {
            gameObject.SetActive(true);
            if (!currentType.Equals(SceneryType.Night)) {
                StartCoroutine("doShowScenery");
            }
        }

        public void closeScenery() {
            gameObject.SetActive(false);
        }

        public class SceneryItem {

            private Transform itemTm;

            private SpriteRenderer sr;

            private Vector3 startPos;
            private Vector3 targetPos;

            private float dur;
            private float totalTime;

            private Action<SceneryItem> finishAction;

            public SceneryItem(Transform itemTm, float totalTime, Action<SceneryItem> finishAction) {
                this.itemTm = itemTm;
                this.totalTime = totalTime;
                this.finishAction = finishAction;

                sr = itemTm.gameObject.AddComponent<SpriteRenderer>();
                sr.sortingOrder = 2;
            }

            public void resetItem(Sprite sp, Vector3 startPos, Vector3 targetPos) {
                sr.sprite = sp;
                this.startPos = startPos;
                this.targetPos = targetPos;
                this.dur = 0.0f;
            }

            /// <summary>
            /// Time advances only while this is called. Once dur reaches totalTime, every further
            /// call reports the finish instead of moving the item.
            /// </summary>
            public void doMove() {
                if (dur < totalTime) {
                    dur += Time.deltaTime;
                    itemTm.localPosition = Vector3.Lerp(startPos, targetPos, dur / totalTime);
                }
                else {
                    if (finishAction != null) {
                        finishAction(this);
                    }
                }
            }

        }   //  end class

    }

    private List<Scenery> sceneryList;

    public void init() {
        sceneryList = new List<Scenery>();
        SingleClass<EventDispatcher>.Manage.AddListener(EventKey.SwitchScenery, doSwitchScenery);
    }

    /// <summary>
    /// Each of the three enum values is equally likely. The pick can be the scenery that was just
    /// closed, which is then simply shown again.
    /// </summary>
    private void doSwitchScenery() {
        for (int i = 0; i < sceneryList.Count; i++) {
            sceneryList[i].closeScenery();
        }
        SceneryType[] typeAry = Enum.GetValues(typeof(SceneryType)) as SceneryType[];
        System.Random rdm = new System.Random();
        SceneryType syType = typeAry[rdm.Next(0, typeAry.Length)];

        Scenery curSc = sceneryList.Find((Scenery a) => {
            return a.currentType.Equals(syType);
        });

        // Scenery prefabs are named after the enum value and built at most once per type. Later
        // switches reuse the cached instance.
        if (curSc == null) {
            GameObject scenery = Instantiate(SingleClass<ResourcesManage>.Manage.loadAsset<GameObject>("Bg", syType.ToString()));
            scenery.transform.SetParent(transform,false);
            curSc = scenery.AddComponent<Scenery>();
            curSc.init(syType);
            sceneryList.Add(curSc);
        }
        curSc.showScenery();
    }

}
