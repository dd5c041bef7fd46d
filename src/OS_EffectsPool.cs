/*
 * Pools OS_Effects objects the same way as the block pool. It uses a lazily built singleton, loads
 * each prefab once per index as "Effects_N" from "Map/Effects", and returns dead effects to the
 * base cemetery. Each new instance is parented under the scene's GameEffects transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class OS_EffectsPool : ObjectManage<OS_Effects> {

    private static OS_EffectsPool _manager;
    public static OS_EffectsPool Manager {
        get {
            if (_manager == null) {
                _manager = new OS_EffectsPool();
                _manager.Init();
            }
            return _manager;
        }
    }

    private Dictionary<int, GameObject> effectsPrefabDic;

    protected override void Init() {
        effectsPrefabDic = new Dictionary<int, GameObject>();
        initObjectCemetery(8);
    }

    public override OS_Effects createObject(int typeIndex) {
        return base.createObject(typeIndex);
    }

    protected override OS_Effects onNeedCreateNewObject(int typeIndex) {

        if (!effectsPrefabDic.ContainsKey(typeIndex)) {
            string assetName = string.Format("Effects_{0:D}", typeIndex);
            GameObject pre = SingleClass<ResourcesManage>.Manage.loadAsset<GameObject>("Map/Effects", assetName);
            effectsPrefabDic.Add(typeIndex, pre);
        }
        GameObject go = Object.Instantiate(effectsPrefabDic[typeIndex]);
        // Passing false keeps the prefab's local position, rotation and scale under the new parent
        // instead of preserving its world values.
        go.transform.SetParent(SingleClass<OS_SceneObject>.Manage.GameEffects, false);
        return go.AddComponent<OS_Effects>();
    }

    public override void doObjectDie(OS_Effects t) {
        objectIntoCemetery(t);
    }

}
