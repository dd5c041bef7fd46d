/*
 * Pool of hole objects, created on first access, that loads one prefab per type index from
 * "Map/Hole" and caches it.
 */
using System.Collections.Generic;
using UnityEngine;

public class OS_HolePool : ObjectManage<OS_Hole>
{
    private Dictionary<int, GameObject> holePrefabDic;

    private static OS_HolePool _manager;
    public static OS_HolePool Manager
    {
        get
        {
            if (_manager == null)
            {
                _manager = new OS_HolePool();
                _manager.Init();
            }
            return _manager;
        }
    }

    protected override void Init()
    {
        holePrefabDic = new Dictionary<int, GameObject>();
        initObjectCemetery(1);
    }

    public override OS_Hole createObject(int typeIndex)
    {
        return base.createObject(typeIndex);
    }

    protected override OS_Hole onNeedCreateNewObject(int typeIndex)
    {
        // Each type's prefab is loaded at most once and then cached; typeIndex 2 loads "Hole_2".
        if (!holePrefabDic.ContainsKey(typeIndex))
        {
            string name = string.Format("Hole_{0:D}", typeIndex);
            GameObject holeAsset = ResourcesManage.Manage.loadAsset<GameObject>("Map/Hole", name);
            holePrefabDic.Add(typeIndex, holeAsset);
        }
        // Each new instance gets a newly added OS_Hole component.
        return GameObject.Instantiate<GameObject>(holePrefabDic[typeIndex]).AddComponent<OS_Hole>();
    }

    public override void doObjectDie(OS_Hole t)
    {
        objectIntoCemetery(t);
    }
}
