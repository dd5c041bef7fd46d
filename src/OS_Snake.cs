/*
 * Drives one snake, player or AI, as a chain of pooled node objects. Each move pushes the head by
 * velocity, records the head's path in points with the newest entry first, and lays the other
 * nodes along that path at a fixed spacing. Life and node count move together: addLife adds nodes
 * up to a cap, and each removeNode call takes one life and usually one node. Collision methods
 * called by nodes and props change life or state, and the snakeState setter runs the side effects,
 * such as recycling on Die and starting the timed awakenIng coroutine on Spurt. Player-only
 * feedback is sent through EventDispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OS_Snake : ObjectManageItem
{
    TextMesh _lifeText;
    TextMesh lifeText
    {
        get
        {
            if (_lifeText == null)
            {
                // Expects a child named Lift that holds the TextMesh showing the life count.
                _lifeText = transform.Find("Lift").GetComponent<TextMesh>();
            }
            return _lifeText;
        }
    }

    OS_SnakeTrail _trail;
    OS_SnakeTrail trail
    {
        get
        {
            if (_trail == null)
            {
                // Built on first use; the trail prefab starts parented to this snake and is moved
                // to the head when played.
                _trail = new OS_SnakeTrail(transform);
            }
            return _trail;
        }
    }

    Transform _magnetTm;
    Transform magnetTm
    {
        get
        {
            if (_magnetTm == null)
            {
                // Instantiated once and parented to the snake; magnetBUFF shows and hides it, and
                // releaseMagnetBUFF moves it to the head.
                var magnetGo = ResourcesManage.Manage.loadAsset<GameObject>("Props", "Magnet");
                magnetGo = GameObject.Instantiate(magnetGo);
                _magnetTm = magnetGo.transform;
                _magnetTm.SetParent(transform);
            }
            return _magnetTm;
        }
    }

    bool _isFastSpeed;
    bool isFastSpeed
    {
        get
        {
            return _isFastSpeed;
        }
        set
        {
            // AI snakes never change this flag, so only the player's speed toggles the surprises
            // effect; the equality check avoids resending the same state every frame.
            if (isAiControlled || _isFastSpeed.Equals(value)) return;
            _isFastSpeed = value;
            OS_SnakeSurprises.Manage.setSurprisesActive(_isFastSpeed);
        }
    }

    /// <summary>
    /// Distance kept along the path between neighbouring nodes; getNodeSpacing swaps in 1 while
    /// Giant.
    /// </summary>
    float nodeSpacing = 0.5f;

    /// <summary>
    /// Compared against the squared head step, so a new path point is pinned only after the head
    /// has moved at least 0.1 units.
    /// </summary>
    float trailResolution = 0.01f;

    /// <summary>
    /// Reads and writes node 0, so at least one node must exist; the setter snaps the head after
    /// losing the old head or on turning giant.
    /// </summary>
    public Vector3 headPoint
    {
        get
        {
            return nodeList[0].transform.position;
        }
        private set
        {
            nodeList[0].transform.position = value;
        }
    }

    public Vector3 tailPoint
    {
        get
        {
            return nodeList[nodeList.Count - 1].transform.position;
        }
    }

    /// <summary>
    /// Head path, newest first: points[0] is overwritten with the head on every move, older entries
    /// follow, and snakeMovement trims the entries the tail no longer needs.
    /// </summary>
    List<Vector3> points = new List<Vector3>();

    Vector3 initialPoint;

    Vector3 deathPoint;

    /// <summary>
    /// Forward (z) speed forced during Spurt, in place of the input's z.
    /// </summary>
    float spurtSpeed = 10;

    /// <summary>
    /// reviveSpurtTime is used by startTheSprint and blockSpurtTime when a broken block carries
    /// godBUFF; spurtTime holds whichever one awakenIng will wait.
    /// </summary>
    float reviveSpurtTime = 2;

    float blockSpurtTime = 5;

    float spurtTime;

    int _snakeLife;
    public int snakeLife
    {
        get
        {
            return _snakeLife;
        }
        // Every change, including recycle's reset to 0, also rewrites the floating label.
        private set
        {
            _snakeLife = value;
            lifeText.text = _snakeLife.ToString();
        }
    }

    /// <summary>
    /// Caps the node count while life can go higher: with life 250 the snake still has 200 nodes,
    /// and the first 50 losses lower only the count, because removeNode drops a node only once life
    /// is below 200.
    /// </summary>
    int nodeMaxCount = 200;

    List<OS_SnakeNode> _nodeList;

    List<OS_SnakeNode> nodeList
    {
        get
        {
            if (_nodeList == null)
            {
                _nodeList = new List<OS_SnakeNode>();
            }
            return _nodeList;
        }
        set
        {
            _nodeList = value;
        }
    }

    /// <summary>
    /// Head, body and tail sprites in that order; resetNodeState gives node 0 the head and
    /// alternates the rest between body and tail (indices 1, 2, 1, 2 and so on).
    /// </summary>
    Sprite[] snakeSkin;

    float delayBetweenHits = 0.05f;

    float lastHitTime = 0;

    public bool canHit
    {
        get
        {
            // Reading this has a side effect: a true result restarts the 0.05 s real-time window,
            // so two checks inside one window give true and then false.
            if (Time.realtimeSinceStartup - lastHitTime >= delayBetweenHits)
            {
                lastHitTime = Time.realtimeSinceStartup;
                return true;
            }
            return false;
        }
    }

    bool _isAiControlled = true;
    public bool isAiControlled
    {
        get
        {
            return _isAiControlled;
        }
        set
        {
            _isAiControlled = value;
        }
    }

    SnakeState _snakeState;
    public SnakeState snakeState
    {
        get
        {
            return _snakeState;
        }
        private set
        {
            _snakeState = value;
            // Side effects run even when the value does not change, so setting Spurt again
            // restarts the timer with the current spurtTime.
            switch (_snakeState)
            {
                case SnakeState.Die:
                    // Die returns the nodes and the snake to their pools, then closes the trail
                    // and resets the player's speed flag.
                    recycle();
                    trail.closeTheTrail();
                    isFastSpeed = false;
                    break;
                case SnakeState.Spurt:
                    // Started by name so that it can be stopped by name; stopping first keeps a
                    // single spurt timer running.
                    StopCoroutine("awakenIng");
                    StartCoroutine("awakenIng");
                    break;
                case SnakeState.Normal:
                    break;
                case SnakeState.Giant:
                    break;
            }
        }
    }

    public bool isFallIntoTheAbyss;

    Vector3 abyssPoint;

    /// <summary>
    /// Real-time seconds a fall lasts before the snake dies.
    /// </summary>
    float fallIntervalTime = 2.0f;

    float fallTime;

    bool _magnetBUFF;
    bool magnetBUFF
    {
        get
        {
            return _magnetBUFF;
        }
        set
        {
            if (_magnetBUFF != value)
            {
                _magnetBUFF = value;
                magnetTm.gameObject.SetActive(_magnetBUFF);
                if (_magnetBUFF)
                {
                    // The end time uses real time, so changing Time.timeScale does not stretch the
                    // buff.
                    magnetBUFFEndTime = Time.realtimeSinceStartup + magnetBUFFDuration;
                }
            }
        }
    }

    float magnetBUFFDuration = 5;

    float magnetBUFFEndTime;

    /// <summary>
    /// Both isDeformation and isEnterPortal lock sideways motion in snakeMovement; isEnterPortal
    /// also silences PlayerMove and blocks a second portal entry.
    /// </summary>
    bool isDeformation;

    bool isEnterPortal;

    /// <summary>
    /// Decides which way the next portal leads; switchTheLevel flips it only after its wait.
    /// </summary>
    bool inTheBonusLevel;

    /// <summary>
    /// Head position on entering the bonus level; bonusToCommon later sends the snake back here.
    /// </summary>
    Vector3 portalPoint;

    public void initSnake(int skinId, Vector3 point, int initialLife, bool isAI = true)
    {
        isAiControlled = isAI;
        init(skinId, point, initialLife);
    }

    void init(int skinId, Vector3 point, int initialLife)
    {
        // The path is seeded with two copies of the start, so it holds a segment from the first
        // move onward.
        initialPoint = point;
        points.Clear();
        points.Add(point);
        points.Add(points[0]);
        loadSkin(skinId);
        // Adding life also spawns the nodes, up to nodeMaxCount.
        addLife(initialLife);
        snakeState = SnakeState.Normal;
    }

    public void startTheSprint()
    {
        superEvolution(reviveSpurtTime);
    }

    public void loadSkin(int skinId)
    {
        // Asset names come from the skin record's head, body and tail values converted to strings.
        SkinData skinData = DataManage.Manage.getTable<SkinData>().getData(skinId);
        snakeSkin = new Sprite[3];
        snakeSkin[0] = ResourcesManage.Manage.loadAsset<Sprite>("Skin", skinData.head.ToString());
        snakeSkin[1] = ResourcesManage.Manage.loadAsset<Sprite>("Skin", skinData.body.ToString());
        snakeSkin[2] = ResourcesManage.Manage.loadAsset<Sprite>("Skin", skinData.tail.ToString());
    }

    public void snakeMovement(Vector3 direction)
    {
        // While falling, input is ignored and the head sinks at the hole; once the fall time has
        // passed the snake dies and the rest of the update is skipped.
        if (isFallIntoTheAbyss)
        {
            onFallIntoTheAbyss(nodeList[0].transform);
            if (snakeState.Equals(SnakeState.Die)) return;
        }
        else
        {
            // Spurt replaces the forward speed with spurtSpeed but keeps the sideways input.
            direction.z = snakeState.Equals(SnakeState.Spurt) ? spurtSpeed : direction.z;
            if (isDeformation || isEnterPortal)
            {
                direction.x = 0;
            }
            nodeList[0].doMovement(direction);
        }

        lifeText.transform.position = new Vector3(headPoint.x, headPoint.y + 0.5f, headPoint.z);

        // More than 7 forward counts as fast, so a spurt at 10 turns the surprises effect on for
        // the player.
        isFastSpeed = direction.z > 7;

        // The newest point slides with the head, and a copy is pinned at index 1 once the head is
        // 0.1 or more from the previous pinned point; smaller steps only move points[0].
        if (points.Count > 0)
        {
            points[0] = headPoint;
            if (points.Count.Equals(1))
            {
                points.Add(points[0]);
            }
            else
            {
                Vector3 headStep = points[0] - points[1];
                if (headStep.sqrMagnitude >= trailResolution)
                {
                    points.Insert(1, points[0]);
                }
            }

            // Walks the path from the head backward and places node j each time spacingToCover is
            // used up, carrying leftover distance into the next segment. Example: spacing 0.5 over
            // segments of 0.3 then 0.4 puts node 1 at 0.2 into the second segment and carries 0.3
            // onward.
            int j = 1;
            float spacingToCover = getNodeSpacing();
            int i = 0;

            for (; i < points.Count - 1 && j < nodeList.Count; i++)
            {
                var p0 = points[i];
                var p1 = points[i + 1];
                var d = p1 - p0;
                float distToCover = d.magnitude;
                // Zero-length segments, such as the duplicated start, are skipped without changing
                // the carried spacing.
                if (distToCover > 0)
                {
                    Vector3 segmentDirection = (p1 - p0).normalized;
                    Vector3 pos = p0;
                    while (spacingToCover <= distToCover && j < nodeList.Count)
                    {
                        pos += segmentDirection * spacingToCover;
                        distToCover -= spacingToCover;
                        nodeList[j].transform.position = pos;
                        ++j;
                        spacingToCover = getNodeSpacing();
                    }
                    spacingToCover -= distToCover;
                }
            }

            // Nodes the path cannot reach yet, as right after spawning, are stacked on the oldest
            // point.
            var lastPos = points[points.Count - 1];
            for (int k = j; k < nodeList.Count; ++k)
            {
                nodeList[k].transform.position = lastPos;
            }

            // After the loop, i indexes the end point of the last segment used; ++i keeps that
            // point and removes everything older, so the path stays only as long as the nodes
            // need.
            ++i;
            if (i < points.Count)
            {
                points.RemoveRange(i, points.Count - i);
            }
        }

        // Only a player snake moving on normal ground reports its head position.
        if (!isAiControlled && !isFallIntoTheAbyss && !isEnterPortal)
        {
            EventDispatcher.Manage.Dispatch<Vector3>(EventKey.PlayerMove, headPoint);
        }
        // The magnet buff is updated from here, so its timer and sound are checked only while the
        // snake is being moved.
        releaseMagnetBUFF();
    }

    //获取节点的间隔
    float getNodeSpacing()
    {
        float spacing = nodeSpacing;
        //巨大时的节点间隔
        if (snakeState.Equals(SnakeState.Giant))
        {
            spacing = 1;
        }
        return spacing;
    }

    //碰撞食物
    public void collisionOfTheFood(int addHp)
    {
        if (!isAiControlled)
        {
            // Feedback is for the player only; the life is added for AI snakes too.
            EventDispatcher.Manage.Dispatch<int>(EventKey.FlyWord, addHp);
            EventDispatcher.Manage.Dispatch<int>(EventKey.UpDateEnergy, 5);
            EventDispatcher.Manage.Dispatch(EventKey.Pick_Food);
            SoundManager.Manage.playEffectById((int)SoundClip.Pickup);
        }
        addLife(addHp);
    }

    //碰撞到砖块
    public void collisionOfTheBlock(OS_Block block)
    {
        // In Normal the snake burns 1 hp per hit and pays one life for it; in any other state it
        // burns the block's full hp and loses nothing.
        int burnHp = snakeState.Equals(SnakeState.Normal) ? 1 : block.hp;

        var isBroken = block.doBurningTheLife(burnHp);

        // Only breaking a block flagged godBUFF can start a spurt.
        bool bAwaken = isBroken && block.godBUFF;

        if (isBroken && !isAiControlled)
        {
            SoundManager.Manage.playEffectById((int)SoundClip.Broken);
            SingleClass<VibratorManager>.Manage.playVibrator();
            EventDispatcher.Manage.Dispatch(EventKey.UpdateTaskCrashCube);
            EventDispatcher.Manage.Dispatch<int>(EventKey.UpDateEnergy, 5);
            if (snakeState.Equals(SnakeState.Spurt))
            {
                EventDispatcher.Manage.Dispatch(EventKey.UpdateTaskCrashCubeOnAwaken);
            }
        }

        if (!isAiControlled)
        {
            EventDispatcher.Manage.Dispatch<int>(EventKey.UpdatePlayerScore, burnHp);
        }

        if (snakeState.Equals(SnakeState.Normal))
        {
            removeNode(0);
        }

        // A spurt needs the snake to have survived this hit, and a Giant snake ignores it.
        if (snakeLife > 0 & bAwaken)
        {
            if (!snakeState.Equals(SnakeState.Giant))
            {
                superEvolution(blockSpurtTime);
            }
        }
    }

    //碰撞到尖刺
    public void collisionOfTheSpikeWeed()
    {
        if (snakeState.Equals(SnakeState.Normal))
        {
            // Removes half the life rounded up from the tail: life 7 removes 4 nodes, and since
            // each removeNode also takes a life, 3 remain.
            int removeCount = Mathf.CeilToInt(snakeLife * 0.5f);
            for (int i = 0; i < removeCount; i++)
            {
                removeNode(nodeList.Count - 1);
            }
        }
    }

    //碰撞石头
    public void collisionOfTheRockfall(OS_SnakeNode node)
    {
        if (snakeState.Equals(SnakeState.Normal))
        {
            // Cuts from the struck node to the tail: with 10 nodes and a hit on index 6, 4 nodes
            // and 4 lives are lost.
            int removeCount = nodeList.Count - nodeList.IndexOf(node);
            for (int i = 0; i < removeCount; i++)
            {
                removeNode(nodeList.Count - 1);
            }
        }
    }

    //碰撞深渊
    public void collisionOfTheHole(Vector3 pos)
    {
        // Giant snakes pass over holes.
        if (snakeState.Equals(SnakeState.Giant))
        {
            return;
        }

        // abyssPoint keeps the hole's x and z for the sinking head; deathPoint is the same spot at
        // y 0.1, which recycle reports when the player dies.
        abyssPoint = pos;
        pos.y = 0.1f;
        deathPoint = pos;
        fallTime = Time.realtimeSinceStartup;
        isFallIntoTheAbyss = true;
    }

    //掉入深渊
    void onFallIntoTheAbyss(Transform headTm)
    {
        // Each call puts the head 0.1 below its current height at the hole's x and z, so the
        // sinking speed depends on how often snakeMovement runs.
        abyssPoint.y = headTm.position.y;
        abyssPoint.y -= 0.1f;
        headTm.position = abyssPoint;
        if (Time.realtimeSinceStartup - fallTime > fallIntervalTime)
        {
            isFallIntoTheAbyss = false;
            snakeState = SnakeState.Die;
        }
    }

    //碰撞到玩家的蛇（AI）
    public int collisionOfTheSnakeNode(OS_SnakeNode node)
    {
        // Returns how many nodes this snake lost, which the hitting head adds as life; it is 0
        // when this snake is not Normal.
        int removeCount = 0;
        if (snakeState.Equals(SnakeState.Normal))
        {
            removeCount = nodeList.Count - nodeList.IndexOf(node);
            for (int i = 0; i < removeCount; i++)
            {
                removeNode(nodeList.Count - 1);
            }
        }
        return removeCount;
    }

    //碰撞磁铁
    public void collisionOfTheMagnet()
    {
        // Only a player snake that is not Giant gets the buff; picking it up again while active
        // does not extend it, because the setter acts only on a change.
        if (!isAiControlled)
        {
            if (!snakeState.Equals(SnakeState.Giant))
            {
                EventDispatcher.Manage.Dispatch(EventKey.Pick_Magnet);
                magnetBUFF = true;
            }
        }
    }

    //磁铁BUFF更新
    void releaseMagnetBUFF()
    {
        if (magnetBUFF)
        {
            // Starts the sound again whenever it has ended while the buff lasts.
            if (!SoundManager.Manage.clipIsPlayIng((int)SoundClip.Magnet))
            {
                SoundManager.Manage.playEffectById((int)SoundClip.Magnet);
            }

            magnetTm.position = headPoint;
            EventDispatcher.Manage.Dispatch<Vector3>(EventKey.BUFF_Magnet, headPoint);
            if (Time.realtimeSinceStartup > magnetBUFFEndTime)
            {
                magnetBUFF = false;
            }
        }
    }

    //碰撞到炸弹
    public void collisionOfTheBomb()
    {
        if (!isAiControlled)
        {
            // Sends the head's z truncated to an int.
            EventDispatcher.Manage.Dispatch<int>(EventKey.BUFF_Bomb, (int)headPoint.z);
            EventDispatcher.Manage.Dispatch(EventKey.Pick_Bomb);
            SoundManager.Manage.playEffectById((int)SoundClip.Bomb);
        }
    }

    //碰撞到传送门
    public void collisionOfThePortal()
    {
        // isEnterPortal blocks re-entry while a switch is running, because every node that reaches
        // the portal calls this.
        if (!isAiControlled && !isEnterPortal)
        {
            if (inTheBonusLevel)
            {
                bonusToCommon();
            }
            else
            {
                commonToBonus();
            }
        }
    }

    //普通关卡->奖励关卡
    void commonToBonus()
    {
        // Remembers where the player left the normal level before the bonus level is created.
        portalPoint = headPoint;
        var nextPoint = OS_MapManager.Manage.creationBonusLevel();

        StartCoroutine(switchTheLevel(nextPoint));
    }

    //奖励关卡-》普通关卡
    void bonusToCommon()
    {
        StartCoroutine(switchTheLevel(portalPoint));
    }

    IEnumerator switchTheLevel(Vector3 point)
    {
        lifeText.gameObject.SetActive(false);
        isEnterPortal = true;
        // Waits as long as the body takes to pass at the forward speed, with a minimum of 0.5 s, so
        // the body can file into the portal before everything is moved.
        float nodeLag = nodeList.Count * getNodeSpacing() / OS_MainSnake.Manage.currentFSpeed;
        // Example: 20 nodes at spacing 0.5 and speed 5 wait 2 s, while 4 nodes would give 0.4 s,
        // which is raised to 0.5.
        nodeLag = Mathf.Max(nodeLag, 0.5f);
        yield return new WaitForSeconds(nodeLag);
        // All nodes are moved onto the one point and shown again, undoing the hiding each node did
        // as it entered the portal.
        nodeList.ForEach((node) =>
        {
            node.transform.position = point;
            node.setNodeActive(true);
        });
        lifeText.gameObject.SetActive(true);
        isEnterPortal = false;
        inTheBonusLevel = !inTheBonusLevel;
        EventDispatcher.Manage.Dispatch(EventKey.ResetCameraPos);
        // ClearBonusLevel is sent only on the way back to the normal level.
        if (inTheBonusLevel == false)
        {
            EventDispatcher.Manage.Dispatch(EventKey.ClearBonusLevel);
        }
    }

    //获取新增的生命
    public void addLife(int newLife)
    {
        // Life is raised first because addNode sizes the body from the new value.
        snakeLife += newLife;
        if (!isAiControlled)
        {
            EventDispatcher.Manage.Dispatch<int>(EventKey.UpdateTaskMaxLife, snakeLife);
        }
        addNode();
    }

    //蛇身添加节点
    void addNode()
    {
        // Example: life 5 with 3 nodes spawns 2 more; with life 250 spawning stops at 200 nodes.
        var maxNode = Mathf.Min(snakeLife, nodeMaxCount);
        if (nodeList.Count < maxNode)
        {
            for (int i = nodeList.Count; i < maxNode; i++)
            {
                OS_SnakeNode node = OS_SnakeNodePool.Manager.createObject(0);
                node.transform.SetParent(transform);
                // The first node starts at the spawn point, and later ones start on the current
                // tail until the path walk moves them out.
                if (i.Equals(0))
                {
                    node.transform.position = initialPoint;
                }
                else
                {
                    node.transform.position = nodeList[nodeList.Count - 1].transform.position;
                }
                node.init(this);
                nodeList.Add(node);
            }
            // Re-skins every node so that the head and the alternating body sprites match the new
            // indices.
            resetNodeState();
        }
    }

    //蛇身移除节点
    void removeNode(int removeIndex)
    {

        // With no life left the call does nothing, so a removal loop that runs past zero stops
        // here.
        if (snakeLife <= 0)
        {
            return;
        }
        snakeLife--;

        // Above the cap only the count drops, because the node count is still held at
        // nodeMaxCount.
        if (snakeLife < nodeMaxCount)
        {
            OS_SnakeNode node = nodeList[removeIndex];

            removeNodeFromTheList(node);

            //蛇的头部掉落后需要做处理
            if (node.nodeState.Equals(SnakeNodeState.Head))
            {
                //记录死亡点
                deathPoint = node.transform.position;
                // The next node becomes the head. The scan keeps pointNum at the last path point
                // still ahead of it toward the lost head, stopping at the first point level with
                // or behind it. Example: points 0 to 2 ahead and 3 behind give pointNum 2, so
                // entries 0 and 1 are removed and entry 2 becomes the new head.
                if (nodeList.Count > 0)
                {
                    var point = headPoint;
                    var difference = deathPoint - point;
                    var direction = difference.normalized;
                    var pointNum = 0;
                    for (int k = 0; k < points.Count; k++)
                    {
                        var offset = point - points[k];
                        if (Vector3.Dot(offset, direction) >= 0)
                        {
                            break;
                        }
                        pointNum = k;
                    }

                    //points设置为删除节点之前的轨迹
                    points.RemoveRange(0, pointNum);
                    //point设置为第一个留下的节点的位置
                    point.x = deathPoint.x;
                    // The new head takes the lost head's x, so the snake keeps its lane, while y
                    // and z come from the node that moved up.
                    headPoint = point;
                    //把头部位置设置为轨迹的第一个点
                    points[0] = point;
                }
            }
            // Runs for any removed index so that sprites follow the new positions; with life at 0
            // it ends in Die instead.
            resetNodeState();
        }
    }

    //安全清除节点
    void removeNodeFromTheList(OS_SnakeNode node)
    {
        // Only a node still in the list is recycled, so this method never returns the same node to
        // the pool twice.
        if (nodeList.Contains(node))
        {
            nodeList.Remove(node);
            node.recycle();
        }
    }

    //重置节点状态
    public void resetNodeState()
    {
        if (snakeLife > 0)
        {
            int skinIndex = 0;
            for (int i = 0; i < nodeList.Count; i++)
            {
                nodeList[i].setState(i.Equals(0) ? SnakeNodeState.Head : SnakeNodeState.Body, snakeSkin[skinIndex]);
                skinIndex += 1;
                skinIndex = skinIndex > 2 ? 1 : skinIndex;
            }
        }
        else
        {
            // Zero life always ends in death, which runs recycle through the state setter.
            snakeState = SnakeState.Die;
        }
    }

    //超级进化
    void superEvolution(float awakenTime)
    {
        // spurtTime is set before the state because the setter starts awakenIng, which reads it.
        spurtTime = awakenTime;
        snakeState = SnakeState.Spurt;
    }

    //苏醒状态
    IEnumerator awakenIng()
    {
        // After spurtTime seconds the trail closes and the state returns to Normal; setting Spurt
        // again or going Giant stops this coroutine by name first.
        if (!isAiControlled)
        {
            EventDispatcher.Manage.Dispatch(EventKey.UpdateTaskAwakenAmount);
        }

        // The trail's particle duration matches the wait.
        trail.playTheTrail(nodeList[0].transform, spurtTime);
        yield return new WaitForSeconds(spurtTime);
        trail.closeTheTrail();
        snakeState = SnakeState.Normal;
    }

    //拾取能量球
    public void energySprint(float sprintTime)
    {
        superEvolution(sprintTime);
    }

    //巨大化
    public void energyGiant(bool isGiant)
    {
        // Going giant cancels the magnet and any spurt, pulls the head's x into -1..1 (a head at
        // 2.3 moves to 1), and grows the snake over 0.5 s while sideways input is locked.
        if (isGiant)
        {
            magnetBUFF = false;
            StopCoroutine("awakenIng");
            Vector3 point = headPoint;
            point.x = Mathf.Clamp(point.x, -1, 1);
            headPoint = point;
            snakeState = SnakeState.Giant;
            isDeformation = true;
            StartCoroutine(deformation(new Vector3(0, 1, 0), new Vector3(5, 8, 1), () =>
            {
                isDeformation = false;
            }));
        }
        else
        {
            // The state stays Giant until the shrink finishes, so spacing 1 and the Giant checks
            // still hold during it.
            StartCoroutine(deformation(Vector3.zero, Vector3.one, () =>
            {
                snakeState = SnakeState.Normal;
            }));
        }
    }

    //造型改变
    IEnumerator deformation(Vector3 targetPos, Vector3 scale, Action callBack = null)
    {
        lifeText.gameObject.SetActive(false);
        // Moving the root moves every child node with it; the giant form lifts the root to y 1.
        transform.position = targetPos;
        float dur = 0;
        float time = 0.5f;
        Vector3 startScale = transform.localScale;
        // dur / time can pass 1 on the last frame, but Vector3.Lerp clamps it, so the scale ends
        // exactly on the target.
        while (dur <= time)
        {
            dur += Time.deltaTime;
            transform.localScale = Vector3.Lerp(startScale, scale, dur / time);
            yield return new WaitForEndOfFrame();
        }
        // The label is a child, so its local scale is divided by the root's x scale to keep its
        // world size: at a root x of 5 it becomes 0.02.
        var lifeTextScale = Vector3.one * 0.1f;
        lifeTextScale /= transform.localScale.x;
        lifeText.transform.localScale = lifeTextScale;
        lifeText.gameObject.SetActive(true);
        if (callBack != null) callBack();
    }

    /// <summary>
    /// The guard keeps the Die side effects from running a second time.
    /// </summary>
    public void robotSetToDie()
    {
        if (!snakeState.Equals(SnakeState.Die))
        {
            snakeState = SnakeState.Die;
        }
    }

    //掉落自己的叶子
    public override void recycle()
    {
        // A player death reports deathPoint, which is set by the last hole hit or the last head
        // loss.
        if (isAiControlled)
        {
            EventDispatcher.Manage.Dispatch<OS_Snake>(EventKey.RobotDie, this);
        }
        else
        {
            SoundManager.Manage.playEffectById((int)SoundClip.Die);
            EventDispatcher.Manage.Dispatch<Vector3>(EventKey.UpdatePlayerDiePoint, deathPoint);
            EventDispatcher.Manage.Dispatch(EventKey.PlayerDie);
        }

        // Walks backward so that removing entries does not skip any.
        for (int i = nodeList.Count - 1; i >= 0; i--)
        {
            removeNodeFromTheList(nodeList[i]);
        }
        nodeList.Clear();
        snakeLife = 0;
        transform.position = Vector3.zero;
        transform.localScale = Vector3.one;
        // Hands the snake itself back to its pool after resetting its transform.
        OS_SnakePool.Manager.doObjectDie(this);
    }
}
