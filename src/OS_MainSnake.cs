/*
 * Drives the player's snake. It takes touch direction and game events from EventDispatcher, raises
 * forward speed each frame while a run is active, and applies steering and speed to the snake in
 * FixedUpdate. It also keeps the score and per-run task counters that getTaskDataAry hands out.
 * init registers the listeners once. reset takes a snake from the pool at the fixed start point
 * and zeroes the counters, while revive puts a new snake at the last reported death point and
 * schedules a sprint.
 */
using System;
using UnityEngine;

public class OS_MainSnake : BaseManage<OS_MainSnake>
{
    public OS_Snake snake;

    public bool couldBeRunning
    {
        get
        {
            // Movement and timers run only when a snake exists, it is not dead, and the game
            // manager reports the run as started.
            return snake != null && (!snake.snakeState.Equals(SnakeState.Die)) && OS_GameManager.Interface.startRun;
        }
    }

    public int life
    {
        get
        {
            return snake.snakeLife;
        }
    }


    private int _playerScore;
    public int playerScore
    {
        get
        {
            return _playerScore;
        }
        // Every assignment, the reset to 0 included, dispatches PlayerScoreChange so listeners see
        // the new value.
        private set
        {
            _playerScore = value;
            EventDispatcher.Manage.Dispatch<int>(EventKey.PlayerScoreChange, _playerScore);
        }
    }

    //初始值
    private float initialFSpeed = 4;
    public float currentFSpeed;
    private float upFSpeed = 0.02f;
    private float maxFSpeed = 9f;
    private Vector3 startPoint;
    /// <summary>
    /// Set by the UpdatePlayerDiePoint event; it stays Vector3.zero until that event has fired.
    /// </summary>
    private Vector3 resurrectionPoints;

    //***任务统计***
    //方向
    private Vector3 direction;
    //关卡中曾达到过的最大节数
    private int task_MaxLife;
    //复活的次数
    private int task_AwakenAmount;
    //累积撞墙的次数
    private int task_CrashCube;
    //复活后撞墙的次数
    private int task_CrashCubeOnAwaken;
    //存活时间
    private float task_SurviveTime;
    private bool isTheSpurt;
    //***任务统计***



    public Vector3 headPoint
    {
        get
        {
            return snake.headPoint;
        }
    }

    public Vector3 tailPoint
    {
        get
        {
            return snake.tailPoint;
        }
    }

    public void init()
    {
        EventDispatcher.Manage.AddListener<Vector3>(EventKey.Touch_Move, onMoveTouch);
        EventDispatcher.Manage.AddListener(EventKey.Touch_End, onMoveEnd);
        EventDispatcher.Manage.AddListener<Vector3>(EventKey.UpdatePlayerDiePoint, upDatePlayerDiePoint);
        EventDispatcher.Manage.AddListener<int>(EventKey.UpdatePlayerScore, updatePlayerScore);
        EventDispatcher.Manage.AddListener<int>(EventKey.UpdateTaskMaxLife, updateMaxLife);
        EventDispatcher.Manage.AddListener(EventKey.UpdateTaskAwakenAmount, updateAwakenAmount);
        EventDispatcher.Manage.AddListener(EventKey.UpdateTaskCrashCube, updateCrashCube);
        EventDispatcher.Manage.AddListener(EventKey.UpdateTaskCrashCubeOnAwaken, updateCrashCubeOnAwaken);
        EventDispatcher.Manage.AddListener<SkillType, int, bool>(EventKey.UpdateSkillState, updateSkillState);
        EventDispatcher.Manage.AddListener(EventKey.Pick_Bomb, onPickTheBomb);
        EventDispatcher.Manage.AddListener(EventKey.Pick_Food, onPickTheFood);
        EventDispatcher.Manage.AddListener(EventKey.Pick_Magnet, onPickTheMagnet);

        // Fixed spawn point used by reset; revive uses resurrectionPoints instead.
        startPoint = new Vector3(0, 0.1f, 5);

    }

    private void onPickTheBomb()
    {
        pickBombCount++;
    }

    private void onPickTheFood()
    {
        pickFoodCount++;
    }

    private void onPickTheMagnet()
    {
        pickMagnetCount++;
    }

    public void reset()
    {
        snake = OS_SnakePool.Manager.createObject(0);
        snake.initSnake(OS_User.Manage.equipSkin, startPoint, 4, false);
        resetPlayerData();
    }

