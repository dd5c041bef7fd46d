/*
 * A skin preview panel. Two background strips scroll left in a loop, while four node images bob on
 * a sine wave and slide horizontally. show sets the skin and slides the nodes in. A skin change
 * slides them out to the right. Each Node reports its arrival to onArriveDestination, which
 * advances moveState once every node is in. When a slide-out completes, the state returns to
 * Start, which loads the new skin's sprites and slides the nodes in again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OS_SkinExhibition : MonoBehaviour
{
    Node[] nodeAry;
    RectTransform[] loopbgAry;
    float threshold;
    float sinX;

    enum MoveState
    {
        Normal=0,
        Start=1,
        End=2,
    }
    MoveState _moveState;
    MoveState moveState
    {
        get
        {
            return _moveState;
        }
        set
        {
            // Setting the state has side effects. Start reloads sprites, puts nodes at their start
            // x and sends them to the middle. End sends them to their end x. Normal does nothing.
            _moveState = value;
            switch (_moveState)
            {
                case MoveState.Start:
                    setNodeSprite();
                    for (int i = 0; i < nodeAry.Length; i++)
                    {
                        nodeAry[i].onStart();
                    }
                    break;
                case MoveState.End:
                    for (int i = 0; i < nodeAry.Length; i++)
                    {
                        nodeAry[i].onEnd();
                    }
                    break;
            }
        }
    }

    Dictionary<int, Sprite[]> spriteDic;

    int skinId;
    int arrive;

    public void init()
    {
        spriteDic = new Dictionary<int, Sprite[]>();
        loopbgAry = new RectTransform[2];
        Transform loopbgTm = transform.Find("LoopBg");
        loopbgAry[0] = loopbgTm.GetChild(0) as RectTransform;
        loopbgAry[1] = loopbgTm.GetChild(1) as RectTransform;
        // threshold is the width of one strip, used in Update to wrap a strip that has left the
        // view.
        threshold = loopbgAry[0].sizeDelta.x;

        nodeAry = createNode(4);
    }

    Node[] createNode(int length)
    {
        Transform contentTm = transform.Find("Content");
        GameObject firstObj = contentTm.GetChild(0).gameObject;
        Node[] ary = new Node[length];
        for (int i = 0; i < ary.Length; i++)
        {
            GameObject nodeGo;
            if (i.Equals(0))
            {
                nodeGo = firstObj;
            }
            else
            {
                nodeGo = Instantiate(firstObj);
                nodeGo.transform.SetParent(contentTm, false);
            }

            // Nodes are spaced 70 apart with node 0 in front. For example, node 2 starts at -440,
            // stops at 160 and leaves to 660.
            float x1 = -300-i*space;
            float x2 = 300-i*space;
            float x3 = 800-i*space;
            ary[i] = new Node(nodeGo.transform as RectTransform, x1,x2,x3, onArriveDestination);
        }
        return ary;
    }

    public void show(int skinTempId)
    {
        skinId = skinTempId;
        moveState = MoveState.Start;
    }

    public void onChangeSkin(int tempId)
    {
        skinId = tempId;
        // A change during a running slide-out only updates skinId, and the newest id is loaded
        // when the state returns to Start.
        if (moveState.Equals(MoveState.End)==false)
        {
            moveState = MoveState.End;
        }
    }

    void setNodeSprite()
    {
        if (spriteDic.ContainsKey(skinId)==false)
        {
            SkinData data = DataManage.Manage.getTable<SkinData>().getData(skinId);
            Sprite[] spAry = new Sprite[3];
            spAry[0] = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("Skin",data.head.ToString());
            spAry[1] = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("Skin", data.body.ToString());
            spAry[2] = SingleClass<ResourcesManage>.Manage.loadAsset<Sprite>("Skin", data.tail.ToString());
            spriteDic.Add(skinId, spAry);
        }
        int spIndex = 0;
        for (int i = 0; i < nodeAry.Length; i++)
        {
            nodeAry[i].setNodeSprite(spriteDic[skinId][spIndex]);
            spIndex++;
            // The index runs 0, 1, 2 and then wraps to 1, so the four nodes get the head, body,
            // tail and body sprites.
            spIndex = spIndex > 2 ? 1 : spIndex;
        }
    }

    void onArriveDestination()
    {
        arrive++;
        // When all nodes have arrived, the counter resets and the state moves on: Start becomes
        // Normal, and End becomes Start.
        if (arrive>=nodeAry.Length)
        {
            arrive = 0;
            if (moveState.Equals(MoveState.Start))
            {
                moveState = MoveState.Normal;
            }
            else if (moveState.Equals(MoveState.End))
            {
                moveState = MoveState.Start;
            }
        }
    }

    float extent = 50f;
    float space = 70f;
    void Update()
    {
        for (int i = 0; i < loopbgAry.Length; i++)
        {
            float x = loopbgAry[i].anchoredPosition.x;
            x -= 10f;
            // Each strip moves 10 per frame. Once x is at or below -threshold + 10 it jumps to
            // +threshold. With a width of 1000, a strip at -990 jumps to 1000.
            if (x <= -threshold + 10)
            {
                x = threshold;
            }
            loopbgAry[i].anchoredPosition = new Vector2(x, 0);
        }
        for (int i = 0; i < nodeAry.Length; i++)
        {
            // sinX grows once per node per frame, so it advances by four times deltaTime each
            // frame. Each node lags the one before by 0.5 rad, making the row wave with an
            // amplitude of 50.
            sinX += Time.deltaTime;
            float y = Mathf.Sin(sinX - i * 0.5f) * extent;
            nodeAry[i].setNodePos(y);
        }
    }

    /// <summary>
    /// Drives one node image. A slide moves x by deltaTime times the distance times 1.5, so any
    /// slide takes about 0.67 s regardless of its length.
    /// </summary>
    class Node
    {
        public Vector2 anchoredPos
        {
            get
            {
                return nodeTm.anchoredPosition;
            }
            set
            {
                nodeTm.anchoredPosition = value;
            }
        }

        RectTransform nodeTm;
        Image nodeImage;

        float startPosX;
        float middlePosX;
        float endPosX;
        float targetX;
        bool horizontalMove;
        float distance;
        float xRate = 1.5f;
        Action horizontalCallBack;

        public Node(RectTransform tm, float x1,float x2,float x3,Action horizontalCallBack)
        {
            nodeTm = tm;
            nodeImage = nodeTm.GetComponent<Image>();
            this.horizontalCallBack = horizontalCallBack;
            startPosX = x1;
            middlePosX = x2;
            endPosX = x3;
        }

        public void onStart()
        {
            anchoredPos = new Vector2(startPosX, 0);
            setHorizontal(middlePosX);
        }

        public void onEnd()
        {
            setHorizontal(endPosX);
        }

        private void setHorizontal(float tempPosx)
        {
            targetX = tempPosx;
            // distance is measured from the current x, so a slide-out started in the middle of a
            // slide-in still takes the same time.
            distance = tempPosx - anchoredPos.x;
            horizontalMove = true;
        }

        public void setNodeSprite(Sprite sp)
        {
            nodeImage.sprite = sp;
            nodeImage.SetNativeSize();
        }

        public void setNodePos(float y)
        {
            float x = anchoredPos.x;
            if (horizontalMove)
            {
                x += Time.deltaTime * distance * xRate;
            }
            setNodePos(new Vector2(x, y));
        }

        public void setNodePos(Vector2 nodePos)
        {
            anchoredPos = nodePos;
            //检测水平移动
            if (horizontalMove && nodePos.x >= targetX)
            {
                // Arrival is detected only as x reaches or passes the target moving right.
                // Snapping to targetX removes the last frame's overshoot before the callback
                // fires.
                nodePos.x = targetX;
                anchoredPos = nodePos;
                horizontalMove = false;
                if (horizontalCallBack != null)
                {
                    horizontalCallBack();
                }
            }
        }
    }
}
