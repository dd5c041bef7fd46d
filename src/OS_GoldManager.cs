/*
 * Shows the player's gold count on the game canvas and can animate a change by flying six coin
 * sprites from a screen point to the gold icon before counting the label up. The single-argument
 * onGoldChange updates the stored gold and the label at once. The overload stores the new total at
 * once, plays the coins, and leaves the label alone until the first coin lands; after that, Update
 * lerps the label toward the stored total. init must run before either overload, because it builds
 * the label and the coin effect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OS_GoldManager : BaseManage<OS_GoldManager>
{
    private Text goldText;
    private GoldEffect goldEffect;

    private bool isShowEffect;
    private bool isGoldNumChange;
    /// <summary>
    /// Value currently shown during the count-up; it is both the lerp start and the lerp output, so
    /// it moves toward goldNum a bit each frame.
    /// </summary>
    private float goldStartNum;
    /// <summary>
    /// Lerp parameter that grows by twice the frame time and is reset to 0 once it passes 1.
    /// </summary>
    private float t;

    /// <summary>
    /// Reads the stored total from OS_User, so it already includes a change whose animation is
    /// still playing.
    /// </summary>
    public int goldNum
    {
        get
        {
            return OS_User.Manage.gold;
        }
    }

    public void init()
    {
        GameObject goldManagerGo = ResourcesManage.Manage.loadAsset<GameObject>("Other", "GoldManager");
        goldManagerGo = GameObject.Instantiate<GameObject>(goldManagerGo);
        goldManagerGo.transform.SetParent(OS_SceneObject.Manage.GameCanvas, false);

        goldText = goldManagerGo.transform.Find("GoldNum/Num").GetComponent<Text>();
        goldText.text = goldNum + "";

        Transform goldEffectTm = goldManagerGo.transform.Find("Effect");
        Vector2 targetPos = (goldManagerGo.transform.Find("GoldNum/Gold") as RectTransform).anchoredPosition;
        // The coin destination is the gold icon's local position plus its parent's, which is the
        // icon's offset from the instantiated root; it is used as the coins' anchoredPosition
        // target.
        targetPos = goldManagerGo.transform.Find("GoldNum").localPosition + goldManagerGo.transform.Find("GoldNum/Gold").localPosition;
        goldEffect = new GoldEffect(goldEffectTm, targetPos, onEffectEnd);
    }

    /// <summary>
    /// 数字直接变化
    /// </summary>
    /// <param name="difference"></param>
    public void onGoldChange(int difference)
    {
        OS_User.Manage.onGoldChange(difference);
        goldText.text = goldNum + "";
    }

    /// <summary>
    /// 数字散射
    /// </summary>
    /// <param name="difference"></param>
    /// <param name="startPos"></param>
    public void onGoldChange(int difference, Vector2 startPos)
    {
        // Captures the shown value before the stored total changes, so the count-up starts from
        // the old amount.
        goldStartNum = goldNum;
        OS_User.Manage.onGoldChange(difference);
        goldEffect.showEffect(startPos);
        isShowEffect = true;
    }

    /// <summary>
    /// GoldEffect calls this when the first coin arrives, not the last; the other coins keep moving
    /// because Update still calls updateMove while counting.
    /// </summary>
    private void onEffectEnd()
    {
        isShowEffect = false;
        isGoldNumChange = true;
    }

    private void Update()
    {
        if (isShowEffect||isGoldNumChange)
        {
            goldEffect.updateMove();
            if (isGoldNumChange)
            {
                // Example: at 60 frames per second t grows by about 0.033 per frame, so after
                // about 30 frames it passes 1. Mathf.Lerp clamps t to 1, so that frame yields
                // goldNum exactly and the label ends on the true total.
                t += Time.deltaTime * 2;
                goldStartNum = Mathf.Lerp(goldStartNum, goldNum, t);
                goldText.text = (int)goldStartNum + "";

                if (t>1)
                {
                    t = 0;
                    isGoldNumChange = false;
                }
            }
        }
    }

    private class GoldEffect
    {
        public GoldEffect(Transform tm, Vector2 targetPos, Action endMoveCallBack)
        {
            goldEffectTm = tm;
            // The first child of the effect container is the template and also coin 0; the other
            // five are clones parented under the same container.
            GameObject coinTemplateGo = goldEffectTm.GetChild(0).gameObject;
            goldAry = new GoldEffectItem[6];
            for (int i = 0; i < goldAry.Length; i++)
            {
                GameObject coinGo = null;
                if (i==0)
                {
                    coinGo = coinTemplateGo;
                }
                else
                {
                    coinGo = GameObject.Instantiate<GameObject>(coinTemplateGo);
                    coinGo.transform.SetParent(goldEffectTm, false);
                }
                goldAry[i] = new GoldEffectItem(coinGo.transform as RectTransform, i, targetPos, onGoldEndMove);
            }
            this.endMoveCallBack = endMoveCallBack;
        }

        private GoldEffectItem[] goldAry;
        private Action endMoveCallBack;
        private int goldEndMoveCount;
        private bool isCanCallBack;

        private Transform goldEffectTm;

        public void showEffect(Vector2 startPos)
        {
            // Counts the coins still moving; each arrival lowers it, and the container is hidden
            // when it reaches zero.
            goldEndMoveCount = goldAry.Length;
            for (int i = 0; i < goldAry.Length; i++)
            {
                goldAry[i].doMove(startPos);
            }
            // Set after the coins start, so only the first arrival of this run fires
            // endMoveCallBack.
            isCanCallBack = true;
            goldEffectTm.gameObject.SetActive(true);
        }

        public void updateMove()
        {
            for (int i = 0; i < goldAry.Length; i++)
            {
                goldAry[i].updateMove();
            }
        }

        /// <summary>
        /// Each coin calls this when it enters EndMove, whether it arrived or hit its deadline.
        /// </summary>
        private void onGoldEndMove()
        {
            goldEndMoveCount--;
            if (endMoveCallBack != null && isCanCallBack)
            {
                isCanCallBack = false;
                endMoveCallBack();
            }

            if (goldEndMoveCount <= 0)
            {
                goldEffectTm.gameObject.SetActive(false);
            }
        }

        public enum GoldState
        {
            FirstMove = 1,
            SecondMove = 2,
            EndMove = 3
        }

        private class GoldEffectItem
        {
            public GoldEffectItem(RectTransform rTm, int index, Vector2 endPos, Action onMoveEndCallBack)
            {
                goldRTm = rTm;
                // Places the six coins 60 degrees apart, starting at -30: index 0 at -30, index 1
                // at 30, and so on up to index 5 at 270 degrees, each r = 100 units out from the
                // start point.
                int angle = index * 60 - 30;
                inCirclePos.x = r * Mathf.Cos(angle * Mathf.PI / 180);
                inCirclePos.y = r * Mathf.Sin(angle * Mathf.PI / 180);

                // Gives 2, 2.5, 3 and so on up to 4.5; setMoveData uses this as a rate, so higher
                // indices fly their second leg faster.
                secondMoveTime = index * 0.5f + 2;

                secondEndPoint = endPos;

                this.onMoveEndCallBack = onMoveEndCallBack;
            }

            private RectTransform goldRTm;
            private Vector2 inCirclePos;
            private Vector2 targetPos;
            private float distance;
            private Vector2 firstEndPos;
            private Vector2 secondEndPoint;
            private float secondMoveTime;
            private float moveSpeed;

            private Action onMoveEndCallBack;

            private float r = 100;
            private float firstMoveTime = 2;
            /// <summary>
            /// Realtime deadline after which the coin is forced into EndMove even if it has not
            /// reached its target.
            /// </summary>
            private float endTime;

            private GoldState _goldState;
            /// <summary>
            /// Setting the state runs that phase's entry work before storing it. FirstMove aims the
            /// coin outward on its circle, SecondMove jitters it and aims it at the icon, and
            /// EndMove reports back through the callback.
            /// </summary>
            private GoldState goldState
            {
                get
                {
                    return _goldState;
                }
                set
                {
                    switch (value)
                    {
                        case GoldState.EndMove:
                            if (onMoveEndCallBack != null)
                            {
                                onMoveEndCallBack();
                            }
                            break;
                        case GoldState.FirstMove:
                            goldRTm.localScale = Vector3.one;
                            firstEndPos = goldRTm.anchoredPosition + inCirclePos;

                            setMoveData(goldRTm.anchoredPosition, firstEndPos, firstMoveTime);
                            break;
                        case GoldState.SecondMove:
                            // The second leg starts from the first-leg end point shifted by -40 to
                            // 39 on each axis, since integer Range excludes its max, so the coins
                            // do not leave in lockstep.
                            Vector3 p = firstEndPos + new Vector2(UnityEngine.Random.Range(-40,40), UnityEngine.Random.Range(-40,40));
                            setMoveData(p, secondEndPoint, secondMoveTime);
                            break;
                    }
                    _goldState = value;
                }
            }

            public void doMove(Vector2 startPos)
            {
                // Example: index 0 gets a deadline of now plus 2 + 2 = 4 seconds, and index 5 gets
                // 2 + 4.5 = 6.5 seconds.
                endTime = Time.realtimeSinceStartup + firstMoveTime + secondMoveTime;
                goldRTm.anchoredPosition = startPos;
                goldState = GoldState.FirstMove;
            }

            public void updateMove()
            {
                if (!goldState.Equals(GoldState.EndMove))
                {
                    // Arrival means within 0.1 units; MoveTowards never overshoots, so the coin
                    // ends on targetPos.
                    if (Vector2.Distance(goldRTm.anchoredPosition, targetPos) <= 0.1f)
                    {
                        if (goldState.Equals(GoldState.FirstMove))
                        {
                            goldState = GoldState.SecondMove;
                        }
                        else
                        {
                            goldState = GoldState.EndMove;
                        }
                    }
                    else
                    {
                        goldRTm.anchoredPosition = Vector2.MoveTowards(goldRTm.anchoredPosition, targetPos, moveSpeed * Time.deltaTime);
                    }

                    if (endTime < Time.realtimeSinceStartup)
                    {
                        goldState = GoldState.EndMove;
                    }
                }
            }

            /// <summary>
            /// Speed is distance times playSpeed, so each leg takes about 1/playSpeed seconds
            /// whatever its length. A 100-unit first leg with playSpeed 2 moves at 200 units per
            /// second and takes half a second; index 5's second leg at 4.5 takes about 0.22
            /// seconds.
            /// </summary>
            private void setMoveData(Vector2 startPos, Vector2 endPos, float playSpeed)
            {
                goldRTm.anchoredPosition = startPos;
                targetPos = endPos;
                distance = Vector2.Distance(startPos, endPos);
                moveSpeed = distance * playSpeed;
            }

        }
    }
}