    public void revive()
    {
        snake = OS_SnakePool.Manager.createObject(0);
        snake.initSnake(OS_User.Manage.equipSkin, resurrectionPoints, 4, false);
        // The sprint is only flagged here; FixedUpdate starts it on the first step in which the
        // snake can run.
        startTheSprint();
    }

    private bool isSuperStart;
    public void startTheSprint()
    {
        isSuperStart = true;
    }

    /// <summary>
    /// Resets speed, score, pickup counts and statistics only; the snake, isSuperStart and
    /// direction are left as they are.
    /// </summary>
    public void resetPlayerData()
    {
        currentFSpeed = initialFSpeed;
        playerScore = 0;
        task_MaxLife = 0;
        task_AwakenAmount = 0;
        task_CrashCube = 0;
        task_CrashCubeOnAwaken = 0;
        task_SurviveTime = 0;
        isTheSpurt = false;
        pickBombCount = 0;
        pickFoodCount = 0;
        pickMagnetCount = 0;
    }

    private void updateAwakenAmount()
    {
        task_AwakenAmount++;
    }

    private void updateMaxLife(int currentLife)
    {
        // Keeps the largest length reported during the run.
        task_MaxLife = task_MaxLife < currentLife ? currentLife : task_MaxLife;
    }

    private void updateCrashCube()
    {
        task_CrashCube++;
    }

    private void updateCrashCubeOnAwaken()
    {
        task_CrashCubeOnAwaken++;
    }

    private void updateSurvive()
    {
        task_SurviveTime += Time.deltaTime;
    }

    private void updatePlayerScore(int score)
    {
        playerScore += score;
    }

    /// <summary>
    /// Builds a new array on each read, in this order: score, crashes after revive, max length,
    /// total crashes, survival seconds, revive count.
    /// </summary>
    public float[] getTaskDataAry {
        get {
            return new float[] { playerScore, task_CrashCubeOnAwaken, task_MaxLife, task_CrashCube, task_SurviveTime, task_AwakenAmount };
        }
    }

    private void upDatePlayerDiePoint(Vector3 deathPoint)
    {
        resurrectionPoints = deathPoint;
    }

    /// <summary>
    /// 皮肤
    /// </summary>
    /// <param name="skinId"></param>
    public void switchTheSkin(int skinId)
    {
        snake.loadSkin(skinId);
        snake.resetNodeState();
    }

    private void onMoveTouch(Vector3 dir)
    {
        direction = dir;
    }

    private void onMoveEnd()
    {
        direction = Vector3.zero;
    }

    public int pickBombCount;
    public int pickFoodCount;
    public int pickMagnetCount;

    private void updateSkillState(SkillType skillType, int skillTime, bool isState)
    {
        // Spurt also sets isTheSpurt, which zeroes sideways velocity in FixedUpdate while the
        // skill reports its state as true.
        if (skillType.Equals(SkillType.Spurt))
        {
            snake.energySprint(skillTime);
            isTheSpurt = isState;
        }

        if (skillType.Equals(SkillType.MeatBombChariot))
        {
            snake.energyGiant(isState);
        }

        // Analytics are sent only when a skill turns on.
        if (isState)
        {
            GA_Ctrl.Click_SkillUse((int)skillType);
        }
    }

    private void Update()
    {
        if (couldBeRunning)
        {
            // From 4, speed grows by 0.02 per second, so it reaches 9 after about 250 seconds of
            // running; because the check comes before the add, the last frame can push it slightly
            // past 9.
            if (currentFSpeed < maxFSpeed)
            {
                currentFSpeed += Time.deltaTime * upFSpeed;
            }
            updateSurvive();
        }
    }

    private void FixedUpdate()
    {
        if (couldBeRunning)
        {
            if (isSuperStart)
            {
                isSuperStart = false;
                snake.startTheSprint();
            }
            // Sideways speed is touch x scaled by agility times 0.1. Agility 5 gives half of
            // direction.x, and Mathf.Lerp clamps, so agility 10 or more passes the full value.
            Vector3 velocity = new Vector3(Mathf.Lerp(0, direction.x, OS_User.Manage.agility * 0.1f), 0, currentFSpeed);
            // UseTheSkill fires on every fixed step in which direction.y stays above 50.
            if (direction.y > 50)
            {
                EventDispatcher.Manage.Dispatch(EventKey.UseTheSkill);
                GA_Ctrl.Click_SkillReleaseMode("Gesture");

            }

            if (isTheSpurt)
            {
                velocity.x = 0;
            }
            snake.snakeMovement(velocity);
        }
    }
}
