/*
 * Pools spike-weed hazards. Each type index maps to its own prefab under "Map/SpikeWeed", which is
 * loaded once and cached. New instances get an OS_SpikeWeed component. Dead ones go into the
 * cemetery for reuse. The lazily built Manager instance runs Init before any request.
 */
using System.Collections.Generic;
using UnityEngine;

public class OS_SpikeWeedPool : ObjectManage<OS_SpikeWeed>
{
    Dictionary<int, GameObject> spikeWeedPrefabDic;

    static OS_SpikeWeedPool _manager;
    public static OS_SpikeWeedPool Manager
    {
        get
        {
            if (_manager == null)
            {
                _manager = new OS_SpikeWeedPool();
                _manager.Init();
            }
            return _manager;
        }
    }

    protected override void Init()
    {
        spikeWeedPrefabDic = new Dictionary<int, GameObject>();
        initObjectCemetery(1);
    }
    public override OS_SpikeWeed createObject(int typeIndex)
    {
        return base.createObject(typeIndex);
    }
    protected override OS_SpikeWeed onNeedCreateNewObject(int typeIndex)
    {
        if (!spikeWeedPrefabDic.ContainsKey(typeIndex))
        {
            // typeIndex 2 formats as "SpikeWeed_2". The index must match an existing prefab name.
            string prefabName = string.Format("SpikeWeed_{0:D}", typeIndex);

            GameObject spikeWeedAsset = ResourcesManage.Manage.loadAsset<GameObject>("Map/SpikeWeed", prefabName);
            // Adding to the cache means later requests for the same index only instantiate.
            spikeWeedPrefabDic.Add(typeIndex, spikeWeedAsset);
        }
        return GameObject.Instantiate(spikeWeedPrefabDic[typeIndex]).AddComponent<OS_SpikeWeed>();
    }
    public override void doObjectDie(OS_SpikeWeed t)
    {
        objectIntoCemetery(t);
    }
}
