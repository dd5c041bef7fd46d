/*
 * Drives the game's lifecycle from events. Start subscribes to room, hall, death, revive and
 * settle events and requests a login; on success the user data loads, player info is reported and
 * initGame builds the managers before opening the hall. A player death either offers one revive,
 * when a reward video is loaded, or settles the arena. Settling turns score into gold, records any
 * new high score and shows the result window. The user config is saved on quit, on pause and on
 * focus loss.
 */
using UnityEngine;

public class OS_GameManager : SingletonManage<OS_GameManager> {

    [HideInInspector]
    public bool showGuide = true;

    /// <summary>
    /// This is true only in the Room state with the guide dismissed.
    /// </summary>
    [HideInInspector]
    public bool startRun {
        get {
            if (currentState.Equals(GameState.Room) && !showGuide) {
                return true;
            }
            return false;
        }
    }

    private OS_CameraManager cameraManage;

    private bool canGetLoginAward;

    private GameState _currentState;
    public GameState currentState {
        get {
            return _currentState;
        }
        set {
            _currentState = value;
        }
    }

    private float tourTime;

    private bool isRevived;

    private void Start() {
        UnityCallSDK.Manager.Init();
        SingleClass<EventDispatcher>.Manage.AddListener<int>(EventKey.EnterRoom, onEnterRoom);
        SingleClass<EventDispatcher>.Manage.AddListener(EventKey.EnterHall, onHall);
        SingleClass<EventDispatcher>.Manage.AddListener(EventKey.PlayerDie, onPlayerDie);
        SingleClass<EventDispatcher>.Manage.AddListener(EventKey.PlayerRevive, onPlayerRevive);
        SingleClass<EventDispatcher>.Manage.AddListener(EventKey.ArenaSettle, arenaSettle);
        NativeConnect.Connect.callLogin("", onLoginSuccess ,onChange);
        NativeConnect.Connect.addListener("Exit", OnExitGame);
    }

    private void onLoginSuccess(string info) {
        SingleClass<OS_User>.Manage.init(() => {
            uploadPlayerInfo();
            initGame();
        });
    }

    private void uploadPlayerInfo()
    {
        NativeConnect.Connect.callReportRoleInfo("");
    }

    /// <summary>
    /// The account-change callback reports the player info again; the game is built only once, at
    /// the first login.
    /// </summary>
    private void onChange(string info) {
        uploadPlayerInfo();
    }


    /// <summary>
    /// Builds the scene managers and opens the hall 0.2 seconds later. The hall's gameReset
    /// dispatches ResetCameraPos and SwitchScenery, so the camera and background managers created
    /// here must already be listening.
    /// </summary>
    private void initGame() {

        DataManage.Manage.initForeverTable();

        cameraManage = SingleClass<OS_SceneObject>.Manage.GameCamera.AddComponent<OS_CameraManager>();
        cameraManage.init();


        SingleClass<OS_SceneObject>.Manage.GameBG.AddComponent<OS_BgManager>().init();


        BaseManage<OS_GoldManager>.Manage.init();

        BaseManage<OS_TooltipManager>.Manage.init();

        BaseManage<TimeManager>.Manage.init();

        OS_BattleManager obMgr = new OS_BattleManager();
        obMgr.init(SingleClass<OS_SceneObject>.Manage.GameBattle);

        SingleClass<OS_MapManager>.Manage.init();

        BaseManage<OS_MainSnake>.Manage.init();

        BaseManage<OS_AIManager>.Manage.init();

        BaseManage<OS_TouchController>.Manage.init();

        OS_FlyWordManager fwMgr = new OS_FlyWordManager();
        fwMgr.init();

        BaseManage<OS_SkillManage>.Manage.init();

        addLoginAlarmClock();

        // Invoke looks up onHall by name, so renaming that method breaks this call.
        Invoke("onHall", 0.2f);
    }

    /// <summary>
    /// This also handles EnterHall. The login-award window opens only if the alarm clock last
    /// reported the gift as due. The state becomes Hall before gameReset clears skills, snake, map
    /// and props and dispatches the camera and scenery resets.
    /// </summary>
    private void onHall() {

        SingleClass<OS_WindowManager>.Manage.createWindow<OS_WHall>(WindowID.Hall, (OS_WHall obj) => {
            obj.showView();
        });

        if (canGetLoginAward) {
            SingleClass<OS_WindowManager>.Manage.createWindow<OS_WLoginAward>(WindowID.LoginAward, (OS_WLoginAward obj) => {
                obj.showView();
            });
        }

        currentState = GameState.Hall;
        gameReset();
        AdMgr.Instance.ShowBannerAd();
    }

