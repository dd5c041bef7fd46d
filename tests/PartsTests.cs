// Parts that no code of the first commit opens or attaches (the editor did): opened or attached
// in the started game the way the game opens its windows and attaches its components.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// This class is in the same collection as the round tests, so it never runs alongside them against
/// the one game.
/// </summary>
[Collection("Game")]
public class PartsTests
{
    /// <summary>
    /// The fixture is requested only so xUnit builds the shared game before the first test.
    /// </summary>
    public PartsTests(GameFixture game)
    {
    }

    /// <summary>
    /// Joins the screen's lines so that one Contains can look for a line, or part of one, anywhere
    /// on it.
    /// </summary>
    private static string screen()
    {
        return string.Join("\n", Host.screen());
    }

    /// <summary>
    /// Loads a prefab from Resources/Tests, copies it and parents the copy under the game window
    /// with worldPositionStays false, so it keeps its local layout there.
    /// </summary>
    private static GameObject attach(string prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Tests/" + prefab));
        go.transform.SetParent(SingleClass<OS_SceneObject>.Manage.GameWindow, false);
        return go;
    }

    [Fact]
    public void settleWindowShowsItsNumbersAndLeadsOn()
    {
        // The window is built through the window manager, and the callback fills it: the three
        // numbers show as score, gold and top score.
        SingleClass<OS_WindowManager>.Manage.createWindow<OS_WSettle>(WindowID.Settle, window => window.showView(120, 9, 300));
        string shown = screen();
        Assert.Contains("OS_WSettle(Clone)/Center/Score/Text: 120", shown);
        Assert.Contains("OS_WSettle(Clone)/Center/Gold/Text: 9", shown);
        Assert.Contains("OS_WSettle(Clone)/Center/TopScore/Text: 300", shown);

        // Shop and settings open over the settle window and close back to it.
        Assert.True(Host.click("OS_WSettle(Clone)/Bottom/ShopBtn"));
        Assert.Contains("OS_WShop(Clone)/Bottom/LotteryBtn", screen());
        Host.click("OS_WShop(Clone)/CloseBtn");
        Assert.True(Host.click("OS_WSettle(Clone)/SettingBtn"));
        Assert.Contains("OS_WSetting(Clone)/Bg/CloseBtn", screen());
        Host.click("OS_WSetting(Clone)/Bg/CloseBtn");

        // One more starts a round straight away. After the guide and a step, the state is Room
        // with the snake spurting, and the settle window is gone.
        Assert.True(Host.click("OS_WSettle(Clone)/Center/OneMoreBtn"));
        Host.click("Guide(Clone)");
        Host.step();
        Assert.Equal(GameState.Room, OS_GameManager.Interface.currentState);
        Assert.Equal(SnakeState.Spurt, GameFixture.player.snakeState);
        Assert.DoesNotContain("OS_WSettle", screen());
        GameFixture.finishRound();

        SingleClass<OS_WindowManager>.Manage.createWindow<OS_WSettle>(WindowID.Settle, window => window.showView(1, 2, 3));
        GameFixture.playRound(() =>
        {
            // Home, pressed during a round, closes the settle window and the battle interface
            // both.
            Assert.True(Host.click("OS_WSettle(Clone)/Bottom/HomeBtn"));
            Assert.DoesNotContain("OS_WSettle", screen());
            Assert.DoesNotContain("Battle/", screen());
        });
    }

