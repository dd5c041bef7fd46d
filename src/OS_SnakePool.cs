/*
 * Pools snake objects built from the single "Snake" prefab loaded in Init. New snakes are parented
 * under the scene's GameSnake object and given an OS_Snake component. Dead snakes are kept in the
 * cemetery for reuse.
 */
using UnityEngine;

public class OS_SnakePool : ObjectManage<OS_Snake> {
    static OS_SnakePool _manager;
    public static OS_SnakePool Manager
    {
        get {
            if (_manager == null)
            {
                _manager = new OS_SnakePool();
                _manager.Init();
            }
            return _manager;
        }
    }

    GameObject snakePrefab;

    protected override void Init()
    {
        initObjectCemetery(1);
        snakePrefab = ResourcesManage.Manage.loadAsset<GameObject>("Snake", "Snake");
    }
    public override OS_Snake createObject(int typeIndex)
    {
        return base.createObject(typeIndex);
    }
    protected override OS_Snake onNeedCreateNewObject(int typeIndex)
    {
        GameObject snake = GameObject.Instantiate(snakePrefab);
        // This needs the "OSGame/GameSnake" object to be present in the scene when the first snake
        // is created.
        snake.transform.SetParent(OS_SceneObject.Manage.GameSnake);
        return snake.AddComponent<OS_Snake>();
    }
    public override void doObjectDie(OS_Snake t)
    {
        objectIntoCemetery(t);
    }
}
