/*
 * Drives the walking levels end to end. Tiles are placed by grid position and she is put on one;
 * tapping a tile, or an object bound to a tile, is expected to walk her there over the fewest
 * tiles. Routes can include slopes and jumps between tiles that meet only on screen under the
 * isometric camera. Other facts check what walking tells the rotating pieces, how a level starts
 * depending on PlayerPrefs flags, and the triggers that give powder, show road or load the next
 * scene by name.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>W: the levels with PlayerControl, GameLogic and BasicCube.</summary>
public class WalkTests : Level
{
    /// <summary>Steps frames until she stops, listing the tiles she stood on on the way.</summary>
    static List<string> WalkedTiles(PlayerControl player)
    {
        // The expected lists leave out her starting tile, so only the tiles entered after the tap
        // appear.
        List<string> passed = new List<string>();
        RunUntil(() =>
        {
            // Contains keeps each name once, in first-seen order, so a tile she stands on for many
            // frames, or returns to later, is listed only once.
            if (!passed.Contains(player.currentCube.name)) passed.Add(player.currentCube.name);
            return !Walking(player);
        });
        return passed;
    }

    /// <summary>
    /// She starts on b. a is one step toward -z, slope sits one up and one across from a, and top
    /// lies beyond slope at the same height. The route to top is expected to be a, slope, top.
    /// Tapping her own tile or the unconnected far tile is expected not to start a walk.
    /// </summary>
    [Fact]
    public void W1_TapWalksTheFewestTilesOverSlopesAndStandsOnTheFace()
    {
        IsoCamera();
        BasicCube a = Tile("a", 0, 0, 0), b = Tile("b", 0, 0, 1), slope = Tile("slope", 1, 1, 0), top = Tile("top", 2, 1, 0), far = Tile("far", 5, 0, 5);
        Tile("c", 0, 0, 2);
        slope.isTriangle = true;
        PlayerControl player = Heroine(b);
        Host.Step();

        Host.Tap(top.gameObject);
        Assert.True(Walking(player));
        Assert.Equal(new[] { "a", "slope", "top" }, WalkedTiles(player));
        Assert.Same(top.gameObject, player.currentCube);
        // She stands 0.7 above the tile's origin at y 1. That fits a face centre half a unit up
        // plus the 0.2 that ReachesAcrossTheGap adds to the face centre.
        Near(new Vector3(2, 1.7f, 0), player.transform.position);
        // Yaw 90 faces +x, the direction of her last step from slope to top.
        Near(90, player.transform.rotation.eulerAngles.y);
        // The tap is expected to leave a marker cloned from a prefab named point at the tapped
        // tile's face centre.
        Near(top.getFaceCenter(), GameObject.Find("point(Clone)").transform.position);

        Host.Tap(b.gameObject);
        RunUntil(() => !Walking(player));
        Near(new Vector3(0, 0.7f, 1), player.transform.position);
        // Yaw 0 faces +z, the direction of her last step from a to b.
        Assert.Equal(0, player.transform.rotation.eulerAngles.y);

        Host.Tap(b.gameObject);
        Assert.False(Walking(player));
        Host.Tap(far.gameObject);
        Assert.False(Walking(player));
        Assert.Same(b.gameObject, player.currentCube);
    }

    /// <summary>
    /// Four tiles form a square: a, b, c, d. Going from a to e through d takes two tiles, while
    /// going round through b and c would take four.
    /// </summary>
    [Fact]
    public void W1_ARouteOffALoopOfTilesTakesTheFewestTiles()
    {
        IsoCamera();
        BasicCube a = Tile("a", 0, 0, 0);
        Tile("b", 0, 0, 1);
        Tile("c", 1, 0, 1);
        Tile("d", 1, 0, 0);
        BasicCube e = Tile("e", 2, 0, 0);
        PlayerControl player = Heroine(a);
        Host.Step();
        Host.Tap(e.gameObject);
        Assert.Equal(new[] { "d", "e" }, WalkedTiles(player));
    }

    /// <summary>Tile B only meets tile A on screen; the extra tiles are added before the tap.</summary>
    bool ReachesAcrossTheGap(params Vector3[] extra)
    {
        // Reset clears the scene, so each call starts fresh and the fact can call this several
        // times.
        Host.Reset();
        IsoCamera();
        BasicCube a = Tile("A", 0, 0, 0), b = Tile("B", -1, 1, 0);
        foreach (Vector3 at in extra)
        {
            Tile("extra " + at, at.x, at.y, at.z);
        }
        PlayerControl player = Heroine(a);
        Host.Step();
        Host.Tap(b.gameObject);
        RunUntil(() => !Walking(player));
        // Returns false without the height check when she ends anywhere other than B, so the
        // caller can assert either outcome.
        if (player.currentCube != b.gameObject)
        {
            return false;
        }
        Near(b.getFaceCenter() + new Vector3(0, 0.2f, 0), player.transform.position);
        return true;
    }

    [Fact]
    public void W2_TilesThatMeetOnScreenAreJoinedByAJump()
    {
        // With no extra tiles the jump to B is expected to work; an extra tile at either of these
        // spots is expected to prevent it.
        Assert.True(ReachesAcrossTheGap());
        Assert.False(ReachesAcrossTheGap(new Vector3(-1, 1, -1)));
        Assert.False(ReachesAcrossTheGap(new Vector3(0, 0, 1)));
    }

    /// <summary>
    /// The four trigger objects sit high above the road, each bound to a different tile.
    /// </summary>
    [Fact]
    public void W3_BoundTapsWalkToTheBoundTile()
    {
        IsoCamera();
        BasicCube[] road = { Tile("a", 0, 0, 0), Tile("b", 0, 0, 1), Tile("c", 0, 0, 2), Tile("d", 0, 0, 3), Tile("e", 0, 0, 4) };
        PlayerControl player = Heroine(road[0]);
        Add<RoadStandbyTrigger>("standby", 0, 10, 0).bindCube = road[4];
        Add<EndPoint>("end", 0, 10, 0).bindCube = road[1];
        Add<DoorTrigger>("door", 0, 10, 0).bindCube = road[3];
        Add<TriggerAction>("trigger", 0, 10, 0).bindCube = road[2];
        Host.Step();
        // The order 4, 1, 3, 2 means each walk starts from the tile the previous tap left her on,
        // never from its own target.
        foreach ((string name, int tile) in new[] { ("standby", 4), ("end", 1), ("door", 3), ("trigger", 2) })
        {
            Host.Tap(GameObject.Find(name));
            RunUntil(() => !Walking(player));
            Assert.Same(road[tile].gameObject, player.currentCube);
        }
    }

    [Fact]
    public void W4_WalkingTellsTheRotatingPiecesHerTile()
    {
        IsoCamera();
        // The checks below depend on which of these two named tiles she is standing on; their
        // positions only put them in a row with a.
        BasicCube a = Tile("a", 0, 0, 0), rotateRoad = Tile("Cube (61)", 0, 0, 1), q2Road = Tile("Cube (5)", 0, 0, 2);
        PlayerControl player = Heroine(a);
        GameObject stone = Obj("stone");
        Renderer stoneRenderer = stone.AddComponent<Renderer>();
        player.touchMoveControl = stone.AddComponent<TouchMove>();
        player.touchMoveControl.jointer = Obj("jointer");
        player.touchMoveControl.zhuzi = Obj("zhuzi");
        player.rotateControl = Add<RotateAction>("rotate");
        player.rotateControl.bashou = Obj("rotate handle");
        player.rotateControl.xuanzhuanJointer = Obj("rotate jointer");
        player.q2rotateControl = Add<Q2RotateAction>("q2");
        player.q2rotateControl.bashou = Obj("q2 handle");
        player.q2rotateControl.xuanzhuanJointer = Obj("q2 jointer");
        player.q2rotateControl.rightCube = Obj("right");
        Host.Step();

        Host.Tap(q2Road.gameObject);
        RunUntil(() => player.currentCube == rotateRoad.gameObject);
        // On Cube (61) the stone is expected to turn grey, the rotate handle to hide and the q2
        // handle to show.
        Assert.Equal(Color.gray, stoneRenderer.material.GetColor("_Color"));
        Assert.False(player.rotateControl.bashou.activeSelf);
        Assert.True(player.q2rotateControl.bashou.activeSelf);
        RunUntil(() => player.currentCube == q2Road.gameObject);
        // On Cube (5) the stone gets a different colour and the two handles swap back.
        Assert.Equal(new Color(101 / 255f, 147 / 255f, 77 / 255f), stoneRenderer.material.GetColor("_Color"));
        Assert.True(player.rotateControl.bashou.activeSelf);
        Assert.False(player.q2rotateControl.bashou.activeSelf);
    }

    /// <summary>
    /// With no powder flag set, the first frame is expected to put her 0.2 above a's face, tint her
    /// body renderer 0.8 grey and show the 章节 object.
    /// </summary>
    [Fact]
    public void W5_TheLevelStartsOnCurrentCubeGreyWithoutPowder()
    {
        IsoCamera();
        BasicCube a = Tile("a", 0, 0, 0);
        PlayerControl player = Heroine(a);
        GameObject body = Obj("body");
        body.transform.SetParent(player.transform);
        Renderer renderer = body.AddComponent<Renderer>();
        player.zhangjie = Obj("章节");
        player.zhangjie.SetActive(false);
        Host.Step();
        Near(a.getFaceCenter() + new Vector3(0, 0.2f, 0), player.transform.position);
        Assert.Equal(new Color(0.8f, 0.8f, 0.8f), renderer.material.GetColor("_Color"));
        Assert.True(player.zhangjie.activeSelf);
    }

    /// <summary>
    /// The scene is reset under the name mitu Q2 with both flags set. Although she is placed on
    /// Cube (9), the first frame is expected to move her to Cube (20), facing 180 (toward -z, where
    /// the other tiles lie), with 章节 hidden.
    /// </summary>
    [Fact]
    public void W5_BackFromTheMishiSheStartsOnCube20AndWalksToCube8()
    {
        Host.Reset("mitu Q2");
        PlayerPrefs.SetInt("isFromMishi", 1);
        PlayerPrefs.SetInt("hasPowder", 1);
        IsoCamera();
        BasicCube start = Tile("Cube (20)", 0, 0, 0), via = Tile("Cube (9)", 0, 0, -1), end = Tile("Cube (8)", 0, 0, -2);
        PlayerControl player = Heroine(via);
        player.zhangjie = Obj("章节");
        GameObject door = Obj("传送门");
        Host.Step();
        Assert.Same(start.gameObject, player.currentCube);
        Near(180, player.transform.rotation.eulerAngles.y);
        Assert.False(player.zhangjie.activeSelf);
        // isFromMishi is expected to be cleared between 0.45 and 0.55 s.
        Host.Run(0.45f);
        Assert.Equal(1, PlayerPrefs.GetInt("isFromMishi"));
        Host.Run(0.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("isFromMishi"));
        // Unity's bool conversion of a destroyed Object is false; the portal is expected to exist
        // at this point and be gone by 1.05 s.
        Assert.True(door);
        Host.Run(0.5f);
        Assert.False(door);
        RunUntil(() => !Walking(player));
        Assert.Same(end.gameObject, player.currentCube);
    }

    /// <summary>
    /// The ball starts at x 3 and is expected to cover about 1.2 units toward her in 0.2 s. After
    /// it is gone, both flags are set and her animation plays, and about three seconds later the
    /// active scene becomes mitu Q2.
    /// </summary>
    [Fact]
    public void W6_TheMoonBallFliesToHerAndGivesThePowder()
    {
        IsoCamera();
        PlayerControl player = Heroine(Tile("a", 0, 0, 0));
        Animation animation = player.gameObject.AddComponent<Animation>();
        Body("moon_ball", 3, 0.7f, 0).AddComponent<MoonBallMove>();
        Host.Step();
        Host.Run(0.2f);
        Near(new Vector3(1.8f, 0.7f, 0), GameObject.Find("moon_ball").transform.position, 0.15f);
        RunUntil(() => GameObject.Find("moon_ball") == null, 1);
        Assert.True(animation.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("hasPowder"));
        Assert.Equal(1, PlayerPrefs.GetInt("isFromMishi"));
        Host.Run(2.9f);
        Assert.Equal("", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Host.Run(0.2f);
        Assert.Equal("mitu Q2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// With hasPowder set, 公主 entering the trigger is expected to play MoveDown and its sound.
    /// ShowRoad then activates hideRoad and the hidden tile and links them into the path.
    /// </summary>
    [Fact]
    public void W9_TriggerActionSinksWithPowderAndShowRoadShowsAndLinksTheRoadOnce()
    {
        PlayerPrefs.SetInt("hasPowder", 1);
        IsoCamera();
        BasicCube a = Tile("a", 0, 0, 0), hidden = Tile("hidden", 0, 0, 1);
        hidden.gameObject.SetActive(false);
        PlayerControl player = Heroine(a);
        GameObject trigger = Body("trigger", 5, 0, 5);
        Animation animation = trigger.AddComponent<Animation>();
        TriggerAction action = trigger.AddComponent<TriggerAction>();
        action.hideRoad = Obj("hideRoad");
        action.hideRoad.SetActive(false);
        action.roadCube = hidden.gameObject;
        action.game = player.gameObject;
        Host.Step();
        Body("公主", 5, 0, 5, true);
        Host.Step();
        Assert.True(animation.IsPlaying("MoveDown"));
        Assert.True(trigger.GetComponent<AudioSource>().isPlaying);

        action.ShowRoad();
        Assert.True(action.hideRoad.activeSelf);
        Assert.True(hidden.gameObject.activeSelf);
        // Edge node 1 of a is expected to connect to the hidden tile, one unit along +z.
        Assert.Same(hidden, a.getEdgeNodeList()[1].connectEdge.belongCube);
        hidden.gameObject.SetActive(false);
        // After the tile is hidden again, a second ShowRoad is expected to leave it hidden, so the
        // road is shown only once.
        action.ShowRoad();
        Assert.False(hidden.gameObject.activeSelf);
    }

    /// <summary>
    /// A body that is not named 公主 is hidden on entry without ending the level. 公主 entering is also
    /// hidden, but it starts the mask animation and saves the rotate cube's yaw under AngleY. The
    /// scene is then expected to change to mitu Q1-1 between 1.45 and 1.55 s later.
    /// </summary>
    [Fact]
    public void W10_TheDoorEndsTheLevelForHerAndHidesAnythingElse()
    {
        GameObject door = Body("door", 0, 0, 0);
        DoorTrigger trigger = door.AddComponent<DoorTrigger>();
        trigger.endMask = Obj("mask");
        Animation mask = trigger.endMask.AddComponent<Animation>();
        trigger.rotateCube = Obj("rotate");
        trigger.rotateCube.transform.rotation = Quaternion.Euler(0, 90, 0);
        GameObject stray = Body("stray", 0, 0, 0, true);
        Host.Step();
        Assert.False(stray.activeSelf);
        Assert.False(mask.isPlaying);

        GameObject heroine = Body("公主", 0, 0, 0, true);
        Host.Step();
        Assert.False(heroine.activeSelf);
        Assert.True(mask.isPlaying);
        // Stores the 90 degree yaw that the rotate cube was given above.
        Near(90, PlayerPrefs.GetFloat("AngleY"));
        Host.Run(1.45f);
        Assert.Equal("", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Host.Run(0.1f);
        Assert.Equal("mitu Q1-1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
