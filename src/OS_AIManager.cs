/*
 * Spawns robot snakes one at a time and ticks their controllers. init creates the lists and
 * subscribes to events, and reset arms the spawn timer and enables the AI. While the game runs,
 * Update creates a robot once none is alive and the random delay has passed, then calls doThinking
 * on each controller; FixedUpdate calls doSomething on each. RobotDie and RobotPassAway remove a
 * single controller, kill its snake and queue the controller for reuse by createController.
 * PlayerDie stops the AI and clears every robot. Each removal while the AI is running restarts the
 * spawn delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OS_AIManager : BaseManage<OS_AIManager>
{
    /// <summary>
    /// Set by reset and cleared by stopAi; gates Update, FixedUpdate and the timer restart in
    /// removeTheControllerInList.
    /// </summary>
    private bool runAI;
    /// <summary>
    /// Absolute realtimeSinceStartup value after which Update may spawn a robot.
    /// </summary>
    private float createRobotTime;
    /// <summary>
    /// Uses the int overload of Random.Range, so the delay is a whole number of seconds from 10 to
    /// 19.
    /// </summary>
    private float intervalTime
    {
        get
        {
            return UnityEngine.Random.Range(10, 20);
        }
    }
    private List<OS_AIController> aiControllerList;
    private Queue<OS_AIController> aiControllerQueue;
    private Dictionary<RobotType, List<SkinData>> _robotSkinDic;
    /// <summary>
    /// Built once from the skin table, grouping skins whose quality equals the numeric RobotType
    /// value; a type with no such skin gets an empty list.
    /// </summary>
    private Dictionary<RobotType, List<SkinData>> robotSkinDic
    {
        get
        {
            if (_robotSkinDic == null)
            {
                _robotSkinDic = new Dictionary<RobotType, List<SkinData>>();
                List<SkinData> skinList = DataManage.Manage.getTable<SkinData>().table.Values.ToList();
                foreach (RobotType aiType in Enum.GetValues(typeof(RobotType)))
                {
                    _robotSkinDic.Add(aiType, skinList.FindAll(a => a.quality.Equals((int)aiType)));
                }
            }
            return _robotSkinDic;
        }
    }

    public void init()
    {
        aiControllerList = new List<OS_AIController>();
        aiControllerQueue = new Queue<OS_AIController>();
        SingleClass<EventDispatcher>.Manage.AddListener<OS_Snake>(EventKey.RobotDie, findTheControllerInList);
        SingleClass<EventDispatcher>.Manage.AddListener<OS_AIController>(EventKey.RobotPassAway, removeTheControllerInList);
        SingleClass<EventDispatcher>.Manage.AddListener(EventKey.PlayerDie, stopAi);
    }

    public void reset()
    {
        createRobotTime = Time.realtimeSinceStartup + intervalTime;
        runAI = true;
    }

    private void createRobot()
    {
        RobotType type = getRandomType();
        // About 70% of robots spawn ahead of the player.
        bool isFront = UnityEngine.Random.value > 0.3f;
        OS_Snake snake = OS_SnakePool.Manager.createObject(0);
        // The skin, start point and life are chosen before the controller exists; the controller
        // is bound to the ready snake afterward.
        snake.initSnake(getRobotSkin(type), getRobotStartPoint(isFront), getRobotInitialLife(isFront), true);
        OS_AIController controller = createController();
        controller.init(snake, type, getRobotFspeed(isFront));
        aiControllerList.Add(controller);
    }

    private OS_AIController createController()
    {
        OS_AIController controller;
        if (aiControllerQueue.Count > 0)
        {
            controller = aiControllerQueue.Dequeue();
        }
        else
        {
            controller = new OS_AIController();
        }
        return controller;
    }

    /// <summary>
    /// 获取随机类型
    /// </summary>
    /// <returns></returns>
    private RobotType getRandomType()
    {
        // A roll from 0 to 99 gives Simple for 0–49 (50%), Normal for 50–79 (30%) and Hard for
        // 80–99 (20%).
        RobotType type = RobotType.Simple;
        int roll = UnityEngine.Random.Range(0, 100);
        if (roll >= 50 && roll < 80)
        {
            type = RobotType.Normal;
        }
        else if (roll >= 80)
        {
            type = RobotType.Hard;
        }
        return type;
    }

    private int getRobotSkin(RobotType robotType)
    {
        // Requires at least one skin whose quality matches the type.
        int index = UnityEngine.Random.Range(0, robotSkinDic[robotType].Count);
        return robotSkinDic[robotType][index].id;
    }

    private int getRobotInitialLife(bool isFront)
    {
        // Returns a life from 20 to 29.
        return UnityEngine.Random.Range(20, 30);
    }

    /// <summary>
    /// A front robot aims 20 units ahead of the player's head and a rear robot 10 behind. Example:
    /// head z 37.6 gives z 57. For a front robot, the map under that z is scanned row by row up to
    /// its origin + 15, from lane -2 upward, and the first cell without an object is used. With no
    /// map or no free cell, a random lane at that z is used.
    /// </summary>
    private Vector3 getRobotStartPoint(bool isFront)
    {
        float distance = isFront ? 20 : -10;
        distance = BaseManage<OS_MainSnake>.Manage.headPoint.z + distance;
        Vector3 randomLanePoint = new Vector3(UnityEngine.Random.Range(-2, 3), 0.1f, (int)distance);
        if (isFront)
        {
            OS_Map map = SingleClass<OS_MapManager>.Manage.getMapByZ((int)distance);
            if (map != null)
            {
                int tempMaxZ = (int)map.transform.position.z + 15;
                int tempMinZ = (int)distance;
                for (int tempZ = tempMinZ; tempZ < tempMaxZ; tempZ++)
                {
                    for (int tempX = -2; tempX < 3; tempX++)
                    {
                        Vector3 tempStartPos = new Vector3(tempX, 0.1f, tempZ);
                        OS_MapObj blockObj = map.mapObjList.Find(b => b.transform.position.x == tempStartPos.x && b.transform.position.z == tempStartPos.z);
                        if (blockObj == null)
                        {
                            return tempStartPos;
                        }
                    }
                }
            }
        }
        return randomLanePoint;
    }

    private float getRobotFspeed(bool isFront)
    {
        // A front robot moves 2 slower than the player, so the gap closes; a rear robot moves 0.5
        // faster and catches up.
        float speedOffset = isFront ? -2 : .5f;
        return BaseManage<OS_MainSnake>.Manage.currentFSpeed + speedOffset;
    }

    /// <summary>
    /// Stops at the first controller that owns the dead snake.
    /// </summary>
    private void findTheControllerInList(OS_Snake snake)
    {
        for (int i = 0; i < aiControllerList.Count; i++)
        {
            if (aiControllerList[i].isControlling(snake))
            {
                removeTheControllerInList(aiControllerList[i]);
                return;
            }
        }
    }

    private void removeTheControllerInList(OS_AIController controller)
    {
        // The Contains guard makes a repeated event for the same controller harmless, but the
        // timer below is still restarted.
        if (aiControllerList.Contains(controller))
        {
            controller.clearRole();
            aiControllerList.Remove(controller);
            aiControllerQueue.Enqueue(controller);
        }
        if (runAI)
        {
            createRobotTime = Time.realtimeSinceStartup + intervalTime;
        }
    }

    private void clearRobotList()
    {
        // Each removal shrinks the list, so the loop ends.
        while (aiControllerList.Count > 0)
        {
            removeTheControllerInList(aiControllerList[0]);
        }
        aiControllerList.Clear();
    }

    private void stopAi()
    {
        // runAI is cleared before the removals so they do not rearm the spawn timer.
        runAI = false;
        clearRobotList();
    }

    void Update()
    {
        if (SingletonManage<OS_GameManager>.Interface.startRun && runAI)
        {
            // Spawning only into an empty list keeps at most one robot alive at a time.
            if (aiControllerList.Count.Equals(0))
            {
                if (Time.realtimeSinceStartup > createRobotTime)
                {
                    createRobot();
                }
            }
            for (int i = 0; i < aiControllerList.Count; i++)
            {
                aiControllerList[i].doThinking();
            }
        }
    }

    void FixedUpdate()
    {
        if (SingletonManage<OS_GameManager>.Interface.startRun && runAI)
        {
            for (int i = 0; i < aiControllerList.Count; i++)
            {
                aiControllerList[i].doSomething();
            }
        }
    }
}
