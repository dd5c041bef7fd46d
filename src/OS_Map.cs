/*
 * A map section holds the pieces spawned from a list of item data. initMap picks one random mirror
 * sign for the whole section. It then creates each piece from the pool matching its type, parents
 * the piece to the section and initializes it with a removal callback. Pieces leave the list
 * either through that callback or through recycleAll, and both paths go through recycleMapObj,
 * which recycles a piece only while it is still listed. OS_MapItemData parses one comma-separated
 * item description into type, number, hp range, timings, area and position.
 */
using System.Collections.Generic;
using UnityEngine;

public class OS_Map : ObjectManageItem
{
    [HideInInspector]
    public List<OS_MapObj> mapObjList;

    [HideInInspector]
    public int mapId;

    [HideInInspector]
    public int order;

    public void initMap(OS_MapItemData[] dataAry,int order)
    {
        this.order = order;
        mapObjList = new List<OS_MapObj>();
        // Random.Range with ints excludes 100, giving 0 to 99. Values 51 to 99 give 1 and 0 to 50
        // give -1, so -1 comes up 51 times in 100.
        int mirror = Random.Range(0, 100)>50 ? 1 : -1;
        // A null array leaves an empty list, so recycleAll still has a list to walk.
        if (dataAry != null)
        {
            for (int i = 0; i < dataAry.Length; i++)
            {
                createMapItem(dataAry[i],mirror);
            }
        }
    }

    void createMapItem(OS_MapItemData parameter, int mirror)
    {
        switch (parameter.itemType)
        {
            case MapObjType.Block:
                mapObjList.Add(OS_BlockPool.Manager.createObject(parameter.itemNumber));
                break;
            case MapObjType.Hinder:
                mapObjList.Add(OS_HinderPool.Manager.createObject(parameter.itemNumber));
                break;
            case MapObjType.Food:
                mapObjList.Add(OS_FoodPool.Manager.createObject(parameter.itemNumber));
                break;
            case MapObjType.Spikeweed:
                mapObjList.Add(OS_SpikeWeedPool.Manager.createObject(parameter.itemNumber));
                break;
            case MapObjType.Rockfall:
                mapObjList.Add(OS_RockfallPool.Manager.createObject(parameter.itemNumber));
                break;
            case MapObjType.Hole:
                mapObjList.Add(OS_HolePool.Manager.createObject(parameter.itemNumber));
                break;
            case MapObjType.Portal:
                mapObjList.Add(OS_PortalPool.Manager.createObject(parameter.itemNumber));
                break;
        }
        // The piece just created is the last entry of the list.
        OS_MapObj mapObj = mapObjList[mapObjList.Count-1];
        mapObj.transform.SetParent(transform);
        // onRemoveMapObj is passed as the callback a piece uses to remove itself from this map.
        mapObj.init(parameter,mirror, onRemoveMapObj);
    }

    public void recycleAll()
    {
        // Walks backward because recycleMapObj removes entries from the list being indexed.
        for (int i = mapObjList.Count-1; i >= 0; i--)
        {
            recycleMapObj(mapObjList[i]);
        }
        // The section returns to its own pool only after all its pieces have gone back to theirs.
        recycle();
    }

    void onRemoveMapObj(OS_MapObj mapObj)
    {
        if (mapObjList.Contains(mapObj))
        {
            recycleMapObj(mapObj);
        }
    }

    void recycleMapObj(OS_MapObj mapObj)
    {
        // A repeated call for the same piece does nothing, so it is not handed back to its pool
        // twice.
        if (mapObjList.Contains(mapObj))
        {
            mapObjList.Remove(mapObj);
            mapObj.recycle();
        }
    }

    public override void recycle()
    {
        OS_MapPool.Manager.doObjectDie(this);
    }
}

public class OS_MapItemData
{
    MapObjType _itemType;
    public MapObjType itemType
    {
        get
        {
            return _itemType;
        }
        private set
        {
            _itemType = value;
        }
    }

    int _itemNumber;
    public int itemNumber
    {
        get
        {
            return _itemNumber;
        }
        private set
        {
            _itemNumber = value;
        }
    }

    int[] hpRange;
    public int itemHp
    {
        get
        {
            // Random.Range with ints excludes the upper bound, so a range of 3:8 yields 3 to 7,
            // and each read draws anew.
            return Random.Range(hpRange[0], hpRange[1]);
        }
    }

    int _departureTime;
    public int departureTime
    {
        get
        {
            return _departureTime;
        }
        private set
        {
            _departureTime = value;
        }
    }

    int _fallTime;
    public int fallTime
    {
        get
        {
            return _fallTime;
        }
        private set
        {
            _fallTime = value;
        }
    }

    int _dwellTime;
    public int dwellTime
    {
        get
        {
            return _dwellTime;
        }
        private set
        {
            _dwellTime = value;
        }
    }

    int _area = 0;
    public int area
    {
        get
        {
            return _area;
        }
        private set
        {
            _area = value;
        }
    }

    Vector3 _itemPos;
    public Vector3 itemPos
    {
        get
        {
            return _itemPos;
        }
        private set
        {
            _itemPos = value;
        }
    }

    /// <summary>
    /// Expects six comma-separated fields: type id, item number, hp min:max, departure:fall:dwell
    /// times, area, and x:z position. For example, "2,5,3:8,0:20:40,1,4:-6" gives number 5, hp
    /// range 3 to 8, fallTime 20, dwellTime 40, area 1 and position (4,0,-6).
    /// </summary>
    public OS_MapItemData(string itemParameter)
    {
        // An empty string only logs an error and leaves every field at its default, with hpRange
        // null.
        if (string.IsNullOrEmpty(itemParameter))
        {
            Debug.LogError("地图物件无数据！");
            return;
        }
        string[] parameterAry = itemParameter.Split(',');
        itemType = getType(int.Parse(parameterAry[0]));
        itemNumber = int.Parse(parameterAry[1]);
        string[] hpAry = parameterAry[2].Split(':');
        hpRange = new int[] { int.Parse(hpAry[0]), int.Parse(hpAry[1]) };
        string[] timeAry = parameterAry[3].Split(':');
        departureTime = int.Parse(timeAry[0]);
        fallTime = int.Parse(timeAry[1]);
        dwellTime = int.Parse(timeAry[2]);
        area = int.Parse(parameterAry[4]);
        string[] posAry = parameterAry[5].Split(':');
        itemPos = new Vector3(int.Parse(posAry[0]), 0, int.Parse(posAry[1]));
    }

    MapObjType getType(int typeId)
    {
        // An id matching no MapObjType value falls back to Block.
        MapObjType type = MapObjType.Block;
        foreach (MapObjType item in System.Enum.GetValues(typeof(MapObjType)))
        {
            if (typeId.Equals((int)item))
            {
                type = item;
                break;
            }
        }
        return type;
    }
}
