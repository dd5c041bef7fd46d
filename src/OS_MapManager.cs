/*
 * Keeps an endless track of 16-unit map segments built from the MapData table. resetMap builds
 * three segments. On each PlayerMove event, once the player is more than 25 units past the oldest
 * segment, that segment is recycled and a new one is added at the far end. A five-segment bonus
 * level at height 100 can be built and later cleared, and segment streaming pauses while it
 * exists. Each new common segment is passed to OS_PropManager so props can be placed on it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OS_MapManager : SingleClass<OS_MapManager>
{
    private Dictionary<int, OS_Map> mapDic;
    private int mapDataId = 1;
    private int initialCount = 3;
    private int createdMapCount;
    private int oldestMapId;
    private float cleanSpace = 25;
    private List<OS_Map> bonusMapList;
    private bool isBonusLevel;

    public void init()
    {
        mapDic = new Dictionary<int, OS_Map>();
        bonusMapList = new List<OS_Map>();

        EventDispatcher.Manage.AddListener<Vector3>(EventKey.PlayerMove, onPlayerMove);
        EventDispatcher.Manage.AddListener(EventKey.ClearBonusLevel, clearBonusLevel);
    }

    public void resetMap()
    {
        mapDataId = 1;
        oldestMapId = 0;
        createdMapCount = 0;

        clearMap();

        for (int i = 0; i < initialCount; i++)
        {
            creationCommonMap();
        }
    }

    /// <summary>
    /// Clamping mapDataId to the table size makes the last row repeat once the table runs out.
    /// Example: if row 1 has order 3, segments 0, 1 and 2 use row 1; after the third,
    /// createdMapCount becomes 3 and meets the order, so later segments use row 2. Order therefore
    /// works as a running segment count.
    /// </summary>
    private void creationCommonMap()
    {
        //DataManage.Manage.getTable<MapData>().table.Count 关卡表数据条数
        mapDataId = Mathf.Clamp(mapDataId, 1, DataManage.Manage.getTable<MapData>().table.Count);
        OS_Map map = creationMap(mapDataId);
        map.mapId = createdMapCount;
        // Segment n sits at z = n*16 under key n, which getMapByZ relies on.
        map.transform.localPosition = new Vector3(0, 0, createdMapCount * 16);
        mapDic.Add(createdMapCount, map);
        createdMapCount++;
        if (createdMapCount >= map.order) { mapDataId++; }
        //微调道具信息
        OS_PropManager.Manage.updateTheProp(map);
    }

    public Vector3 creationBonusLevel()
    {
        for (int i = 0; i < 5; i++)
        {
            OS_Map bonusMap = creationMap(1);
            bonusMap.transform.localPosition = new Vector3(0, 100, i * 16);
            bonusMap.name = "TL" + i;
            bonusMapList.Add(bonusMap);
        }
        isBonusLevel = true;
        // The spawn point is 0.05 above the bonus segments' height of 100, at z 1 inside the first
        // bonus segment.
        return new Vector3(0, 100.05f, 1);
    }

    private void clearBonusLevel()
    {
        while (bonusMapList.Count > 0)
        {
            bonusMapList[0].recycleAll();
            bonusMapList.RemoveAt(0);
        }
        isBonusLevel = false;
    }

    /// <summary>
    /// 创建地图内容
    /// </summary>
    /// <param name="dataId"></param>
    /// <returns></returns>
    private OS_Map creationMap(int dataId)
    {
        //关卡表数据
        MapData mapData = DataManage.Manage.getTable<MapData>().getData(dataId);
        //关卡布局表数据
        MapParameterData mapParameterData = DataManage.Manage.getTable<MapParameterData>().getData(mapData.mapTempId);

        OS_Map map = OS_MapPool.Manager.createObject(0);
        map.initMap(mapParameterData.dataAry, mapData.order);
        return map;
    }

    private void onPlayerMove(Vector3 mainPos)
    {
        if (!mapDic.ContainsKey(oldestMapId) || isBonusLevel)
        {
            return;
        }
        // Only one segment is swapped per event, so outside bonus levels the track keeps three
        // segments.
        if (mainPos.z - mapDic[oldestMapId].transform.position.z > cleanSpace)
        {
            removeMapOnDic(oldestMapId);
            oldestMapId++;
            creationCommonMap();
        }
    }

    /// <summary>
    /// Each removal is wrapped, so a failing segment is logged and the rest are still recycled; the
    /// final Clear drops any entries a failure left behind.
    /// </summary>
    private void clearMap()
    {
        lock (mapDic)
        {
            int[] tempIds = mapDic.Keys.ToArray();
            for (int i = 0; i < tempIds.Length; i++)
            {
                try
                {
                    removeMapOnDic(tempIds[i]);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e);
                }
            }
            mapDic.Clear();
        }
    }

    private void removeMapOnDic(int tempId)
    {
        if (mapDic.ContainsKey(tempId))
        {
            mapDic[tempId].recycleAll();
            mapDic[tempId] = null;
            mapDic.Remove(tempId);
        }
    }

    public OS_Map getMapByZ(int posZ)
    {
        // Adds 2 before integer division, so z 14 maps to segment 1 and z 13 to segment 0. Returns
        // null when that key is not in mapDic, which is the case for recycled segments, segments
        // not yet built, and all bonus segments.
        int inWhichMap = (posZ + 2) / 16;
        OS_Map map = null;
        if (mapDic.ContainsKey(inWhichMap))
        {
            map = mapDic[inWhichMap];
        }
        return map;
    }
}