    private void gameReset() {

        SoundManager.Manage.stopBGM();
        BaseManage<OS_SkillManage>.Manage.reset();
        BaseManage<OS_MainSnake>.Manage.reset();
        SingleClass<OS_MapManager>.Manage.resetMap();
        SingleClass<OS_PropManager>.Manage.clearProp();
        SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.ResetCameraPos);
        SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.SwitchScenery);
    }

    /// <summary>
    /// Index 0 enters without the sprint and any other index starts it. tourTime records the
    /// round's real-time start for the report in arenaSettle.
    /// </summary>
    private void onEnterRoom(int index) {

        SingleClass<OS_EffectsManager>.Manage.reset();
        BaseManage<OS_AIManager>.Manage.reset();
        SingleClass<OS_PropManager>.Manage.reset();
        SoundManager.Manage.playBGMById((int)SoundClip.BGM);
        if (index != 0) {
            BaseManage<OS_MainSnake>.Manage.startTheSprint();
        }
    
        currentState = GameState.Room;

        tourTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// The revive window is offered only when a reward video is loaded and no revive has been used
    /// since the last settle. Otherwise the round settles at once.
    /// </summary>
    private void onPlayerDie() {
        if (AdMgr.Instance.IsRewardVideoAdLoaded && !isRevived) {
            SingleClass<OS_WindowManager>.Manage.createWindow<OS_WRevive>(WindowID.Revive, (OS_WRevive obj) => {
                obj.showView_Revive();
            });
            return;
        }
        SingleClass<EventDispatcher>.Manage.Dispatch(EventKey.ArenaSettle);
    }

    private void onPlayerRevive() {
        isRevived = true;
        BaseManage<OS_MainSnake>.Manage.revive();
        BaseManage<OS_AIManager>.Manage.reset();
    }

    /// <summary>
    /// isRevived is cleared here, so the next round can offer a revive again.
    /// </summary>
    private void arenaSettle() {
        isRevived = false;
        int useScore = BaseManage<OS_MainSnake>.Manage.playerScore;
        // Gold is 8% of the score, rounded down: 1000 points give 80 and 99 points give 7.
        int gold = Mathf.FloorToInt(useScore * 0.08f);

        BaseManage<OS_GoldManager>.Manage.onGoldChange(gold);

        if (useScore > SingleClass<OS_User>.Manage.topScore) {
            SingleClass<OS_User>.Manage.setTopScore(useScore);
            GA_Ctrl.MaxScore(useScore);
        }

        // The result window opens only inside the callback passed to checkTask, after task
        // progress has been checked.
        SingleClass<OS_TaskManager>.Manage.checkTask(BaseManage<OS_MainSnake>.Manage.getTaskDataAry, () => {
            SingleClass<OS_WindowManager>.Manage.createWindow<OS_WRevive>(WindowID.Revive, (OS_WRevive obj) => {
                obj.showView_Clearing(gold);
            });
        });
        GA_Ctrl.PickUpProps("Food", BaseManage<OS_MainSnake>.Manage.pickFoodCount);
        GA_Ctrl.PickUpProps("Bomb", BaseManage<OS_MainSnake>.Manage.pickBombCount);
        GA_Ctrl.PickUpProps("Magnet", BaseManage<OS_MainSnake>.Manage.pickMagnetCount);
        // This reports the real seconds elapsed since onEnterRoom.
        GA_Ctrl.Click_TourTime(Time.realtimeSinceStartup - tourTime);
    }

    public void addLoginAlarmClock() {
        // Cleared until the new clock reports, so the window stays closed once the last gift is signed.
        canGetLoginAward = false;
        // Only login award ids up to 6 get a clock. From 7 onward no clock is added and the flag
        // stays false.
        if (SingleClass<OS_User>.Manage.loginAwardId <= 6)
        {
            BaseManage<TimeManager>.Manage.addAlarmClock(TimeManager.AlarmClockType.SevenDaysgift, SingleClass<OS_User>.Manage.loginAwardTime, (bool isDue, string hhmmss)=> {
                canGetLoginAward = isDue;
            });
        }
    }

    private void OnExitGame(string str) {
        Application.Quit();
    }

    private void OnApplicationQuit() {
        Debug.Log("游戏强制退出");
        SingleClass<OS_User>.Manage.SaveGameConfig();
    }

    /// <summary>
    /// The config is saved on pause and on focus loss as well as on quit, so it is written when the
    /// app goes to the background.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
			SingleClass<OS_User>.Manage.SaveGameConfig();
        }
    }

    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            SingleClass<OS_User>.Manage.SaveGameConfig();
        }
    }
}
