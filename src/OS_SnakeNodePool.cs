/*
 * Pools snake body nodes. Init loads the single "Snake"/"SnakeNode" prefab once, and every new
 * object is an instance of it with an OS_SnakeNode component. Dead nodes go to the cemetery for
 * reuse.
 */
using UnityEngine;

public class OS_SnakeNodePool : ObjectManage<OS_SnakeNode>
{
    GameObject nodePrefab;

    static OS_SnakeNodePool _manager;
    public static OS_SnakeNodePool Manager
    {
        get
        {
            if (_manager == null)
            {
                _manager = new OS_SnakeNodePool();
                _manager.Init();
            }
            return _manager;
        }
    }

    protected override void Init()
    {
        initObjectCemetery(1);
        nodePrefab = ResourcesManage.Manage.loadAsset<GameObject>("Snake", "SnakeNode");
    }
    public override OS_SnakeNode createObject(int typeIndex)
    {
        return base.createObject(typeIndex);
    }
    protected override OS_SnakeNode onNeedCreateNewObject(int typeIndex)
    {
        // typeIndex is ignored because all nodes come from the same prefab.
        return GameObject.Instantiate(nodePrefab).AddComponent<OS_SnakeNode>();
    }
    public override void doObjectDie(OS_SnakeNode t)
    {
        objectIntoCemetery(t);
    }
}
