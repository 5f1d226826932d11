/*
 * Drives the common walking level through Host: each test builds tiles and the heroine with
 * Level's helpers, taps objects or runs game time, then checks where CommonPlayerControl ends up
 * and which CommonBasicCube flags are set. Road fills the shared fields a to d and player, and the
 * tests that call it read them afterwards; the other tests assign or declare their own. Walking
 * reads the Animator state, so RunUntil(() => !Walking(player)) is the usual wait for a walk to
 * end, failing after ten seconds of game time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>C: the levels with CommonPlayerControl and CommonBasicCube.</summary>
public class CommonWalkTests : Level
{
    CommonBasicCube a, b, c, d;
    CommonPlayerControl player;

    /// <summary>A straight road of four tiles along z, the heroine on the first.</summary>
    void Road()
    {
        IsoCamera();
        a = CommonTile("a", 0, 0, 0);
        b = CommonTile("b", 0, 0, 1);
        c = CommonTile("c", 0, 0, 2);
        d = CommonTile("d", 0, 0, 3);
        player = CommonHeroine(a);
        // One frame lets the new components start before anything is tapped or run.
        Host.Step();
    }

    [Fact]
    public void C1_TapWalksToTheTile()
    {
        Road();
        Host.Tap(d.gameObject);
        RunUntil(() => !Walking(player));
        Assert.Same(d.gameObject, player.currentCube);
        // A tile's face centre plus CommonUtil.upDelta is where a standing heroine is expected in
        // these tests.
        Near(d.getFaceCenter() + CommonUtil.upDelta, player.transform.position);
        // c lies between a and d, so it must be marked as part of the route.
        Assert.True(c.isOnPath);
    }

    [Fact]
    public void C1_ATileWithAnotherOnTopIsBlockedAndNeitherPassedNorReached()
    {
        Road();
        // top sits on c at y 1, so after initPath rebuilds the route data only c should read as
        // blocked.
        CommonBasicCube top = CommonTile("top", 0, 1, 2);
        player.initPath();
        Assert.True(c.isBlocked);
        Assert.False(top.isBlocked);
        Assert.False(b.isBlocked);
        // Walks are tried to d, past c, and to c itself; in neither may the heroine ever stand on
        // c, checked on every frame of the wait.
        foreach (CommonBasicCube target in new[] { d, c })
        {
            Host.Tap(target.gameObject);
            RunUntil(() =>
            {
                Assert.NotSame(c.gameObject, player.currentCube);
                return !Walking(player);
            });
        }
    }

    [Fact]
    public void C1_ARouteOffALoopOfTilesTakesTheFewestTiles()
    {
        // From a(0,0,0) to e(2,0,0) the route a-d-e takes three tiles while a-b-c-d-e takes five,
        // so only d should be on the path.
        IsoCamera();
        a = CommonTile("a", 0, 0, 0);
        b = CommonTile("b", 0, 0, 1);
        c = CommonTile("c", 1, 0, 1);
        d = CommonTile("d", 1, 0, 0);
        CommonBasicCube e = CommonTile("e", 2, 0, 0);
        player = CommonHeroine(a);
        Host.Step();
        Host.Tap(e.gameObject);
        Assert.True(d.isOnPath);
        Assert.False(b.isOnPath || c.isOnPath);
        RunUntil(() => !Walking(player));
        Assert.Same(e.gameObject, player.currentCube);
    }

    [Fact]
    public void C1_AMovedTileOfTheRouteMakesItReplan()
    {
        Road();
        Host.Tap(d.gameObject);
        // d is moved mid-walk, and the change is then reported through OnCubeTransformChange on
        // the cube and OnPathChange on the player.
        Host.Run(0.3f);
        d.transform.position = new Vector3(1, 0, 2);
        d.OnCubeTransformChange();
        player.OnPathChange(new[] { d });
        RunUntil(() => !Walking(player));
        Assert.Same(d.gameObject, player.currentCube);
        // The top face of a unit cube at (1,0,2) is at y 0.5, which is d's new face centre.
        Near(new Vector3(1, 0.5f, 2) + CommonUtil.upDelta, player.transform.position);
    }

    [Fact]
    public void C1_ItStopsOnItsTileWhenTheNextHasMoved()
    {
        Road();
        Host.Tap(d.gameObject);
        Host.Run(0.1f);
        // Lifting c one unit 0.1 s into the walk breaks the route past b, so the heroine should
        // halt on b.
        c.transform.position += Vector3.up;
        RunUntil(() => !Walking(player));
        Assert.Same(b.gameObject, player.currentCube);
        Near(b.getFaceCenter() + CommonUtil.upDelta, player.transform.position);
    }

    [Fact]
    public void C1_InitDestCubeWalksThereHalfASecondAfterStartAndStopWalkStops()
    {
        IsoCamera();
        a = CommonTile("a", 0, 0, 0);
        b = CommonTile("b", 0, 0, 1);
        c = CommonTile("c", 0, 0, 2);
        player = CommonHeroine(a);
        player.initDestCube = c.gameObject;
        // At 0.4 s the walk to initDestCube has not begun; by 0.6 s it has.
        Host.Run(0.4f);
        Assert.False(Walking(player));
        Host.Run(0.2f);
        Assert.True(Walking(player));
        Host.Run(0.3f);
        // After StopWalk the position read here must hold for a further second.
        player.StopWalk();
        Vector3 stoppedAt = player.transform.position;
        Host.Run(1);
        Assert.False(Walking(player));
        Assert.Equal(stoppedAt, player.transform.position);
    }

    [Fact]
    public void C2_StayingInTheHoleTransmitsAndLeavingEarlierCancels()
    {
        Road();
        GameObject hole = Body("hole", 0, 1, 0);
        HoleTransmit transmit = hole.AddComponent<HoleTransmit>();
        transmit.targetCube = c.gameObject;
        transmit.targetOutCube = d.gameObject;

        // The hole sits over a, where the heroine stands, and is moved away after 0.1 s, so 0.6 s
        // in she is still on a.
        Host.Run(0.1f);
        hole.transform.position = new Vector3(5, 5, 5);
        Host.Run(0.5f);
        Assert.Same(a.gameObject, player.currentCube);

        hole.transform.position = new Vector3(0, 1, 0);
        Host.Step();
        // With the hole back and a second rigid body placed at it, she is on targetCube c within
        // 0.32 s and then walks on to targetOutCube d.
        Body("box", 0, 1, 0, true);
        Host.Run(0.32f);
        Near(c.getFaceCenter() + CommonUtil.upDelta, player.transform.position);
        RunUntil(() => player.currentCube == d.gameObject && !Walking(player));
    }

    [Fact]
    public void C3_CreateACubePlacesAMagicCubeThatFallsAndTakesItBack()
    {
        IsoCamera();
        a = CommonTile("a", 0, 0, 0);
        Text text = Add<Text>("显示魔方Text");
        GameObject magic = Prefab("magic");
        magic.tag = "RoadCube";
        magic.AddComponent<CommonBasicCube>();
        magic.AddComponent<MagicCubeAction>();
        player = CommonHeroine(a);
        player.magicCube = magic;
        Host.Step();

        // The first call places a clone of magicCube at (0,1,1) and sets the text to 收回; the clone
        // holds for 0.45 s and has dropped one unit by about 1.05 s.
        player.CreateACube();
        Assert.Equal("收回", text.text);
        GameObject placed = GameObject.Find("magic(Clone)");
        Assert.Equal(new Vector3(0, 1, 1), placed.transform.position);
        Host.Run(0.45f);
        Assert.Equal(new Vector3(0, 1, 1), placed.transform.position);
        Host.Run(0.6f);
        Near(new Vector3(0, 0, 1), placed.transform.position);

        Host.Tap(placed);
        RunUntil(() => !Walking(player));
        // While she stands on the placed cube, the call leaves the cube in place and the text
        // unchanged.
        player.CreateACube();
        Assert.Equal("收回", text.text);
        Host.Step();
        Assert.True(placed);

        Host.Tap(a.gameObject);
        RunUntil(() => !Walking(player));
        // Back on a, the call sets the text to 放置 and removes the cube; Destroy takes effect at
        // the end of a frame, hence the step before checking, and a destroyed object converts to
        // false.
        player.CreateACube();
        Assert.Equal("放置", text.text);
        Host.Step();
        Assert.False(placed);
    }

    [Fact]
    public void C3_MagicCubeStaysWhenARoadTileIsBelow()
    {
        // With a road tile directly below, the magic cube is expected not to move at all in 1.5 s.
        CommonTile("below", 0, 0, 0);
        GameObject magic = Body("magic", 0, 1, 0);
        magic.AddComponent<CommonBasicCube>();
        magic.AddComponent<MagicCubeAction>();
        Host.Run(1.5f);
        Assert.Equal(new Vector3(0, 1, 0), magic.transform.position);
    }
}
