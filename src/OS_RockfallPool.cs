/*
 * Pools falling-rock objects. Each type index maps to its own prefab under "Map/Rockfall", which
 * is loaded once and cached. New instances get an OS_Rockfall component. Dead objects go to the
 * cemetery for reuse. The lazily built Manager instance runs Init before any request.
 */
using System.Collections.Generic;
using UnityEngine;

public class OS_RockfallPool : ObjectManage<OS_Rockfall>
{
    Dictionary<int, GameObject> rockfallPrefabDic;

    static OS_RockfallPool _manager;
    public static OS_RockfallPool Manager
    {
        get
        {
            if (_manager == null)
            {
                _manager = new OS_RockfallPool();
                _manager.Init();
            }
            return _manager;
        }
    }

    protected override void Init()
    {
        rockfallPrefabDic = new Dictionary<int, GameObject>();
        initObjectCemetery(1);
    }
    public override OS_Rockfall createObject(int typeIndex)
    {
        return base.createObject(typeIndex);
    }
    protected override OS_Rockfall onNeedCreateNewObject(int typeIndex)
    {
        if (!rockfallPrefabDic.ContainsKey(typeIndex))
        {
            // The "D" format writes the plain integer, so typeIndex 3 gives "Rockfall_3" and -3
            // gives "Rockfall_-3".
            string prefabName = string.Format("Rockfall_{0:D}", typeIndex);

            GameObject rockfallAsset = ResourcesManage.Manage.loadAsset<GameObject>("Map/Rockfall", prefabName);
            // Once an index is cached, later requests for it skip the asset load and only
            // instantiate.
            rockfallPrefabDic.Add(typeIndex, rockfallAsset);
        }
        return GameObject.Instantiate(rockfallPrefabDic[typeIndex]).AddComponent<OS_Rockfall>();
    }
    public override void doObjectDie(OS_Rockfall t)
    {
        objectIntoCemetery(t);
    }
}
