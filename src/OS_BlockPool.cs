/*
 * Pools OS_Block objects through the ObjectManage base. It uses a lazily created singleton, loads
 * each prefab once per type as "Block_N" from "Map/Block", and hands dead blocks to the base
 * cemetery for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class OS_BlockPool : ObjectManage<OS_Block> {

    private Dictionary<int, GameObject> blockPrefabDic;

    private static OS_BlockPool _manager;
    /// <summary>
    /// The first access creates the pool and runs Init, so the prefab dictionary exists before any
    /// create call.
    /// </summary>
    public static OS_BlockPool Manager {
        get {
            if (_manager == null) {
                _manager = new OS_BlockPool();
                _manager.Init();
            }
            return _manager;
        }
    }

    protected override void Init() {
        blockPrefabDic = new Dictionary<int, GameObject>();
        initObjectCemetery(2);
    }

    public override OS_Block createObject(int typeIndex) {
        return base.createObject(typeIndex);
    }

    /// <summary>
    /// Builds a new block for a type index. For example, 3 loads "Block_3" on first use,
    /// instantiates it and adds an OS_Block component.
    /// </summary>
    protected override OS_Block onNeedCreateNewObject(int typeIndex) {

        if (!blockPrefabDic.ContainsKey(typeIndex)) {
            string assetName = string.Format("Block_{0:D}", typeIndex);
            GameObject pre = SingleClass<ResourcesManage>.Manage.loadAsset<GameObject>("Map/Block", assetName);
            blockPrefabDic.Add(typeIndex,pre);
        }
    
        // No parent is set here, so the instance starts at the scene root.
        GameObject o = Object.Instantiate(blockPrefabDic[typeIndex]);
        return o.AddComponent<OS_Block>();
    }

    public override void doObjectDie(OS_Block t) {
        objectIntoCemetery(t);
    }

}
