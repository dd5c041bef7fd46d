/*
 * Steers one computer-controlled snake across five lanes (x from -2 to 2) by planning target
 * points from the map segment around its head. doThinking runs first: it reports the robot through
 * a RobotPassAway event when it has drifted too far from the player's snake, loads a map and
 * replans when the path is empty, drops targets already passed, and sets a sideways speed toward
 * the next one. doSomething then passes the stored direction to snakeMovement and zeroes its x
 * part, so each steering value is applied only once. init must run before either, because both
 * depend on controlledRole.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class OS_AIController
{
    /// <summary>
    /// Set by init and nulled by clearRole; while it is null, canRun is false, so doThinking and
    /// doSomething do nothing.
    /// </summary>
    private OS_Snake controlledRole;
    public RobotType robotType;
    /// <summary>
    /// z holds the forward speed given to init and is kept until the next init; x is recomputed by
    /// doThinking and reset by doSomething.
    /// </summary>
    private Vector3 direction;
    /// <summary>
    /// Planned points in increasing z, consumed from the front by doThinking; created on first read
    /// so the Clear in init never meets null.
    /// </summary>
    private List<Vector3> targetPointList
    {
        get
        {
            if (_targetPointList == null)
            {
                _targetPointList = new List<Vector3>();
            }
            return _targetPointList;
        }

        set
        {
            _targetPointList = value;
        }
    }
    private List<Vector3> _targetPointList;
    /// <summary>
    /// Largest z gap allowed between this robot's tail and the player's head before isPassAway
    /// reports it.
    /// </summary>
    private float maxAheadSpace = 40;
    /// <summary>
    /// Largest z gap allowed between the player's tail and this robot's tail.
    /// </summary>
    private float maxBehindSpace = 20;
    private bool canRun
    {
        get
        {
            if (controlledRole != null)
            {
                return !controlledRole.snakeState.Equals(SnakeState.Die);
            }
            else return false;
        }
    }
    /// <summary>
    /// True when no map is loaded or the head has left the current map's z window, which makes
    /// getNewMap query the map manager again.
    /// </summary>
    private bool isGetNewMap
    {
        get
        {
            return currentMap == null || controlledRole.headPoint.z > mapMaxZ || controlledRole.headPoint.z < mapMinZ;
        }
    }
    private OS_Map _currentMap;
    /// <summary>
    /// Assigning a map also fixes the planning window: with a map at z 30, mapMinZ becomes 29 and
    /// mapMaxZ becomes 45. Assigning null keeps the old bounds, but isGetNewMap is then true
    /// anyway.
    /// </summary>
    private OS_Map currentMap
    {
        get
        {
            return _currentMap;
        }

        set
        {
            _currentMap = value;
            if (_currentMap != null)
            {
                mapMaxZ = (int)_currentMap.transform.position.z + 15;
                mapMinZ = (int)_currentMap.transform.position.z - 1;
            }
        }
    }
    private int mapMaxZ;
    private int mapMinZ;
    /// <summary>
    /// Example: a robot tail at z 100 and a player head at z 55 differ by 45, which is over 40, so
    /// the robot counts as gone.
    /// </summary>
    private bool isPassAway
    {
        get
        {
            return controlledRole.tailPoint.z - BaseManage<OS_MainSnake>.Manage.headPoint.z > maxAheadSpace ||
                BaseManage<OS_MainSnake>.Manage.tailPoint.z - controlledRole.tailPoint.z > maxBehindSpace;
        }
    }

    /// <summary>
    /// Clearing the map and the path makes a controller taken back from the manager's queue plan
    /// afresh for its new snake.
    /// </summary>
    public void init(OS_Snake snake, RobotType robotType, float fSpeed)
    {
        controlledRole = snake;
        this.robotType = robotType;
        currentMap = null;
        targetPointList.Clear();
        direction.z = fSpeed;
    }

    private void getNewMap()
    {
        if (isGetNewMap)
        {
            // getMapByZ may yield null; thinking_Normal then plans nothing, and the next
            // doThinking tries again because isGetNewMap stays true.
            currentMap = SingleClass<OS_MapManager>.Manage.getMapByZ((int)controlledRole.headPoint.z);
        }
    }
    /// <summary>
    /// For each z row in the window that holds at least one non-food object, picks one lane. A free
    /// lane scores 5000 minus its distance from the previously chosen point (or from the head for
    /// the first row), so the nearest free lane wins; an occupied lane scores its object's score.
    /// Rows without such objects add no point.
    /// </summary>
    private List<Vector3> getPathList_Normal()
    {
        List<Vector3> pathList = new List<Vector3>();
        for (int tempZ = mapMinZ; tempZ < mapMaxZ; tempZ++)
        {
            // Kept only if every lane scores below zero; its z is 0, so doThinking drops it as
            // soon as the head is past z 0.
            Vector3 bestPoint = new Vector3(controlledRole.headPoint.x, 0, 0);
            // Food is ignored, so rows holding only food are not planned. The float Equals matches
            // only objects placed exactly at the integer z.
            List<OS_MapObj> mapObjAry = currentMap.mapObjList.FindAll(a => a.transform.position.z.Equals(tempZ) && !a.objType.Equals(MapObjType.Food));
            if (mapObjAry.Count > 0)
            {
                float bestScore = 0;
                for (int tempX = -2; tempX < 3; tempX++)
                {
                    float laneScore = 0;
                    Vector3 tempStartPos = new Vector3(tempX, 0, tempZ);
                    OS_MapObj blockObj = mapObjAry.Find(b => b.transform.position.x == tempStartPos.x && b.transform.position.z == tempStartPos.z);
                    if (blockObj == null)
                    {
                        if (pathList.Count > 0)
                        {
                            laneScore = 5000 - Vector3.Distance(pathList[pathList.Count - 1], tempStartPos);
                        }
                        else
                        {
                            laneScore = 5000 - Vector3.Distance(controlledRole.headPoint, tempStartPos);
                        }
                    }
                    else
                    {
                        laneScore = blockObj.score;
                    }
                    // Because of <=, a tie goes to the larger x. Example: with the previous point
                    // at (0,0,9), free lane 0 in row 10 scores 4999 and free lane 1 scores about
                    // 4998.59, so lane 0 is chosen.
                    if (bestScore <= laneScore)
                    {
                        bestScore = laneScore;
                        bestPoint = tempStartPos;
                    }
                }
                pathList.Add(bestPoint);
            }
        }
        return pathList;
    }

    /// <summary>
    /// Plans only the row directly ahead of the head. A Block object with itemNumber 1 and less hp
    /// than the snake's life becomes the target; otherwise free lanes draw random scores from 10001
    /// to 99999 and are compared with block scores the same way as in getPathList_Normal.
    /// </summary>
    private List<Vector3> getPathList_Hard()
    {
        List<Vector3> pathList = new List<Vector3>();
        int nextZ = (int)controlledRole.headPoint.z + 1;
        // Stays as the target when the row ahead has no objects.
        Vector3 bestPoint = new Vector3(UnityEngine.Random.Range(-2, 3), 0, nextZ);
        List<OS_MapObj> mapObjAry = currentMap.mapObjList.FindAll(a => a.transform.position.z.Equals(nextZ));
        if (mapObjAry.Count > 0)
        {
            OS_MapObj blockObj = mapObjAry.Find(b => b.objType.Equals(MapObjType.Block) && b.itemNumber.Equals(1));
            if (blockObj != null && blockObj.hp < controlledRole.snakeLife)
            {
                bestPoint = blockObj.transform.position;
            }
            else
            {
                int bestScore = 0;
                for (int tempX = -2; tempX < 3; tempX++)
                {
                    int laneScore = 0;
                    Vector3 tempStartPos = new Vector3(tempX, 0, nextZ);
                    blockObj = mapObjAry.Find(b => b.transform.position.x == tempStartPos.x && b.transform.position.z == tempStartPos.z);
                    if (blockObj == null)
                    {
                        laneScore = UnityEngine.Random.Range(10001, 100000);
                    }
                    else
                    {
                        laneScore = blockObj.score;
                    }
                    if (bestScore <= laneScore)
                    {
                        bestScore = laneScore;
                        bestPoint = tempStartPos;
                    }
                }
            }
        }
        pathList.Add(bestPoint);
        return pathList;
    }

    /// <summary>
    /// Replaces the whole path, and only when a map is loaded.
    /// </summary>
    private void thinking_Normal()
    {
        if (currentMap != null)
        {
            targetPointList = getPathList_Normal();
        }
    }

    private void thinking_Hard()
    {
        if (currentMap != null)
        {
            targetPointList = getPathList_Hard();
        }
    }

    /// <summary>
    /// Used by the manager to find the controller whose snake fired RobotDie; it needs a non-null
    /// controlledRole.
    /// </summary>
    public bool isControlling(OS_Snake tempRole)
    {
        return controlledRole.Equals(tempRole);
    }

    /// <summary>
    /// Kills the snake and drops the reference, so this controller does nothing until init gives it
    /// a new snake.
    /// </summary>
    public void clearRole()
    {
        if (controlledRole != null)
        {
            controlledRole.robotSetToDie();
            controlledRole = null;
        }
    }

    public void doThinking()
    {
        if (canRun)
        {
            if (isPassAway)
            {
                SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.RobotPassAway, this);
                // Returns straight after dispatching, because the manager's listener removes and
                // recycles this controller.
                return;
            }
            // Replans only when every target has been consumed.
            if (targetPointList.Count.Equals(0))
            {
                getNewMap();
                thinking_Normal();
            }
            // Drops targets whose z is behind the head, then steers toward the first one
            // remaining; an empty list leaves direction.x unchanged.
            while (targetPointList.Count > 0)
            {
                if (controlledRole.headPoint.z > targetPointList[0].z)
                {
                    targetPointList.RemoveAt(0);
                }
                else
                {
                    // Lateral speed is the lane gap times (the robotType value + 1). Example:
                    // target x 2, head x 0.5 and a type value of 1 give 1.5 × 2 = 3.
                    direction.x = (targetPointList[0].x - controlledRole.headPoint.x) * ((int)robotType + 1);
                    break;
                }
            }
        }
    }

    public void doSomething()
    {
        if (canRun)
        {
            controlledRole.snakeMovement(direction);
            // Zeroing x keeps a stale steering value from being applied again in later movement
            // steps before doThinking recomputes it.
            direction.x = 0;
        }
    }
}