    [Fact]
    public void modeSelectEntersTheModeAndHidesTheHall()
    {
        // Closing the selection removes it without entering anything.
        SingleClass<OS_WindowManager>.Manage.createWindow<OS_WModeSelect>(WindowID.ModeSelect, window => window.showView());
        Assert.True(Host.click("OS_WModeSelect(Clone)/CloseBtn"));
        Assert.DoesNotContain("OS_WModeSelect", screen());

        SingleClass<OS_WindowManager>.Manage.createWindow<OS_WModeSelect>(WindowID.ModeSelect, window => window.showView());
        // Sprint enters a round the way One more does. After the guide the snake spurts, and
        // neither the selection nor the hall stays on screen.
        Assert.True(Host.click("Content/Sprint"));
        Host.click("Guide(Clone)");
        Host.step();
        string shown = screen();
        Assert.Equal(GameState.Room, OS_GameManager.Interface.currentState);
        Assert.Equal(SnakeState.Spurt, GameFixture.player.snakeState);
        Assert.DoesNotContain("OS_WModeSelect", shown);
        Assert.DoesNotContain("OS_WHall", shown);
        GameFixture.finishRound();
    }

    [Fact]
    public void lotteryWheelStopsWithTheDrawnQualityCentred()
    {
        // The wheel is attached by hand, and each draw is counted through the callback given to
        // init.
        GameObject wheel = attach("SkinLottery");
        int draws = 0;
        OS_SkinLottery lottery = wheel.AddComponent<OS_SkinLottery>();
        lottery.init(() => draws++);
        RectTransform[] columns = Enumerable.Range(0, 3).Select(i => (RectTransform)wheel.transform.Find("Center/Content").GetChild(i)).ToArray();

        // The draw shows its cost of 700 and must end on the sprite "5".
        lottery.doLottery(5, 2, 700);
        Assert.Contains("Center/Bg/LotteryBtn/gold: 700", screen());
        // A second in, the third column has moved, so the wheel is spinning.
        Host.run(1);
        Assert.NotEqual(0, columns[2].anchoredPosition.y);
        // While the wheel spins, Close and Lottery are ignored: the wheel stays and no draw is
        // counted.
        Host.click("Center/Bg/CloseBtn");
        Host.click("Center/Bg/LotteryBtn");
        Assert.True(wheel.activeSelf);
        Assert.Equal(0, draws);
        // GetSkin appears once the wheel stops, and the 3000-step cap keeps a stuck wheel from
        // hanging the test.
        for (int i = 0; i < 3000 && !wheel.transform.Find("Center/Bg/GetSkin").gameObject.activeSelf; i++)
        {
            Host.step();
        }

        // The third column stops at 0 with sprite "5" on top, and the other two stop at -715 and
        // -1430.
        Assert.Equal(new[] { -715f, -1430f, 0f }, columns.Select(column => column.anchoredPosition.y));
        Assert.Equal("5", columns[2].GetChild(0).GetComponent<Image>().sprite.name);
        Assert.False(wheel.transform.Find("Center/Bg/Marquee").gameObject.activeSelf);
        // The obtained-skin window opens beside the wheel, under the same parent, showing the same
        // sprite.
        Transform obtained = wheel.transform.parent.Find("SkinObtain(Clone)");
        Assert.True(obtained.gameObject.activeSelf);
        Assert.Equal("5", obtained.Find("Bg/Icon/Mask/icon").GetComponent<Image>().sprite.name);
        Host.click("SkinObtain(Clone)/Bg/CloseBtn");
        // With the result closed, the Lottery button now calls the callback once.
        Host.click("Center/Bg/LotteryBtn");
        Assert.Equal(1, draws);
        Host.click("Center/Bg/CloseBtn");
        Assert.False(wheel.activeSelf);
        // The wheel is destroyed so it stays out of later tests.
        UnityEngine.Object.Destroy(wheel);
    }

