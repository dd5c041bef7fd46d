/*
 * Base component for items placed on a map segment. init fills in type, number, base score and
 * mirrored position from layout data, then calls the onInit hook for subclasses, which report
 * their own removal through removeFromTheMap.
 */
using System;
using UnityEngine;

public class OS_MapObj : ObjectManageItem
{

    [HideInInspector]
    public MapObjType objType;
    [HideInInspector]
    public int itemNumber;

    private int _score;
    public int score
    {
        get
        {
            return _score;
        }
        protected set
        {
            _score = value;
        }
    }

    [HideInInspector]
    public virtual int hp
    {
        get
        {
            return 0;
        }
        protected set { }
    }

    /// <summary>
    /// Base score by type, each ten times the next: Food 100000 down to Spikeweed 10; unlisted
    /// types give 0.
    /// </summary>
    protected int initialScore
    {
        get
        {
            int tempScore = 0;
            switch (objType)
            {
                case MapObjType.Food:
                    tempScore = 100000;
                    break;
                case MapObjType.Hinder:
                    tempScore = 10000;
                    break;
                case MapObjType.Block:
                    tempScore = 1000;
                    break;
                case MapObjType.Rockfall:
                    tempScore = 100;
                    break;
                case MapObjType.Spikeweed:
                    tempScore = 10;
                    break;
            }
            return tempScore;
        }
    }

    public void init(OS_MapItemData parameter, int mirror, Action<OS_MapObj> removeCallBack)
    {
        itemNumber = parameter.itemNumber;
        objType = parameter.itemType;
        score = initialScore;
        Vector3 pos = parameter.itemPos;
        // mirror multiplies x, so -1 turns an item at x = 2 into x = -2.
        pos.x = pos.x * mirror;
        transform.localPosition = pos;
        this.removeCallBack = removeCallBack;
        onInit(parameter);
    }

    protected virtual void onInit(OS_MapItemData parameter)
    {
    }

    protected void removeFromTheMap()
    {
        if (removeCallBack != null)
        {
            removeCallBack(this);
        }
    }

    private Action<OS_MapObj> removeCallBack;
}
