/*
 * Checks the rules under the endless run either through the running game or by reaching private
 * fields and methods by name, through the Get helper and reflection. Most tests call Run first,
 * which starts a game, clicks start and waits a second, so StageManager holds its rings before
 * they are read. The pool test builds its own objects and never starts a game. Rings reads the
 * live m_Rings array on every call, so an array taken before a pass can be compared with one taken
 * after it.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Host.Scene;

/// <summary>Rules under the endless run, through the running game or called directly.</summary>
public class RunRulesTests : Played
{
    private StageManager Run()
    {
        Start();
        Do("click m_startBtn", "wait 1");
        return GameManager.StageManager;
    }

    private static Ring[] Rings() => (Ring[])Get(GameManager.StageManager, "m_Rings");

    [Fact]
    public void PassScoresOnePlusStreakAndCoinsWhileItLasts()
    {
        StageManager stage = Run();
        PlayerManager player = GameManager.PlayerManager;
        // A streak past 99 still scores; the combo shows 99.
        for (int i = 0; i < 101; i++)
        {
            player.PassRing(Rings()[0], PassRingState.perfect);
        }
        // score, coins, streak
        Assert.Equal((5252, 101, 101), (stage.CurrentScore, stage.GameCoin, Get(stage, "m_UninterruptedPerfectNum")));
        // A touch before a tootout pass scores only 1, adds no coin and resets the streak to 0.
        player.TouchRing();
        player.PassRing(Rings()[0], PassRingState.tootout);
        Assert.Equal((5253, 101, 0), (stage.CurrentScore, stage.GameCoin, Get(stage, "m_UninterruptedPerfectNum")));
    }

    /// <summary>
    /// Attached to the ball so that its first trigger contact throws; the test expects the host to
    /// print the component, the method and the exception.
    /// </summary>
    private class Throws : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D other) { throw new InvalidOperationException("thrown"); }
    }

    [Fact]
    public void AnExceptionFromAContactIsPrinted()
    {
        Run();
        GameManager.PlayerManager.player.gameObject.AddComponent<Throws>();
        Assert.Contains("exception: Throws.OnTriggerEnter2D: InvalidOperationException: thrown", Do("tap", "pass"));
    }

    [Fact]
    public void PassedRingGoesToThePoolNewRingAtTheEnd()
    {
        Run();
        Ring[] before = Rings();
        Do("pass");
        Ring[] after = Rings();
        // After a pass the array shifts left by one: the old second to fifth rings become the
        // first four, and a new ring fills the last slot.
        Assert.Equal(before.Skip(1), after.Take(4));
        // The new front ring's left collider is switched on, and the passed ring is marked dead.
        Assert.True(after[0].leftColliderTransform.gameObject.activeSelf && before[0].isDead);
        // The gap is the new last ring's x minus the old last ring's x and width, so the new ring
        // sits 2 to 4 units past the old one's right edge.
        Assert.InRange(after[4].transform.position.x - before[4].transform.position.x - before[4].width, 2f, 4f);

        // 3.1 seconds covers the 3 seconds of real time before the dead ring is pooled.
        Do("wait 3.1");
        // It grows towards 1.5 on scaled time (0.8) and is pooled after 3 s of real time.
        Assert.InRange(((Transform)Get(before[0], "m_ViewContainer")).localScale.x, 1.3f, 1.5f);
        // The dead ring is the next Ring_Small out of the pool, which shows that it went back
        // there.
        Assert.Same(before[0].transform, GameManager.pool.Spawn("Ring_Small"));
    }

    [Fact]
    public void BackgroundCellsThatLeaveOnTheLeftMoveToTheRight()
    {
        Run();
        Do("tap");
        BG_RunAndHide bg = (BG_RunAndHide)Get(GameManager.BorderManager, "m_TopDecorate");
        for (int i = 0; i < 12; i++)
        {
            // Each round passes a ring and lets the view scroll; afterwards no cell may lie wholly
            // left of m_LeftWall, so any cell that crossed it must have been moved.
            Do("pass", "wait 0.5");
            float left = (float)Get(bg, "m_LeftWall");
            Assert.All((Transform[])Get(bg, "m_Cell"), cell => Assert.True(cell.position.x + bg.cellSize.x >= left));
        }
    }

    [Fact]
    public void ReverseCeilingAndRingLeftBehindKill()
    {
        // Each death gets a fresh run, because the one before it ended in game over.
        foreach (string death in new[] { "reverse", "ceiling" })
        {
            Assert.False(Run().isGameOver);
            Do("tap", death);
            Assert.True(GameManager.StageManager.isGameOver, death);
        }

        StageManager stage = Run();
        Transform ball = GameManager.PlayerManager.player;
        Transform left = Rings()[0].leftColliderTransform;
        // The loop taps in 0.2 s steps until game over: while alive the ball is under 3.7 units
        // past the front ring's left collider, and at game over it is at least 3.5 past it.
        while (!stage.isGameOver)
        {
            Assert.True(ball.position.x - 3.5f < left.position.x + 0.2f);
            Do("tap", "wait 0.2");
        }
        Assert.True(ball.position.x - 3.5f >= left.position.x);
    }

    [Fact]
    public void DifficultyBandsByDistance()
    {
        StageManager stage = Run();
        // The method is private, so it is fetched by reflection and called with a distance.
        var check = typeof(StageManager).GetMethod("CheckProgressInUnlimitMode", BindingFlags.Instance | BindingFlags.NonPublic);
        // distance, levels, ring kinds, move and rotate speed ranges
        var bands = new (float, string, int, float, float, float, float)[]
        {
            (5, "0", 1, 0.01f, 0.01f, 0.1f, 0.1f), (50, "1", 1, 0.01f, 0.01f, 0.1f, 0.1f),
            (120, "123", 2, 0.01f, 0.01f, 0.1f, 0.1f), (260, "1234", 2, 0.014f, 0.026f, 0.29f, 0.86f),
            (400, "1234", 2, 0.018f, 0.026f, 0.48f, 0.86f), (540, "1234", 2, 0.022f, 0.03f, 1.05f, 1.05f),
            (680, "1234", 2, 0.022f, 0.034f, 1.05f, 1.24f), (5000, "1234", 2, 0.022f, 0.038f, 1.05f, 1.43f),
        };
        foreach (var (distance, levels, types, move0, move1, rotate0, rotate1) in bands)
        {
            // 400 calls per distance sample the random choices; the levels and ring kinds seen
            // must match the band exactly, and every speed must fall in its range, with 1e-4 slack
            // for float error.
            var details = Enumerable.Range(0, 400).Select(i => check.Invoke(stage, new object[] { distance })).ToArray();
            // Distinct levels are sorted and joined, so "123" means levels 1, 2 and 3 all came up
            // and no others did.
            Assert.Equal(levels, string.Concat(details.Select(d => Get(d, "level")).Distinct().OrderBy(l => l)));
            Assert.Equal(types, details.Select(d => Get(d, "ringType")).Distinct().Count());
            Assert.All(details, d => Assert.InRange((float)Get(d, "moveSpeed"), move0 - 1e-4f, move1 + 1e-4f));
            Assert.All(details, d => Assert.InRange((float)Get(d, "rotateSpeed"), rotate0 - 1e-4f, rotate1 + 1e-4f));
        }
    }

    [Fact]
    public void RingMovementPlacementAndLimits()
    {
        Run();
        Ring ring = Rings()[1];
        var movement = ring.GetComponent<RingMovement>();
        // Per level: stay, or 1 vertical, 2 horizontal, 4 rotate.
        int[][] types = { new[] { 0 }, new[] { 0 }, new[] { 0 }, new[] { 1, 2, 4 }, new[] { 5, 6 }, new[] { 7 } };
        for (int i = 0; i < 180; i++)
        {
            // i % 6 cycles levels 0 to 5, thirty times each.
            int level = i % 6;
            // Position and rotation are reset before each ChangeDifficult, so its offset and tilt
            // are measured from a known start.
            ring.transform.localPosition = new Vector3(10, 0, 0);
            ring.transform.localRotation = Quaternion.identity;
            movement.ChangeDifficult(level);
            Assert.Contains((int)movement.ringActionType, types[level]);
            // Small ring: offset up to 3 either way, tilt up to 45 degrees.
            float limit = level == 0 ? 0 : 1;
            Assert.InRange(ring.transform.localPosition.y, -3 * limit, 3 * limit);
            Assert.InRange(ring.transform.localEulerAngles.z, 0, 45.01f * limit);
        }

        movement.ChangeDifficult(0);
        // Type 7, the only one expected at level 5, is forced after a level 0 placement, with the
        // speeds set directly.
        movement.ringActionType = (RingActionType)7;
        movement.moveHorizontalSpeed = movement.moveVerticalSpeed = 0.05f;
        movement.rotateSpeed = 2;
        float[] low = { 9, 9, 99 }, high = { -9, -9, -99 };
        // 120 frames record the lowest and highest guide x, guide y and tilt; the starting values
        // 9 and -9 are overwritten on the first frame.
        for (int i = 0; i < 120; i++)
        {
            m_Game.Frames(1);
            float[] now = { ring.layer.localPosition.x, ring.layer.localPosition.y, ring.transform.localEulerAngles.z };
            low = low.Zip(now, Math.Min).ToArray();
            high = high.Zip(now, Math.Max).ToArray();
        }
        // Guide ends at -1 and 1; a small ring turns between 0 and 40 degrees.
        Assert.Equal(new[] { -1f, -1f, 0f, 1f, 1f, 40f }, low.Concat(high).Select(v => (float)Math.Round(v, 3)));
    }

    [Fact]
    public void RingDataIsClampedToItsRanges()
    {
        Run();
        // Each case sets three speeds and calls Init(false), which clamps them: 3, 1 and 0.1
        // become 2, 0.05 and 0.05, while 0.01, 0.001 and 0 become 0.1, 0.01 and 0.01.
        Ring ring = GameManager.pool.Spawn("Ring_Big").GetComponent<Ring>();
        foreach (float[] c in new[] { new[] { 3f, 1f, 0.1f, 2f, 0.05f, 0.05f }, new[] { 0.01f, 0.001f, 0f, 0.1f, 0.01f, 0.01f } })
        {
            ring.rotateSpeed = c[0];
            ring.moveHorizontalSpeed = c[1];
            ring.moveVerticalSpeed = c[2];
            ring.Init(false);
            Assert.Equal(c.Skip(3), new[] { ring.rotateSpeed, ring.moveHorizontalSpeed, ring.moveVerticalSpeed });
        }
    }

    /// <summary>
    /// Reads each item waiting in the pool from the private m_InPoolList.
    /// </summary>
    private static Transform[] InPool(PoolItemDetail d) => ((Array)Get(d, "m_InPoolList")).Cast<object>().Select(e => (Transform)Get(e, "item")).ToArray();

    [Fact]
    public void PoolPreloadSpawnAndReturn()
    {
        var layer = new GameObject("Layer").transform;
        var pool = new GameObject("Pool").AddComponent<SpawnPool>();
        var coins = new PoolItemDetail { prefab = new GameObject("Coin").transform, preLoadNum = 3, everyLoadNum = 2, delayLoadFrame = 2, parent = layer };
        pool.poolList = new[] { coins };
        pool.OnAwake();
        // Four Update calls leave 0, 2, 3 and 3 items: nothing at first, two at a time afterwards,
        // and it stops at preLoadNum.
        Assert.Equal(new[] { 0, 2, 3, 3 }, Enumerable.Range(0, 4).Select(i => { coins.Update(); return InPool(coins).Length; }).ToArray());

        Transform[] preloaded = InPool(coins);
        // Moving the item shows that Spawn resets its local position to zero.
        preloaded[0].localPosition = Vector3.one;
        Transform first = pool.Spawn("Coin");
        Assert.Same(preloaded[0], first);
        Assert.True(first.gameObject.activeSelf && first.localPosition == Vector3.zero && first.parent == layer);

        // Putting an item back deactivates it and adds it at the end of the list.
        pool.PutInPool(first, "Coin");
        Assert.False(first.gameObject.activeSelf);
        Assert.Same(first, InPool(coins).Last());
        // A name with no pool entry spawns null.
        Assert.Null(pool.Spawn("Gem"));

        // Three from the pool, then a new one.
        Transform extra = Enumerable.Range(0, 4).Select(i => pool.Spawn("Coin")).ToArray()[3];
        // The three pooled items go first, so the fourth Spawn makes a new object named after the
        // prefab under the same parent.
        Assert.True(InPool(coins).Length == 0 && !preloaded.Contains(extra) && extra.name == "Coin" && extra.parent == layer);
    }

    [Fact]
    public void TimeScaleAndGravityAreClamped()
    {
        Start();
        var body = GameManager.PlayerManager.player.GetComponent<Rigidbody2D>();
        // Set and kept: time scale, gravity scale (the ball's is its base 1.5 times it).
        foreach (var (time, timeKept, gravity, gravityKept) in new[] { (3f, 2f, 2f, 1.5f), (0.5f, 0.8f, 0.1f, 0.3f) })
        {
            // Out-of-range values are clamped as they are set: time 3 becomes 2 and 0.5 becomes
            // 0.8, and Time.timeScale follows; gravity 2 becomes 1.5 and 0.1 becomes 0.3.
            GameManager.StageManager.timeScale = time;
            GameManager.PlayerManager.gravityScale = gravity;
            Assert.Equal((timeKept, timeKept, gravityKept), (GameManager.StageManager.timeScale, Time.timeScale, GameManager.PlayerManager.gravityScale));
            // The body's gravity is 1.5 times the kept value, for example 2.25 for 1.5, compared
            // to 4 decimals.
            Assert.Equal(1.5f * gravityKept, body.gravityScale, 4);
        }
    }
}
