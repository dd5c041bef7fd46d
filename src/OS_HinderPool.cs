/*
 * Pool of obstacle objects, created on first access, that loads one prefab per type index from
 * "Map/Hinder" and caches it.
 */
using System.Collections.Generic;
using UnityEngine;

public class OS_HinderPool : ObjectManage<OS_Hinder>
{
    private Dictionary<int, GameObject> hinderPrefabDic;

    private static OS_HinderPool _manager;
    public static OS_HinderPool Manager
    {
        get
        {
            if (_manager == null)
            {
                _manager = new OS_HinderPool();
                _manager.Init();
            }
            return _manager;
        }
    }

    protected override void Init()
    {
        hinderPrefabDic = new Dictionary<int, GameObject>();
        initObjectCemetery(1);
    }

    public override OS_Hinder createObject(int typeIndex)
    {
        return base.createObject(typeIndex);
    }

    protected override OS_Hinder onNeedCreateNewObject(int typeIndex)
    {
        // Each type's prefab is loaded at most once and then cached; typeIndex 3 loads "Hinder_3".
        if (!hinderPrefabDic.ContainsKey(typeIndex))
        {
            string name = string.Format("Hinder_{0:D}", typeIndex);
            GameObject hinderAsset = ResourcesManage.Manage.loadAsset<GameObject>("Map/Hinder", name);
            hinderPrefabDic.Add(typeIndex, hinderAsset);
        }
        // Each new instance gets a newly added OS_Hinder component.
        return GameObject.Instantiate<GameObject>(hinderPrefabDic[typeIndex]).AddComponent<OS_Hinder>();
    }

    public override void doObjectDie(OS_Hinder t)
    {
        objectIntoCemetery(t);
    }
}
