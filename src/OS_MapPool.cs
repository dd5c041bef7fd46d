/*
 * Pool of map segment objects, created on first access. One prefab, loaded from "Map/map" when the
 * pool is set up, serves every typeIndex, and each new instance is parented under the scene's
 * GameMap before it gets its OS_Map component.
 */
using UnityEngine;

public class OS_MapPool : ObjectManage<OS_Map>
{
    private GameObject mapPrefab;

    private static OS_MapPool _manager;
    public static OS_MapPool Manager
    {
        get
        {
            if (_manager == null)
            {
                _manager = new OS_MapPool();
                _manager.Init();
            }
            return _manager;
        }
    }

    protected override void Init()
    {
        initObjectCemetery(1);
        mapPrefab = ResourcesManage.Manage.loadAsset<GameObject>("Map", "map");
    }

    public override OS_Map createObject(int typeIndex)
    {
        return base.createObject(typeIndex);
    }

    protected override OS_Map onNeedCreateNewObject(int typeIndex)
    {
        GameObject mapGo = GameObject.Instantiate<GameObject>(mapPrefab);
        mapGo.transform.SetParent(OS_SceneObject.Manage.GameMap);
        return mapGo.AddComponent<OS_Map>();
    }

    public override void doObjectDie(OS_Map t)
    {
        objectIntoCemetery(t);
    }
}
