/*
 * Exercises the components that react when something stands on them, with one xUnit fact per
 * component. Each fact builds a small scene from the Level helpers, advances simulated time with
 * Host.Step and Host.Run, then checks positions, rotations, active flags and which animation clips
 * are playing. Timings are bracketed: a check just before a moment and another just after it pin
 * that event to a narrow window, such as Run(1.45f) then Run(0.1f) for about 1.5 seconds.
 */
using UnityEngine;
using Xunit;

/// <summary>S: the things that react to stepping on them.</summary>
public class StepTests : Level
{
    /// <summary>
    /// Creates an object named mask that carries an Animation; the end-scene checks look for its
    /// EndScene clip, and S8 finds the object again by that name.
    /// </summary>
    static Animation Mask()
    {
        return Obj("mask").AddComponent<Animation>();
    }

    /// <summary>
    /// The three tiles lie in a row along z with the lift in the middle. Tapping the far tile is
    /// expected to stop her on the lift, which then rises one unit; once she is put back on its
    /// face, it is expected to go back down.
    /// </summary>
    [Fact]
    public void S1_DownUpMoveActionStopsHerAndMovesUpThenDown()
    {
        IsoCamera();
        CommonBasicCube a = CommonTile("a", 0, 0, 0), lift = CommonTile("lift", 0, 0, 1), c = CommonTile("c", 0, 0, 2);
        lift.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        lift.gameObject.AddComponent<DownUpMoveAction>();
        CommonPlayerControl player = CommonHeroine(a);
        Host.Step();
        Host.Tap(c.gameObject);
        RunUntil(() => !Walking(player));
        Assert.Same(lift.gameObject, player.currentCube);
        // 1.05 s leaves a margin over one second for the lift's origin to reach y 1.
        Host.Run(1.05f);
        Near(new Vector3(0, 1, 1), lift.transform.position);

        // Puts her back on the lift's top face, at the face centre plus CommonUtil.upDelta, so the
        // second phase starts with her standing there.
        player.transform.position = lift.getFaceCenter() + CommonUtil.upDelta;
        Host.Run(1.1f);
        Near(new Vector3(0, 0, 1), lift.transform.position);
    }

    /// <summary>
    /// The bridge at x 3 is the parent of part at x 4, one unit out along x. A 90 degree yaw turns
    /// that local offset (1, 0, 0) into (0, 0, -1), so part is expected at (3, 0, -1).
    /// </summary>
    [Fact]
    public void S2_TriggerRoadRotateStopsHerAndTurnsTheRoad()
    {
        IsoCamera();
        CommonBasicCube turn = CommonTile("turn", 0, 0, 0);
        turn.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        GameObject bridge = Obj("bridge", 3, 0, 0);
        CommonBasicCube part = CommonTile("part", 4, 0, 0);
        part.transform.SetParent(bridge.transform);
        TriggerRoadRotate rotate = turn.gameObject.AddComponent<TriggerRoadRotate>();
        rotate.targetRotateObj = bridge;
        rotate.rotateEulerAngles = new Vector3(0, 90, 0);
        CommonHeroine(turn);
        // The edge nodes are read once before the turn; after it, node 0 is expected at (2.5, 0.5,
        // -1), half a unit off the part's new centre in x and y.
        part.getEdgeNodeList();
        Host.Step();
        Host.Run(1);
        // At one second the yaw should be near 45 degrees, within one degree, and near 90 after
        // 2.05 s, so the turn is expected to run across about two seconds.
        Near(45, bridge.transform.rotation.eulerAngles.y, 1);
        Host.Run(1.05f);
        Near(90, bridge.transform.rotation.eulerAngles.y);
        Near(new Vector3(3, 0, -1), part.transform.position);
        Near(new Vector3(2.5f, 0.5f, -1), part.getEdgeNodeList()[0].position);
    }

    /// <summary>
    /// After one frame the rider is expected to be parented to the raft. Moving the raft by 0.5 in
    /// z then moves the rider to (0, 0.5, 0.5) with no further frame, and moving the rider away
    /// clears the parent on the next step.
    /// </summary>
    [Fact]
    public void S3_SyncPlayerMoveCarriesWhatEntersAndLetsGoOnExit()
    {
        GameObject raft = Body("raft", 0, 0, 0);
        raft.AddComponent<SyncPlayerMove>();
        GameObject rider = Body("rider", 0, 0.5f, 0, true);
        Host.Step();
        Assert.Same(raft.transform, rider.transform.parent);
        raft.transform.position = new Vector3(0, 0, 0.5f);
        Near(new Vector3(0, 0.5f, 0.5f), rider.transform.position);
        rider.transform.position = new Vector3(5, 0, 0);
        Host.Step();
        Assert.Null(rider.transform.parent);
    }

