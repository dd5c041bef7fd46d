// A round's jobs that need more than the screen shows: props, rivals and skills, played in the
// started game of this process by clicks and drags.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The "Game" collection runs these tests one after another and never in parallel with other
/// classes in it, so only one of them drives the started game at a time.
/// </summary>
[Collection("Game")]
public class InRoundTests
{
    /// <summary>
    /// The fixture is requested but not kept. Asking for it makes xUnit build it before the first
    /// test, and the tests then reach the game through GameFixture's static members.
    /// </summary>
    public InRoundTests(GameFixture game)
    {
    }

    /// <summary>
    /// Signed distance along the track from the player's head to the piece. A piece at z 50 with
    /// the head at z 42 gives 8, and a negative value means the head has passed it.
    /// </summary>
    private static float ahead(Component piece)
    {
        return piece.transform.position.z - GameFixture.player.headPoint.z;
    }

    [Fact]
    public void magnetPullsFoodAndBombClearsBlocksAhead()
    {
        OS_MainSnake main = BaseManage<OS_MainSnake>.Manage;
        bool magnet = false, bomb = false;
        // Rounds go on until both a bomb pickup and a magnet pickup have been checked, at most 40.
        // Each flag is set only where its assertions had something to check.
        for (int round = 0; round < 40 && !(magnet && bomb); round++)
        {
            GameFixture.playRound(() =>
            {
                for (int tick = 0; tick < 600 && GameFixture.running; tick++)
                {
                    Host.run(0.1f);
                    GameFixture.dodgeHolesAndHinders();
                    // The candidate must lie 6 to 14 ahead in one of the three middle lanes (x
                    // from -1 to 1), which leaves room to steer onto it. Once the round has ended,
                    // no search is made and prop stays null.
                    OS_Prop prop = !GameFixture.running ? null : GameFixture.under<OS_Prop>("OSGame/GameProps").FirstOrDefault(p => ahead(p) > 6 && ahead(p) < 14 && Math.Abs(p.transform.position.x) <= 1);
                    if (prop == null)
                    {
                        continue;
                    }
                    float propZ = prop.transform.position.z;
                    // A prop whose sprite is Buff_1 is handled as the bomb; every other prop is
                    // handled as a magnet.
                    bool isBomb = prop.transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite.name == "Buff_1";
                    // Food lying 2 to 8 past the prop is what a magnet picked there would have to
                    // pull.
                    OS_Food food = foodOnTrack().FirstOrDefault(f => f.transform.position.z > propZ + 2 && f.transform.position.z < propZ + 8);
                    // A magnet picked while one is on does not start its five seconds again.
                    Transform worn = GameFixture.player.transform.Find("Magnet(Clone)");
                    // The prop is passed by when it is a bomb with no block in the 10 units after
                    // it. It is also passed by when it is a magnet with no such food or with a
                    // magnet already worn, since then nothing would show its effect.
                    if (isBomb ? !blocksOnTrack().Any(b => b.Item2 >= propZ && b.Item2 < propZ + 10) : food == null || (worn != null && worn.gameObject.activeSelf))
                    {
                        continue;
                    }
                    GameFixture.steerTo(prop.transform.position.x);
                    // Both counters are read before the approach, and a pickup shows as their sum
                    // changing.
                    int bombs = main.pickBombCount, magnets = main.pickMagnetCount;
                    List<Tuple<OS_Block, float>> blocks = null;
                    // The approach ends on a pickup, on the round's end, once the prop is more
                    // than 1 behind the head, or after 300 steps.
                    for (int i = 0; i < 300 && GameFixture.running && main.pickBombCount + main.pickMagnetCount == bombs + magnets && ahead(prop) > -1; i++)
                    {
                        // The blocks are read before each step. After the loop, the list therefore
                        // holds them as they were in the frame before the bomb was taken,
                        // including those it then hides.
                        blocks = blocksOnTrack();
                        Host.step();
                    }
                    if (GameFixture.running && main.pickBombCount > bombs)
                    {
                        // The head's z is cut to a whole number, and blocks 0 to 10 ahead of it
                        // must be hidden while those 11 or more ahead stay. With the head at 30.7,
                        // z is 30, so a block at 40 is cleared and one at 41 is not.
                        int z = (int)GameFixture.player.headPoint.z;
                        var inReach = blocks.Where(b => b.Item2 - z >= 0 && b.Item2 - z < 11).ToList();
                        Assert.All(inReach, b => Assert.False(b.Item1.gameObject.activeSelf));
                        Assert.All(blocks.Where(b => b.Item2 - z >= 11), b => Assert.True(b.Item1.gameObject.activeSelf));
                        // A bomb counts only when a block was actually in reach, so an empty check
                        // does not end the search.
                        bomb |= inReach.Count > 0;
                    }
                    else if (GameFixture.running && main.pickMagnetCount > magnets)
                    {
                        // The magnet's five seconds are timed from here.
                        float pickedAt = Host.gameTime;
                        Transform magnetTm = GameFixture.player.transform.Find("Magnet(Clone)");
                        Assert.True(magnetTm.gameObject.activeSelf);
                        // The food lies in the lane beside the snake, so only the magnet can pull it in.
                        Vector3 foodAt = food.transform.position;
                        // The snake moves one lane toward the middle of the food's lane: food at x
                        // 0 puts it on 1, food at 2 puts it on 1, and food at -1 puts it on 0.
                        GameFixture.steerTo(foodAt.x == 0 ? 1 : foodAt.x - Math.Sign(foodAt.x));
                        // Waiting stops when the food is gone, when the head is 1 past it, or 4.5
                        // seconds after the pickup, before the magnet wears off.
                        while (GameFixture.running && food.gameObject.activeSelf && GameFixture.player.headPoint.z < foodAt.z + 1 && Host.gameTime < pickedAt + 4.5f)
                        {
                            Host.step();
                        }
                        Host.run(0.1f);
                        // The food is judged only where the head came within 1 of its z; a round
                        // that ended short of it proves nothing.
                        if (GameFixture.running && GameFixture.player.headPoint.z > foodAt.z - 1)
                        {
                            // Pulled, or eaten (and maybe placed again by a new segment): not where it lay.
                            Assert.True(!food.gameObject.activeSelf || !food.transform.position.Equals(foodAt));
                            magnet = true;
                        }
                        // The clock runs to 5.3 seconds after the pickup, just past the magnet's
                        // five. The magnet must then be off, unless the round ended or a later
                        // magnet was picked, which raises the count past magnets + 1.
                        Host.run(pickedAt + 5.3f - Host.gameTime);
                        Assert.True(!GameFixture.running || main.pickMagnetCount > magnets + 1 || !magnetTm.gameObject.activeSelf);
                    }
                    // The snake returns to the middle lane before looking for the next prop.
                    GameFixture.steerTo(0);
                }
            });
        }
        Assert.True(magnet);
        Assert.True(bomb);
    }

