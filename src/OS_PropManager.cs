/*
 * Spawns magnet and bomb pickups on new map segments while the game is in the Room state, more
 * often and with more bombs as the run goes on. reset must run at the start of a run, because
 * elapsed time is measured from it. Spawned props are kept in a list and returned to the pool when
 * picked up or when clearProp runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OS_PropManager : SingleClass<OS_PropManager>
{
    private List<OS_Prop> _propList;

    private List<OS_Prop> propList {
        get {
            if (_propList == null)
            {
                _propList = new List<OS_Prop>();
            }
            return _propList;
        }
    }

    private Dictionary<PropType, Sprite> _spriteDic;

    private Dictionary<PropType, Sprite> spriteDic
    {
        get
        {
            if (_spriteDic == null)
            {
                _spriteDic = new Dictionary<PropType, Sprite>();
            }
            return _spriteDic;
        }
    }

    private float initialTime;

    public void reset()
    {
        initialTime = Time.realtimeSinceStartup;
    }

    public void clearProp()
    {
        // Walks backwards because each removal shrinks the list.
        for (int i = propList.Count -1; i >=0; i--)
        {
            removePropFromTheList(propList[i]);
        }
    }

    public void updateTheProp(OS_Map map)
    {
        if (OS_GameManager.Interface.currentState.Equals(GameState.Room))
        {
            float elapsedTime = Time.realtimeSinceStartup - initialTime;
            // Range(0,100) returns 0 to 99, so values above 30 give a 69% chance per segment;
            // nothing spawns in the first 5 seconds.
            if (UnityEngine.Random.Range(0, 100) > 30 && elapsedTime > 5)
            {
                int count = 1;
                // After two minutes, a second prop is added with a 25% chance, and bombs rise from
                // 50% to 60%.
                if (elapsedTime>120 && UnityEngine.Random.Range(0,100) < 25)
                {
                    count++;
                }
                // Integer Range excludes maxZ, so props land from 1 unit before the segment start
                // to 14 units past it.
                int maxZ = (int)map.transform.position.z + 15;
                int minZ = (int)map.transform.position.z - 1;
                for (int i = 0; i < count; i++)
                {
                    int bombRate = elapsedTime > 120 ? 60 : 50;
                    PropType tempPropType = UnityEngine.Random.Range(0, 100) < bombRate ? PropType.Bomb : PropType.Magnet;
                    Vector3 tempPos = getRandomPos(minZ, maxZ, map.mapObjList);

                    createNewProp(tempPropType, tempPos);
                }
            }
        }
    }

    /// <summary>
    /// Picks x from -2 to 2 and retries until no map object sits at exactly that x and z; positions
    /// are compared with float equality.
    /// </summary>
    private Vector3 getRandomPos(int mapMinZ,int mapMaxZ, List<OS_MapObj> mapObjList)
    {
        int x = UnityEngine.Random.Range(-2, 3);
        int z = UnityEngine.Random.Range(mapMinZ, mapMaxZ);
        OS_MapObj tempObj = mapObjList.Find(a =>
        {
            if (a.transform.position.x.Equals(x))
            {
                return a.transform.position.z.Equals(z);
            }
            return false;
        });

        if (tempObj == null)
        {
            return new Vector3(x, 0, z);
        }
        return getRandomPos(mapMinZ,mapMaxZ, mapObjList);
    }

    private void createNewProp(PropType ppType, Vector3 pos)
    {
        OS_Prop prop = OS_PropPool.Manager.createObject(0);
        Sprite sp;
        if (!spriteDic.TryGetValue(ppType, out sp))
        {
            string name = string.Format("Buff_{0:D}", (int)ppType);
            sp = ResourcesManage.Manage.loadAsset<Sprite>("Props", name);
            spriteDic.Add(ppType, sp);
        }
        prop.init(sp, ppType, removePropFromTheList);
        propList.Add(prop);

        prop.transform.SetParent(OS_SceneObject.Manage.GameProps,false);
        // World position is set after parenting, so pos is used as given.
        prop.transform.position = pos;
    }

    private void removePropFromTheList(OS_Prop prop)
    {
        // The membership check means a prop goes back to the pool only once; a second call for the
        // same prop does nothing.
        if (propList.Contains(prop))
        {
            propList.Remove(prop);
            OS_PropPool.Manager.doObjectDie(prop);
        }
    }
}
