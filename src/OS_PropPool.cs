/*
 * Pools prop objects for the shared ObjectManage base: when the base needs a new object, a prefab
 * is loaded for that type index and instantiated with an OS_Prop component attached. Loaded
 * prefabs are cached by index. Objects passed to doObjectDie go into the cemetery for reuse
 * instead of being destroyed. The Manager property builds the single instance and runs Init before
 * first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class OS_PropPool : ObjectManage<OS_Prop>
{
    Dictionary<int, GameObject> propPrefabDic;

    static OS_PropPool _manager;
    public static OS_PropPool Manager
    {
        get
        {
            if (_manager == null)
            {
                _manager = new OS_PropPool();
                _manager.Init();
            }
            return _manager;
        }
    }

    protected override void Init()
    {
        propPrefabDic = new Dictionary<int, GameObject>();
        initObjectCemetery(1);
    }
    public override OS_Prop createObject(int typeIndex)
    {
        return base.createObject(typeIndex);
    }
    protected override OS_Prop onNeedCreateNewObject(int typeIndex)
    {
        if (!propPrefabDic.ContainsKey(typeIndex))
        {
            // The asset path does not use typeIndex, so the index only decides whether this load
            // runs.
            GameObject propAsset = ResourcesManage.Manage.loadAsset<GameObject>("Props", "Prop");
            propPrefabDic.Add(typeIndex, propAsset);
        }
        // Each call makes a fresh instance and adds the component to it, leaving the cached prefab
        // unchanged.
        return GameObject.Instantiate(propPrefabDic[typeIndex]).AddComponent<OS_Prop>();
    }
    public override void doObjectDie(OS_Prop t)
    {
        objectIntoCemetery(t);
    }
}