    [Fact]
    public void foodShowsTheValueItScores()
    {
        // Classic has no skill, so nothing sets the shown value again after the food is placed.
        Host.click("Bottom/ShopBtn");
        Host.click("Content/Item");
        Host.click("OS_WShop(Clone)/CloseBtn");
        GameFixture.playRound(() =>
        {
            // Eight seconds in, the track has streamed food ahead of the snake to check.
            Host.run(8);
            Assert.NotEmpty(foodOnTrack());
            // Each food shows its score less 100000, so a score of 100005 must read "5".
            Assert.All(foodOnTrack(), food => Assert.Equal(food.score - 100000 + "", food.transform.Find("Life").GetComponent<TextMesh>().text));
        });
    }

    /// <summary>
    /// Collects the food listed in every map under OSGame/GameMap into a list fixed at the time of
    /// the call.
    /// </summary>
    private static IEnumerable<OS_Food> foodOnTrack()
    {
        return GameFixture.under<OS_Map>("OSGame/GameMap").SelectMany(map => map.mapObjList.OfType<OS_Food>()).ToList();
    }

    /// <summary>
    /// Pairs each block with its z at the time of the call, so a block can be judged by where it
    /// was even after it is hidden or moved.
    /// </summary>
    private static List<Tuple<OS_Block, float>> blocksOnTrack()
    {
        return GameFixture.under<OS_Map>("OSGame/GameMap").SelectMany(map => map.mapObjList.OfType<OS_Block>())
            .Select(b => Tuple.Create(b, b.transform.position.z)).ToList();
    }