    /// <summary>
    /// The island at z 5 is expected at y -1 after one second and at y -2 two seconds later. The
    /// boat leaving and coming back in between is expected not to change that end point.
    /// </summary>
    [Fact]
    public void S4_OffShoreHideCubeSinksTheTargetOnce()
    {
        GameObject shore = Body("shore", 0, 0, 0);
        OffShoreHideCube hide = shore.AddComponent<OffShoreHideCube>();
        hide.target = Obj("island", 0, 0, 5);
        GameObject boat = Body("boat", 0, 0, 0, true);
        Host.Step();
        Host.Run(1);
        Near(new Vector3(0, -1, 5), hide.target.transform.position, 0.05f);
        boat.transform.position = new Vector3(5, 5, 5);
        Host.Step();
        boat.transform.position = Vector3.zero;
        Host.Run(2);
        Near(new Vector3(0, -2, 5), hide.target.transform.position);
    }

    /// <summary>
    /// The camera is expected to rise 0.5 in the first second and a full unit by 2.1 s, while the
    /// king stays at the origin until after 1.9 s and reaches y 1 later. Her leaving and
    /// re-entering must not move either one again.
    /// </summary>
    [Fact]
    public void S5_KingRisesAfterTheCameraAndWaves()
    {
        CameraAction cameraAction = IsoCamera().gameObject.AddComponent<CameraAction>();
        Vector3 cameraAt = cameraAction.transform.position;
        GameObject king = Body("king", 0, 0, 0);
        king.AddComponent<KingAction>().cameraAction = cameraAction;
        Animation kingAnimation = king.AddComponent<Animation>();
        GameObject heroine = Body("公主", 0, 0, 0, true);
        Host.Run(1);
        Near(cameraAt + new Vector3(0, 0.5f, 0), cameraAction.transform.position, 0.02f);
        Host.Run(0.9f);
        // Still at zero at 1.9 s, so the king's rise is expected to start only after the camera's.
        Assert.Equal(Vector3.zero, king.transform.position);
        Host.Run(0.2f);
        Near(cameraAt + Vector3.up, cameraAction.transform.position);
        Host.Run(2);
        Near(new Vector3(0, 1, 0), king.transform.position, 0.02f);
        heroine.transform.position = new Vector3(5, 5, 5);
        Host.Step();
        heroine.transform.position = new Vector3(0, 1, 0);
        Host.Run(2.5f);
        Near(cameraAt + Vector3.up, cameraAction.transform.position);
        Near(new Vector3(0, 1, 0), king.transform.position, 0.02f);

        king.GetComponent<KingAction>().WaveTruncheon();
        // WaveTruncheon is expected to play the clip guowang2 on the king's own Animation.
        Assert.True(kingAnimation.IsPlaying("guowang2"));
        GameObject truncheon = Obj("权杖");
        Animation truncheonAnimation = truncheon.AddComponent<Animation>();
        // Wave is expected to play a clip with the same name as the object it is on.
        truncheon.AddComponent<QuanZhangAction>().Wave();
        Assert.True(truncheonAnimation.IsPlaying("权杖"));
    }

    /// <summary>
    /// A frame with nobody on the spot leaves the hint hidden. Only a body named 公主 arriving,
    /// followed by a frame, is expected to activate it.
    /// </summary>
    [Fact]
    public void S6_ShowHintShowsTheHintOnEntry()
    {
        GameObject hint = Obj("hint");
        hint.SetActive(false);
        Body("spot", 0, 0, 0).AddComponent<ShowHint>().hint = hint;
        Host.Step();
        Assert.False(hint.activeSelf);
        Body("公主", 0, 0, 0, true);
        Host.Step();
        Assert.True(hint.activeSelf);
    }