    [Fact]
    public void exhibitionSlidesTheSkinInAndSwapsIt()
    {
        GameObject stage = attach("SkinExhibition");
        OS_SkinExhibition exhibition = stage.AddComponent<OS_SkinExhibition>();
        exhibition.init();
        Transform content = stage.transform.Find("Content");
        Func<string[]> sprites = () => Enumerable.Range(0, 4).Select(i => content.GetChild(i).GetComponent<Image>().sprite.name).ToArray();
        Func<float[]> xs = () => Enumerable.Range(0, 4).Select(i => ((RectTransform)content.GetChild(i)).anchoredPosition.x).ToArray();

        // show(2) lays the four pieces out from -300 leftward in steps of 70, with sprites named
        // after skin 2 and the last piece reusing the second sprite.
        exhibition.show(2);
        Assert.Equal(new[] { -300f, -370f, -440f, -510f }, xs());
        Assert.Equal(new[] { "201", "202", "203", "202" }, sprites());
        // A second later each piece has moved 600 to the right, keeping its 70 spacing.
        Host.run(1);
        Assert.Equal(new[] { 300f, 230f, 160f, 90f }, xs());

        // Changing skin first moves the pieces on past 300 with the old sprites. It swaps them for
        // skin 4's by one second, then slides them back to the same resting places.
        exhibition.onChangeSkin(4);
        Host.run(0.4f);
        Assert.True(xs()[0] > 300);
        Assert.Equal("201", sprites()[0]);
        Host.run(0.6f);
        Assert.Equal(new[] { "401", "402", "403", "402" }, sprites());
        Host.run(1);
        Assert.Equal(new[] { 300f, 230f, 160f, 90f }, xs());
        // The looping background tile moves on every step.
        float tile = ((RectTransform)stage.transform.Find("LoopBg/Tile1")).anchoredPosition.x;
        Host.step();
        Assert.NotEqual(tile, ((RectTransform)stage.transform.Find("LoopBg/Tile1")).anchoredPosition.x);
        UnityEngine.Object.Destroy(stage);
    }

    [Fact]
    public void showFpsSamplesTheFrameRate()
    {
        GameObject counter = new GameObject();
        ShowFPS fps = counter.AddComponent<ShowFPS>();
        // Adding the counter leaves the target frame rate at 60.
        Assert.Equal(60, Application.targetFrameRate);
        // The first sample comes half a second after the start and counts only the frames since.
        Host.run(0.6f);
        // The sampled rate sits in a private field, which is read here by reflection.
        float sampled = (float)typeof(ShowFPS).GetField("_fps", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(fps);
        // One frame passes every frameTime seconds, so with a frameTime of 1/60 the sample must be
        // 60, within 0.5.
        Assert.Equal(1 / Host.frameTime, sampled, 0.5f);
        UnityEngine.Object.Destroy(counter);
    }

    [Fact]
    public void playerBouncesOffTheMapEdges()
    {
        // Four trigger walls tagged Map stand 3 from the centre, each 8 long and 0.2 thick, so
        // together they close a square.
        GameObject arena = new GameObject();
        foreach (var edge in new[] { ("Top", 0f, 3f), ("Bottom", 0f, -3f), ("Left", -3f, 0f), ("Right", 3f, 0f) })
        {
            GameObject wall = new GameObject();
            wall.name = edge.Item1;
            wall.tag = "Map";
            wall.transform.SetParent(arena.transform);
            wall.transform.position = new Vector3(edge.Item2, 0, edge.Item3);
            BoxCollider box = wall.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = edge.Item2 == 0 ? new Vector3(8, 1, 0.2f) : new Vector3(0.2f, 1, 8);
        }
        GameObject ball = new GameObject();
        ball.transform.SetParent(arena.transform);
        // A kinematic Rigidbody lets the trigger walls report the ball touching them.
        ball.AddComponent<Rigidbody>().isKinematic = true;
        ball.AddComponent<SphereCollider>().radius = 0.2f;
        ball.AddComponent<Player>();
        // One step lets Player start before the start position is read.
        Host.step();
        Vector3 start = ball.transform.localPosition;
        Host.run(1);
        // The player moves 1 unit in a second. It then stays within 3.5 of the centre for 30
        // seconds, which only turning back at the walls allows.
        Assert.Equal(1, Vector3.Distance(start, ball.transform.localPosition), 0.05f);
        for (int i = 0; i < 30; i++)
        {
            Host.run(1);
            Assert.InRange(ball.transform.localPosition.x, -3.5f, 3.5f);
            Assert.InRange(ball.transform.localPosition.z, -3.5f, 3.5f);
        }
        UnityEngine.Object.Destroy(arena);
    }

    [Fact]
    public void collisionAndColliderEventsForwardToTheirListeners()
    {
        GameObject wall = new GameObject();
        wall.transform.position = new Vector3(0, 0, 200);
        wall.AddComponent<BoxCollider>();
        int entered = 0, stayed = 0, triggered = 0, triggerStayed = 0;
        // The wall's collision events and the gate's trigger events each feed their own counters.
        CollisionEvent collisions = wall.AddComponent<CollisionEvent>();
        collisions.onColliderCollisionEnter.AddListener(collision => entered++);
        collisions.onColliderCollisionStay.AddListener(collision => stayed++);
        GameObject gate = new GameObject();
        gate.transform.position = new Vector3(0, 0, 198);
        gate.AddComponent<BoxCollider>().isTrigger = true;
        ColliderEvent triggers = gate.AddComponent<ColliderEvent>();
        triggers.onColliderTriggerEnter.AddListener(collider => triggered++);
        triggers.onColliderTriggerStay.AddListener(collider => triggerStayed++);

        GameObject mover = new GameObject();
        mover.transform.position = new Vector3(0, 0, 196);
        mover.AddComponent<SphereCollider>().radius = 0.25f;
        // Moving at 2 a second from z 196, the sphere crosses the gate at 198 and reaches the wall
        // at 200 within the two seconds.
        mover.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 2);
        Host.run(2);

        // Each enter event fires once and the stay events many times. The sphere stops against the
        // wall's face at 199.5, with its centre 0.25 short at 199.25.
        Assert.Equal(1, triggered);
        Assert.InRange(triggerStayed, 10, 40);
        Assert.Equal(1, entered);
        Assert.True(stayed > 0);
        Assert.InRange(mover.transform.position.z, 199.2f, 199.3f);
        UnityEngine.Object.Destroy(wall);
        UnityEngine.Object.Destroy(gate);
        UnityEngine.Object.Destroy(mover);
    }

