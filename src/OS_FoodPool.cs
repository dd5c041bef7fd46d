/*
 * Pools OS_Food objects through the ObjectManage base. It uses a lazily created singleton, loads
 * each prefab once per type as "Food_N" from "Map/Food", and returns dead food to the base
 * cemetery.
 */
using System.Collections.Generic;
using UnityEngine;

public class OS_FoodPool : ObjectManage<OS_Food> {

    private Dictionary<int, GameObject> foodPrefabDic;

    private static OS_FoodPool _manager;
    public static OS_FoodPool Manager {
        get {
            if (_manager == null) {
                _manager = new OS_FoodPool();
                _manager.Init();
            }
            return _manager;
        }
    }

    protected override void Init() {
        foodPrefabDic = new Dictionary<int, GameObject>();
        initObjectCemetery(1);
    }

    public override OS_Food createObject(int typeIndex) {
        return base.createObject(typeIndex);
    }

    /// <summary>
    /// For example, type 2 loads "Food_2" on first use. The prefab is cached, so later new
    /// instances skip the load.
    /// </summary>
    protected override OS_Food onNeedCreateNewObject(int typeIndex) {

        if (!foodPrefabDic.ContainsKey(typeIndex)) {
            string assetName = string.Format("Food_{0:D}", typeIndex);
            GameObject pre = SingleClass<ResourcesManage>.Manage.loadAsset<GameObject>("Map/Food", assetName);
            foodPrefabDic.Add(typeIndex, pre);
        }

        GameObject o = Object.Instantiate(foodPrefabDic[typeIndex]);
        return o.AddComponent<OS_Food>();
    }

    public override void doObjectDie(OS_Food t) {
        objectIntoCemetery(t);
    }

}