    [Fact]
    public void S7_OnEnergyLightsUpAndFloatAnimEndsTheScene()
    {
        GameObject crystal = Body("crystal", 0, 0, 0);
        Animation animation = crystal.AddComponent<Animation>();
        Renderer renderer = crystal.AddComponent<Renderer>();
        OnEnergy energy = crystal.AddComponent<OnEnergy>();
        energy.mask = Mask().gameObject;
        Host.Step();
        Body("ball", 0, 0, 0, true);
        Host.Step();
        // On entry the crystal is expected to play CrystalUp, set the _Color of its material and
        // start an AudioSource.
        Assert.True(animation.IsPlaying("CrystalUp"));
        Assert.Equal(new Color(0, 0.8941176f, 1f), renderer.material.GetColor("_Color"));
        Assert.True(crystal.GetComponent<AudioSource>().isPlaying);

        // FloatAnim plays CrystalFloat and is expected to start EndScene on the mask between 1.45
        // and 1.55 s later.
        energy.FloatAnim();
        Assert.True(animation.IsPlaying("CrystalFloat"));
        Host.Run(1.45f);
        Assert.False(energy.mask.GetComponent<Animation>().IsPlaying("EndScene"));
        Host.Run(0.1f);
        Assert.True(energy.mask.GetComponent<Animation>().IsPlaying("EndScene"));
    }

    /// <summary>
    /// Here the ball is present before the first frame. The light-up clip and the sound start on
    /// entry, and the OnLightUp animation event starts the clock, with EndScene expected between
    /// 0.95 and 1.05 s after it.
    /// </summary>
    [Fact]
    public void S8_OnLightTowerLightsUpAndEndsTheSceneASecondLater()
    {
        GameObject tower = Body("tower", 0, 0, 0);
        Animation animation = tower.AddComponent<Animation>();
        tower.AddComponent<OnLightTower>().mask = Mask().gameObject;
        Body("ball", 0, 0, 0, true);
        Host.Step();
        Assert.True(animation.isPlaying);
        Assert.True(tower.GetComponent<AudioSource>().isPlaying);

        Host.AnimationEvent(tower, "OnLightUp");
        Host.Run(0.95f);
        Assert.False(GameObject.Find("mask").GetComponent<Animation>().IsPlaying("EndScene"));
        Host.Run(0.1f);
        Assert.True(GameObject.Find("mask").GetComponent<Animation>().IsPlaying("EndScene"));
    }

    /// <summary>
    /// Two PlayGameEnd instances are set up. The one at x 10 has an Animation and is expected to
    /// play it. The one at the origin has none and is expected to fade its _TintColor alpha, then
    /// send the cube to the player and start EndScene on the mask.
    /// </summary>
    [Fact]
    public void S9_PlayGameEndPlaysItsAnimationOrFadesAndSendsTheCubeToThePlayer()
    {
        GameObject withAnimation = Body("animated", 10, 0, 0);
        Animation animation = withAnimation.AddComponent<Animation>();
        withAnimation.AddComponent<PlayGameEnd>();
        Body("ball", 10, 0, 0, true);

        GameObject end = Body("end", 0, 0, 0);
        end.AddComponent<Renderer>().material.SetColor("_TintColor", new Color(1, 0.5f, 0.5f, 1));
        PlayGameEnd playGameEnd = end.AddComponent<PlayGameEnd>();
        playGameEnd.mask = Mask().gameObject;
        GameObject player = Obj("player", 0, 0, 4);
        playGameEnd.cubeAction = Add<GoToPlayer>("cube", 0, 2, 0);
        playGameEnd.cubeAction.player = player;
        Body("ball", 0, 0, 0, true);
        Host.Step();
        Assert.True(animation.isPlaying);

        Host.Run(1.5f);
        // Alpha starts at 1 and is near 0.5 at 1.5 s, so the fade is expected to be about halfway
        // done.
        Near(0.5f, end.GetComponent<Renderer>().material.GetColor("_TintColor").a, 0.02f);
        Host.Run(1.55f);
        // Only the red channel is compared: it should stay at 1 while alpha fades to 0.
        Assert.Equal(new Color(1, 0.5f, 0.5f, 0).r, end.GetComponent<Renderer>().material.GetColor("_TintColor").r);
        GoToPlayer cube = playGameEnd.cubeAction;
        Host.Run(1);
        // (0, 1, 2) is the midpoint between the cube's start at (0, 2, 0) and the player at (0, 0,
        // 4), so after one second the cube is expected halfway, within 0.2.
        Near(new Vector3(0, 1, 2), cube.transform.position, 0.2f);
        Host.Run(1.1f);
        // Unity's bool conversion of a destroyed Object is false, so this expects the cube to have
        // destroyed itself within those 1.1 s.
        Assert.False(cube);
        Assert.True(playGameEnd.mask.GetComponent<Animation>().IsPlaying("EndScene"));
    }
}
