/*
 * Pool of portal objects, created on first access, that loads one prefab per type index from
 * "Map/Portal" and caches it.
 */
using System.Collections.Generic;
using UnityEngine;

public class OS_PortalPool : ObjectManage<OS_Portal>
{
    private Dictionary<int, GameObject> portalPrefabDic;

    private static OS_PortalPool _manager;
    public static OS_PortalPool Manager
    {
        get
        {
            if (_manager == null)
            {
                _manager = new OS_PortalPool();
                _manager.Init();
            }
            return _manager;
        }
    }

    protected override void Init()
    {
        portalPrefabDic = new Dictionary<int, GameObject>();
        initObjectCemetery(1);
    }

    public override OS_Portal createObject(int typeIndex)
    {
        return base.createObject(typeIndex);
    }

    protected override OS_Portal onNeedCreateNewObject(int typeIndex)
    {
        // Each type's prefab is loaded at most once and then cached; typeIndex 1 loads "Portal_1".
        if (!portalPrefabDic.ContainsKey(typeIndex))
        {
            string name = string.Format("Portal_{0:D}", typeIndex);
            GameObject portalAsset = ResourcesManage.Manage.loadAsset<GameObject>("Map/Portal", name);
            portalPrefabDic.Add(typeIndex, portalAsset);
        }
        // Each new instance gets a newly added OS_Portal component.
        return GameObject.Instantiate<GameObject>(portalPrefabDic[typeIndex]).AddComponent<OS_Portal>();
    }

    public override void doObjectDie(OS_Portal t)
    {
        objectIntoCemetery(t);
    }
}
