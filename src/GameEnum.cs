/// <summary>
/// 窗口标识
/// </summary>
public enum WindowID {
    /// <summary>
    /// Window ids start at 1001; keep them unique because windows are looked up by this value.
    /// </summary>
    Hall = 1001,			    //主窗口页
    Revive = 1002,				//复活弹窗
    Shop = 1003,				//商店
    Setting = 1004,			    //设置按钮
    ModeSelect = 1005,			//模式选择
    Settle = 1006,              //结算
    LoginAward = 1007,          //登陆奖励
    Challenge = 1008            //闯关
}

/// <summary>
/// 游戏状态
/// </summary>
public enum GameState
{
    /// <summary>
    /// Values start at 1, so default(GameState) is 0 and matches no member.
    /// </summary>
    Hall = 1,				//大厅
    Room = 2,				//房间
}

/// <summary>
/// 音效类型
/// </summary>
public enum SoundClip : int
{
    Button = 1001,
    Broken = 1002,
    Pickup = 1003,
    Task = 1004,
    Die = 1005,
    Bomb = 1006,
    Magnet = 1007,
    /// <summary>
    /// Background music sits at 2001 to stay apart from the 100x effect clips.
    /// </summary>
    BGM = 2001,
}


/// <summary>
/// Every key needs a unique value; listeners and dispatchers are matched by the key.
/// </summary>
public enum EventKey
{
    EnterHall = 1001,                   //进入大厅
    EnterRoom = 1002,                   //进入房间
    ResetCameraPos = 1003,              //重置相机位置
    Touch_End = 1004,                   //屏幕触摸事件
    Touch_Move = 1005,                  //触摸屏移动
    PlayerMove = 1006,                  //玩家移动
    UpdatePlayerDiePoint = 1007,        //更新玩家死亡坐标
    PlayerDie = 1008,                   //玩家死亡
    PlayerRevive = 1009,                //玩家复活

    RobotDie = 1010,                    //机器人挂掉
    RobotPassAway = 1011,               //机器人死亡

    UpdatePlayerScore = 1012,           //更新玩家分数
    PlayerScoreChange = 1013,           //玩家分数改变

    ArenaSettle = 1014,                 //竞技场结算
    CameraFollow = 1015,                //相机跟随
    SwitchScenery = 1016,               //切换场景

    /// <summary>
    /// Dispatched each second by TimeManager with the current time as a TimeSpan.
    /// </summary>
    CompareTime = 1017,                 //比较时间
    /// <summary>
    /// Carries the current day of year as an int.
    /// </summary>
    NewDayHasCome = 1018,               //新的一天来了
    ChangeAgility = 1019,               //改变敏捷

    ResetOnlineGift = 1020,             //更新在线礼物

    UpdateOnlineGiftId = 1021,          //更新在线礼物ID
    UpdateLoginGiftId = 1022,           //更新登录礼物ID
    UpdateTaskMaxLife = 1023,           //更新任务最大未死时间
    UpdateTaskAwakenAmount = 1024,      //更新任务唤醒次数

    UpdateTaskCrashCube = 1025,         //更新碰撞障碍物数量
    UpdateTaskCrashCubeOnAwaken = 1026, //更新觉醒状态下碰撞障碍物数量

    FulfilTheNewTask = 1027,            //完成新的任务

    ReceiveTaskReward = 1028,           //领取任务奖励

    UpdateTaskSignal = 1029,            //更新任务提示信号

    UpDateLottery = 1030,                //更新奖券数

    SwitchTheSkin = 1031,                //切换蛇的皮肤

    UnlockTheSkin =  1032,               //解锁蛇的皮肤

    FlyWord = 1033,                      //飘字

    UpDateEnergy = 1034,                 //更新蛇的能量

    OnChangeEnergy = 1035,               //蛇能量变化

    BUFF_Magnet = 1036,                  //磁铁吸附

    BUFF_Bomb = 1037,                    //炸弹穿透

    UpdateSkillState = 1038,             //更新技能状态

    UseTheSkill = 1039,                   //使用技能

    Pick_Food = 1040,                   //捡食物

    Pick_Bomb = 1041,                   //捡炸弹

    Pick_Magnet = 1042,                 //捡磁铁

    ClearBonusLevel = 1043,             //清除奖励等级
}

/// <summary>
/// 地图元素类型
/// </summary>
public enum MapObjType : int
{
    Block = 1,				//方块
    Food = 2,				//食物
    Hinder = 3,				//障碍物
    /// <summary>
    /// Unnumbered members continue from Hinder, so Spikeweed is 4 and Portal is 7.
    /// </summary>
    Spikeweed,              //刺
    Rockfall,               //落石
    Hole,                   //洞洞
    Portal,                 //传送门
}

/// <summary>
/// 机器人类型
/// </summary>
public enum RobotType : int
{
    /// <summary>
    /// Numbered from 0, so Simple is also the default value.
    /// </summary>
    Simple,                 //简单
    Normal,                 //普通
    Hard,                   //困难
}

/// <summary>
/// 道具类型
/// </summary>
public enum PropType
{
    Magnet,   //磁铁
    Bomb      //炸弹
}

public enum SnakeState {
    Normal,         //正常
    Spurt,          //冲刺
    Giant,          //巨人模式
    Die,            //死亡
}

public enum SkillType {
    Idle,
    Spurt,
    MeatBombChariot,
    FoodInflation
}

public enum SnakeNodeState {
    Init,   //初始态
    Head,   //头部
    Body,   //身体
    Tail,   //尾巴
}