    [Fact]
    public void eachSkillFiresWhenTheBarIsFull()
    {
        // The camera is checked to follow the head while the bar fills and to change height and
        // pitch for the giant.
        Transform camera = GameObject.Find("OSGame/GameCamera").transform;
        // Each skin brings its own skill, as the cases below check: 2 spurts, 3 turns giant and 4
        // doubles the food's values.
        foreach (int skin in new[] { 2, 3, 4 })
        {
            Host.click("Bottom/ShopBtn");
            // The skin's item is the child at the skin number less one among the shop's Content
            // children. It is picked by invoking its button's onClick directly.
            GameObject.Find("OSGame/GameCanvas/GameWindow/OS_WShop(Clone)/Scroll View/Viewport/Content").transform.GetChild(skin - 1).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Host.click("OS_WShop(Clone)/CloseBtn");
            bool fired = false;
            // A round can end before the bar is full: then the next one tries again.
            for (int round = 0; round < 5 && !fired; round++)
            {
                GameFixture.playRound(() =>
                {
                    // The Shade stays up while the skill bar fills. The loop below waits for it to
                    // go, and firing the skill brings it back.
                    GameObject shade = GameObject.Find("OSGame/GameCanvas/Battle/Skill(Clone)/Shade");
                    for (int tick = 0; tick < 600 && GameFixture.running && shade.activeSelf; tick++)
                    {
                        Host.run(0.1f);
                        GameFixture.dodgeHolesAndHinders();
                        // The camera must stay within 1 of a point 6 behind the head.
                        Assert.True(!GameFixture.running || Math.Abs(camera.position.z - GameFixture.player.headPoint.z + 6) < 1);
                    }
                    if (!GameFixture.running)
                    {
                        return;
                    }
                    // Each food's shown value and position are taken before firing, to compare
                    // with the doubling and its undoing.
                    Dictionary<OS_Food, Tuple<string, Vector3>> food = foodOnTrack().ToDictionary(f => f, f => Tuple.Create(f.transform.Find("Life").GetComponent<TextMesh>().text, f.transform.position));
                    float z = GameFixture.player.headPoint.z;
                    // Skin 3's skill fires by clicking its icon, and the other skills fire by a
                    // short drag.
                    if (skin == 3)
                    {
                        Assert.True(Host.click("Skill(Clone)/Icon"));
                    }
                    else
                    {
                        Host.drag(0, 60, 0.02f);
                    }
                    // Once the skill has fired, no further round is played for this skin.
                    fired = true;
                    Assert.True(shade.activeSelf);
                    switch (skin)
                    {
                        case 2:
                            Assert.Equal(SnakeState.Spurt, GameFixture.player.snakeState);
                            Host.run(0.5f);
                            // About 5 at the spurt's 10 a second, less what a block it breaks pushes back; a
                            // run goes below 3 in that time.
                            Assert.InRange(GameFixture.player.headPoint.z - z, 4, 7);
                            Host.run(2);
                            // Over: back to Normal, or Die where the spurt ran into a hole.
                            Assert.NotEqual(SnakeState.Spurt, GameFixture.player.snakeState);
                            break;
                        case 3:
                            Dictionary<OS_Hinder, Vector3> hinders = GameFixture.under<OS_Map>("OSGame/GameMap").SelectMany(map => map.mapObjList.OfType<OS_Hinder>()).ToDictionary(h => h, h => h.transform.position);
                            // After 1.1 seconds the growth is done: the snake is at scale 8 and
                            // the camera is raised to height 10 at pitch 40.
                            Host.run(1.1f);
                            Assert.Equal(SnakeState.Giant, GameFixture.player.snakeState);
                            Assert.Equal(8, GameFixture.player.transform.localScale.y, 1);
                            Assert.Equal(10, camera.position.y, 1);
                            Assert.Equal(40, camera.localEulerAngles.x, 1);
                            Host.run(3.5f);
                            // A broken hinder goes back to the pool, where a new segment may take it again; a giant
                            // pushed up out of a block it grew into passes over them.
                            List<OS_Hinder> passed = hinders.Keys.Where(h => hinders[h].z < GameFixture.player.headPoint.z - 1).ToList();
                            Assert.True(passed.Count == 0 || GameFixture.player.headPoint.y > 1 || passed.Any(h => !h.gameObject.activeSelf || !h.transform.position.Equals(hinders[h])));
                            // At 6.1 seconds in all, the giant is over and the camera is back at
                            // pitch 25.
                            Host.run(1.5f);
                            Assert.Equal(SnakeState.Normal, GameFixture.player.snakeState);
                            Assert.Equal(25, camera.localEulerAngles.x, 1);
                            break;
                        case 4:
                            // Each food still shown reads twice its earlier value, so "7" becomes
                            // "14".
                            Assert.All(food.Where(f => f.Key.gameObject.activeSelf), f => Assert.Equal(2 * int.Parse(f.Value.Item1) + "", f.Key.transform.Find("Life").GetComponent<TextMesh>().text));
                            // After 10.2 seconds the doubling has ended.
                            Host.run(10.2f);
                            // Only food still where it was: a new segment may have reused a pooled one.
                            Assert.All(food.Where(f => f.Key.gameObject.activeSelf && f.Key.transform.position.Equals(f.Value.Item2)), f => Assert.Equal(f.Value.Item1, f.Key.transform.Find("Life").GetComponent<TextMesh>().text));
                            break;
                    }
                });
            }
            Assert.True(fired);
        }
    }