    [Fact]
    public void logoPiecesDriftAroundWhereTheyStarted()
    {
        Transform logo = GameObject.Find("OSGame/GameCanvas/GameWindow/OS_WHall(Clone)/Logo").transform;
        RectTransform piece = (RectTransform)logo.GetChild(0);
        Assert.NotNull(piece.GetComponent<FlutterBall>());
        // It starts at the origin, moves 10 a second and turns back once more than 20 away.
        Vector2 before = piece.anchoredPosition;
        Host.step();
        // One step moves the piece 10 times the frame time.
        Assert.Equal(10 * Host.frameTime, Vector2.Distance(before, piece.anchoredPosition), 0.001f);
        for (int i = 0; i < 20; i++)
        {
            Host.run(1);
            Assert.InRange(piece.anchoredPosition.magnitude, 0, 20.5f);
        }
    }

    [Fact]
    public void androidCallsReachTheDeviceStandIn()
    {
        // Each call is written to the log as the class and member with its arguments, and returns
        // the type's default, 0 or null.
        string[] log = GameFixture.logOf(() =>
        {
            Assert.Equal(0, UnityCallAndroid.CallStaticFunction<int>("com.example.Device", "battery", 1, "full"));
            UnityCallAndroid.CallStaticFunction("com.example.Device", "vibrate", 30);
            Assert.Null(UnityCallAndroid.GetStaticVariable<string>("com.example.Device", "model"));
        });
        Assert.Equal(new[] { "Android com.example.Device.battery(1, full)", "Android com.example.Device.vibrate(30)", "Android com.example.Device.model" },
            log);
    }
}