    [Fact]
    public void aRivalSpawnsSteersIsDroppedAndTradesSegments()
    {
        // Each flag needs its own chance in a round, so rounds go on, at most 24, until all three
        // have been seen.
        bool traded = false, dropped = false, steered = false;
        for (int round = 0; round < 24 && !(traded && dropped && steered); round++)
        {
            GameFixture.playRound(() =>
            {
                HashSet<float> lanes = new HashSet<float>();
                // A rival must appear 10 to 20 seconds after the round's start, which is taken
                // here.
                float entered = Host.gameTime;
                OS_Snake rival = null;
                int playerLife = 0, rivalLife = 0;
                float gap = 0;
                for (int tick = 0; tick < 3000 && GameFixture.running; tick++)
                {
                    Host.step();
                    if (!GameFixture.running)
                    {
                        break;
                    }
                    if (rival == null)
                    {
                        // The first AI snake still alive is followed until it goes.
                        rival = GameFixture.under<OS_Snake>("OSGame/GameSnake").FirstOrDefault(snake => snake.isAiControlled && snake.snakeLife > 0);
                        if (rival == null)
                        {
                            continue;
                        }
                        Assert.InRange(Host.gameTime - entered, 10, 20);
                        // The rival starts with 20 to 29 life.
                        Assert.InRange(rival.snakeLife, 20, 29);
                        playerLife = GameFixture.player.snakeLife;
                        rivalLife = rival.snakeLife;
                    }
                    if (!rival.gameObject.activeSelf || rival.snakeLife == 0)
                    {
                        // The gap is a frame old: the rival goes once it is over 20.
                        dropped |= gap > 19.5f;
                        return;
                    }
                    int playerGain = GameFixture.player.snakeLife - playerLife, rivalGain = rival.snakeLife - rivalLife;
                    // A trade is a step where one snake gains what the other loses, such as the
                    // player gaining 3 and the rival losing 3.
                    if (playerGain != 0 && playerGain == -rivalGain)
                    {
                        traded = true;
                    }
                    playerLife = GameFixture.player.snakeLife;
                    rivalLife = rival.snakeLife;
                    // The rival's x is rounded to the nearest lane, so 0.6 counts as lane 1 and
                    // -0.4 as lane 0. Two lanes seen means the rival has steered.
                    lanes.Add(Mathf.FloorToInt(rival.headPoint.x + 0.5f));
                    steered |= lanes.Count > 1;
                    // The gap is the larger of two distances: how far the rival's tail lies beyond
                    // 20 ahead of the player's head, and how far the player's tail lies ahead of
                    // the rival's. A rival tail at z 70 with the head at z 48 gives 2.
                    gap = Math.Max(rival.tailPoint.z - GameFixture.player.headPoint.z - 20, GameFixture.player.tailPoint.z - rival.tailPoint.z);
                    // Steering and dodging happen only on every fifth step, while life and gap are
                    // read on every step.
                    if (tick % 5 == 0)
                    {
                        float ahead = rival.tailPoint.z - GameFixture.player.headPoint.z;
                        // The player chases the rival's tail only before a trade and only while
                        // that tail lies 0 to 10 ahead.
                        if (!traded && ahead > 0 && ahead < 10)
                        {
                            GameFixture.steerTo(rival.tailPoint.x);
                        }
                        GameFixture.dodgeHolesAndHinders();
                    }
                }
            });
        }
        Assert.True(traded);
        Assert.True(dropped);
        Assert.True(steered);
    }
    [Fact]
    public void blockColourFollowsItsHp()
    {
        GameFixture.playRound(() =>
        {
            // Single fails the test unless exactly one lane-0 block with itemNumber 0 stands at z
            // 42.
            OS_Block block = GameFixture.under<OS_Map>("OSGame/GameMap").SelectMany(map => map.mapObjList.OfType<OS_Block>())
                .Single(b => b.itemNumber == 0 && b.transform.position.x == 0 && b.transform.position.z == 42);
            MeshRenderer model = block.transform.Find("Model").GetComponent<MeshRenderer>();
            // At 12 to 16 hp the block has material "1", and once worn down to 8 or less it must
            // have material "0".
            Assert.InRange(block.hp, 12, 16);
            Assert.Equal("1", model.sharedMaterial.name);
            // The loop also stops after 1000 steps or at the round's end, even if the hp never
            // fell.
            for (int i = 0; i < 1000 && GameFixture.running && block.hp > 8; i++)
            {
                Host.step();
            }
            Assert.Equal("0", model.sharedMaterial.name);
        });
    }
}
