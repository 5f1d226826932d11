/*
 * Tests the movable puzzle pieces: sliding boat panels, DragCube blocks, RotateCube and
 * RelatedRotateCube wheels, RotateAction pillars, TouchMove and CustomMoveStone stones, and a
 * step-on listener. Input goes through Host pointer calls, usually via Level.Drag, which presses
 * on the object, moves the pointer to world offsets projected by the main camera one frame each,
 * then releases. Under TopCamera screen x is world x and screen y world z, while P2, P3 and P9 put
 * a camera on -z so screen angles match rotation about z. Tests then check snapped positions or
 * angles, bashou visibility, listener reactions and moved edge nodes.
 */
using UnityEngine;
using Xunit;

/// <summary>P: the pieces that are dragged, turned and slid.</summary>
public class PuzzleTests : Level
{
    /// <summary>
    /// Position of the first panel; the other panels and every expected slot are given relative to
    /// it.
    /// </summary>
    static readonly Vector3 slot0 = new Vector3(17.898235f, 1.8524146f, 13.095154f);

    /// <summary>
    /// Each panel is tagged SqureItem and shares one BuildBoat through zaochuanAction, whose boat
    /// should show once the panels are arranged.
    /// </summary>
    static TouchPanelMove Panel(string name, Vector3 at, BuildBoat build)
    {
        GameObject panel = Obj(name, at.x, at.y, at.z);
        panel.tag = "SqureItem";
        TouchPanelMove move = panel.AddComponent<TouchPanelMove>();
        move.zaochuanAction = build;
        return move;
    }

    [Fact]
    public void P8_APanelSlidesIntoAFreeSlotAndTheBoatIsBuilt()
    {
        BuildBoat build = Add<BuildBoat>("造船");
        build.boat = Obj("boat");
        build.boat.SetActive(false);
        // 船01 sits at slot0, 船03 one unit back in z and 船02 one unit right of 船03; the places they
        // slide into are slot0 + (0,0,-2) and slot0 + (1,0,0).
        Panel("船01", slot0, build);
        Panel("船03", slot0 + new Vector3(0, 0, -1), build);
        TouchPanelMove second = Panel("船02", slot0 + new Vector3(1, 0, -1), build);
        Host.Step();

        Host.Tap(GameObject.Find("船03"));
        // A tap slides 船03 into the place at -2 in z within 0.6 s, and a second tap slides it
        // back, neither building the boat.
        Host.Run(0.6f);
        Near(slot0 + new Vector3(0, 0, -2), GameObject.Find("船03").transform.position);
        Host.Tap(GameObject.Find("船03"));
        Host.Run(0.6f);
        Near(slot0 + new Vector3(0, 0, -1), GameObject.Find("船03").transform.position);
        Assert.False(build.boat.activeSelf);

        Host.Tap(second.gameObject);
        Host.Run(0.25f);
        // At 0.25 s 船02 is halfway, near z -0.5, on its way to slot0 + (1,0,0).
        Near(slot0 + new Vector3(1, 0, -0.5f), second.transform.position, 0.1f);
        // 船01 is tapped while 船02 is still moving; 船01 should stay at slot0, and the boat appears
        // only once 船02 has arrived.
        Host.Tap(GameObject.Find("船01"));
        Assert.False(build.boat.activeSelf);
        Host.Run(0.3f);
        Near(slot0 + new Vector3(1, 0, 0), second.transform.position);
        Near(slot0, GameObject.Find("船01").transform.position);
        Assert.True(build.boat.activeSelf);
    }

    [Fact]
    public void P1_DragCubeMovesWithinItsStepsSnapsAndTellsItsListeners()
    {
        TopCamera();
        CommonBasicCube a = CommonTile("a", 0, 0, 0), c = CommonTile("c", 0, 0, 2);
        GameObject block = Obj("block", 0, 0, 1);
        CommonBasicCube b = CommonTile("b", 0, 0, 1);
        b.transform.SetParent(block.transform);
        GameObject rotator = Obj("rotator");
        rotator.AddComponent<RotateListener>();
        DragCube drag = block.AddComponent<DragCube>();
        drag.moveDirection = new Vector3(1, 0, 0);
        drag.moveOfCubeNums = 2;
        drag.bashou = Obj("handle");
        drag.listeners = new[] { rotator };
        drag.player = CommonHeroine(a);
        Host.Step();
        // The path from a to c runs through b, which is a child of the dragged block.
        Host.Tap(c.gameObject);
        Assert.True(b.isOnPath);

        // A 1.3 unit pull snaps to a whole step, leaving the block at x 1 within moveOfCubeNums 2;
        // the rotator listener is expected at 45 degrees about z, b's first edge node at
        // (0.5,0.5,1), and b off the path.
        Drag(block, new Vector3(1.3f, 0, 0));
        Assert.Equal(new Vector3(1, 0, 1), block.transform.position);
        Near(45, rotator.transform.rotation.eulerAngles.z);
        Near(new Vector3(0.5f, 0.5f, 1), b.getEdgeNodeList()[0].position);
        Assert.False(b.isOnPath);

        // Pulling 5 back and then 5 forward clamps at the ends of the range, leaving the block at
        // x 2, two steps from where it started.
        Drag(block, new Vector3(-5, 0, 0), new Vector3(5, 0, 0));
        Assert.Equal(new Vector3(2, 0, 1), block.transform.position);
        drag.SetDisabled(true);
        Assert.False(drag.bashou.activeSelf);
        // Once disabled, the bashou is hidden and a drag leaves the block where it was.
        Drag(block, new Vector3(-1, 0, 0));
        Assert.Equal(new Vector3(2, 0, 1), block.transform.position);
    }

    [Fact]
    public void P1_OnPosChangeMovesTheCarrierThenResetsTheDragLimits()
    {
        TopCamera();
        SimpleMoveAction carrier = Add<SimpleMoveAction>("carrier");
        carrier.direction = new Vector3(1, 0, 0);
        carrier.moveNums = 3;
        GameObject block = Obj("block");
        block.transform.SetParent(carrier.transform);
        DragCube drag = block.AddComponent<DragCube>();
        drag.moveDirection = new Vector3(1, 0, 0);
        drag.moveOfCubeNums = 2;
        drag.listeners = new GameObject[0];
        block.AddComponent<OnPosChange>().moveObj = carrier;
        Host.Step();
        // The button press starts the carrier, which moves 3 units along x and arrives within 3.1
        // s.
        block.GetComponent<OnPosChange>().OnBtnPressed(Obj("button"));
        Host.Run(3.1f);
        Assert.Equal(new Vector3(3, 0, 0), block.transform.position);
        // The drag range now starts from x 3: the pull of -1 clamps there and the later 0.2
        // forward rounds back to it, so the block stays at (3,0,0).
        Drag(block, new Vector3(-1, 0, 0), new Vector3(0.2f, 0, 0));
        Assert.Equal(new Vector3(3, 0, 0), block.transform.position);
    }

    [Fact]
    public void P2_RotateCubeTurnsAboutZAndEasesToTheNearestQuarter()
    {
        // A camera ten units back on -z, so angles around the projected origin on screen are
        // angles about world z.
        Obj("Main Camera", 0, 0, -10).AddComponent<Camera>().gameObject.tag = "MainCamera";
        RotateCube rotate = Add<RotateCube>("wheel");
        rotate.bashou = Obj("handle");
        CommonBasicCube part = CommonTile("part", 1, 0, 0);
        part.transform.SetParent(rotate.transform);
        Host.Step();
        Vector3 centre = Screen(Vector3.zero);
        // Pressing 100 px right of the centre and moving to (34.2, 94) turns the pointer by
        // atan2(94, 34.2), about 70 degrees, and the wheel follows.
        Host.PointerDown(rotate.gameObject, centre + new Vector3(100, 0, 0));
        Host.PointerMove(centre + new Vector3(34.2f, 94f, 0));
        Host.Step();
        Near(70, rotate.transform.rotation.eulerAngles.z, 0.1f);
        // On release it eases to the nearest quarter, 90: still short of it at 0.2 s and exactly
        // there by 0.3 s, with part turned along and its first edge node expected at (-0.5,1.5,0).
        Host.PointerUp(rotate.gameObject);
        Host.Run(0.2f);
        Assert.True(rotate.transform.rotation.eulerAngles.z < 90);
        Host.Run(0.1f);
        Assert.Equal(90, rotate.transform.rotation.eulerAngles.z);
        Near(new Vector3(-0.5f, 1.5f, 0), part.getEdgeNodeList()[0].position);

        rotate.SetDisabled(true);
        Assert.False(rotate.bashou.activeSelf);
        // Disabled, the wheel hides its bashou and ignores a drag.
        Drag(rotate.gameObject, new Vector3(0, 1, 0));
        Assert.Equal(90, rotate.transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void P3_RelatedRotateCubeTurnsItsTargetAndSnapsIt()
    {
        Obj("Main Camera", 0, 0, -10).AddComponent<Camera>().gameObject.tag = "MainCamera";
        GameObject target = Obj("target", 5, 0, 0);
        CommonBasicCube part = CommonTile("part", 6, 0, 0);
        part.transform.SetParent(target.transform);
        GameObject sign = Body("sign", 0, 5, 0);
        TriggerShowDismiss show = sign.AddComponent<TriggerShowDismiss>();
        show.targetObj = Obj("shown");
        show.showWithAngle = 90;
        RelatedRotateCube handle = Add<RelatedRotateCube>("handle");
        handle.targetRotateObj = target;
        // rotateSpeedScale 0.5 passes half of the handle's turn on to the target.
        handle.rotateSpeedScale = 0.5f;
        handle.bashou = Obj("bashou");
        handle.listeners = new[] { sign };
        Host.Step();
        Vector3 centre = Screen(Vector3.zero);
        Host.PointerDown(handle.gameObject, centre + new Vector3(100, 0, 0));
        // The pointer moves from angle 0 to atan2(86.6, -50), 120 degrees, so the handle turns 120
        // and the target 120 × 0.5 = 60.
        Host.PointerMove(centre + new Vector3(-50, 86.6f, 0));
        Host.Step();
        Near(120, handle.transform.rotation.eulerAngles.z, 0.1f);
        Near(60, target.transform.rotation.eulerAngles.z, 0.1f);
        Host.PointerUp(handle.gameObject);
        // One frame after release the target has eased from 60 to about 63.2, and by 0.5 s it
        // rests on 90.
        Host.Step();
        Near(63.2f, target.transform.rotation.eulerAngles.z, 0.1f);
        Host.Run(0.5f);
        Assert.Equal(90, target.transform.rotation.eulerAngles.z);
        // At 90 degrees, the sign's showWithAngle, its listener shows targetObj and enables the
        // sign's collider.
        Assert.True(show.targetObj.activeSelf);
        Assert.True(sign.GetComponent<BoxCollider>().enabled);
        Near(new Vector3(4.5f, 1.5f, 0), part.getEdgeNodeList()[0].position);

        Host.PointerDown(handle.gameObject, centre + new Vector3(100, 0, 0));
        // This pointer lies about 100 degrees clockwise of the press point; half of that taken
        // from 90 leaves about 40, and the target is expected to settle on 0, hiding targetObj and
        // disabling the collider again.
        Host.PointerMove(centre + new Vector3(-17.4f, -98.5f, 0));
        Host.Step();
        Host.PointerUp(handle.gameObject);
        Host.Run(1);
        Assert.Equal(0, target.transform.rotation.eulerAngles.z);
        Assert.False(show.targetObj.activeSelf);
        Assert.False(sign.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void P4_RotateActionTurnsAboutYAndSettlesOnAQuarter()
    {
        TopCamera();
        RotateAction rotate = Add<RotateAction>("pillar", 0, 0, 5);
        rotate.bashou = Obj("handle");
        rotate.xuanzhuanJointer = Obj("jointer");
        rotate.xuanzhuanJointer2 = Obj("jointer2");
        rotate.xuanzhuanJointer2.SetActive(false);
        Host.Step();
        // Two frames of drag along screen y turn the pillar to about 81.6 degrees about y with
        // xuanzhuanJointer off; within 1 s it settles near 90 and both jointers show.
        Drag(rotate.gameObject, new Vector3(0, 0, 1), new Vector3(0, 0, 2));
        Near(81.6f, rotate.transform.rotation.eulerAngles.y, 0.1f);
        Assert.False(rotate.xuanzhuanJointer.activeSelf);
        RunUntil(() => rotate.xuanzhuanJointer.activeSelf, 1);
        Near(90, rotate.transform.rotation.eulerAngles.y, 1);
        Assert.True(rotate.xuanzhuanJointer2.activeSelf);

        // A short pull back leaves it near 46 degrees after 0.5 s, with xuanzhuanJointer2 off.
        Drag(rotate.gameObject, new Vector3(0, 0, -1.1f));
        Host.Run(0.5f);
        Near(46, rotate.transform.rotation.eulerAngles.y, 1);
        Assert.False(rotate.xuanzhuanJointer2.activeSelf);

        // A longer drag carries it to 180, where isHorizontal is set and both jointers are off.
        Drag(rotate.gameObject, new Vector3(0, 0, 1), new Vector3(0, 0, 3.4f));
        RunUntil(() => rotate.isHorizontal, 2);
        Near(180, rotate.transform.rotation.eulerAngles.y, 1);
        Assert.False(rotate.xuanzhuanJointer.activeSelf);
        Assert.False(rotate.xuanzhuanJointer2.activeSelf);

        // While isStucked is set, a drag does not turn it.
        rotate.isStucked = true;
        Drag(rotate.gameObject, new Vector3(0, 0, 1), new Vector3(0, 0, 2));
        Near(180, rotate.transform.rotation.eulerAngles.y, 1);
        // OnPlayerCubeChange hides the bashou for the cube named Cube (61) and shows it for Cube
        // (1).
        rotate.OnPlayerCubeChange(Obj("Cube (61)"));
        Assert.False(rotate.bashou.activeSelf);
        rotate.OnPlayerCubeChange(Obj("Cube (1)"));
        Assert.True(rotate.bashou.activeSelf);
    }

    [Fact]
    public void P5_Q2RotateActionRestoresItsSavedAngleOnceAndSwitchesCubesByQuarter()
    {
        // A saved AngleY of 270 is expected to be applied on the first frame and then cleared to
        // 0, so it is restored only once.
        PlayerPrefs.SetFloat("AngleY", 270);
        TopCamera();
        Q2RotateAction rotate = Add<Q2RotateAction>("q2", 0, 0, 5);
        foreach (string name in new[] { "bashou", "xuanzhuanJointer", "xuanzhuanJointer2", "leftCube", "rightCube", "topCube", "bottomCube" })
        {
            // Fills the seven public fields by name, each with a fresh object of that name.
            typeof(Q2RotateAction).GetField(name).SetValue(rotate, Obj(name));
        }
        Host.Step();
        Near(270, rotate.transform.rotation.eulerAngles.y);
        Assert.Equal(0, PlayerPrefs.GetFloat("AngleY"));

        Drag(rotate.gameObject, new Vector3(0, 0, 1), new Vector3(0, 0, 2));
        RunUntil(() => rotate.xuanzhuanJointer.activeSelf, 1);
        // % 359 folds a reading just under 360, such as 359.5, down to 0.5, so an angle on either
        // side of zero passes.
        Near(0, rotate.transform.rotation.eulerAngles.y % 359, 1.5f);
        // At this quarter rightCube shows and bottomCube is hidden; at 90, leftCube is hidden and
        // bottomCube shown.
        Assert.True(rotate.rightCube.activeSelf);
        Assert.False(rotate.bottomCube.activeSelf);

        Drag(rotate.gameObject, new Vector3(0, 0, 1), new Vector3(0, 0, 2.5f));
        RunUntil(() => rotate.isHorizontal, 2);
        Near(90, rotate.transform.rotation.eulerAngles.y, 2);
        Assert.False(rotate.leftCube.activeSelf);
        Assert.True(rotate.bottomCube.activeSelf);
        Assert.False(rotate.xuanzhuanJointer2.activeSelf);

        // Reaching the cube named Cube (5) hides the bashou.
        rotate.OnPlayerCubeChange(Obj("Cube (5)"));
        Assert.False(rotate.bashou.activeSelf);
    }

    [Fact]
    public void P6_TouchMoveSlidesTheStoneAndZhuziAndSticksThePillar()
    {
        TopCamera();
        GameObject stone = Obj("stone", 0, 0, 2);
        Renderer renderer = stone.AddComponent<Renderer>();
        TouchMove touch = stone.AddComponent<TouchMove>();
        touch.hintWords = Obj("hint");
        touch.jointer = Obj("jointer");
        RotateAction pillar = Add<RotateAction>("zhuzi", 3, 0, 2);
        pillar.bashou = Obj("handle");
        pillar.xuanzhuanJointer = Obj("pillar jointer");
        touch.zhuzi = pillar.gameObject;
        Host.Step();
        Assert.False(touch.jointer.activeSelf);

        // StartBlink raises the stone's green channel; 0.5 s in it reads (147 + 50) / 255, about
        // 0.77.
        touch.StartBlink();
        Host.Run(0.5f);
        Near((147 + 50) / 255f, renderer.material.GetColor("_Color").g, 0.02f);
        // Dragging 3 units along z stops the stone at z 3.6; zhuzi, which starts at z 2 like the
        // stone, moves with it and becomes stuck, the hint hides, the jointer shows and the green
        // channel is back at 147 / 255.
        Drag(stone, new Vector3(0, 0, 1), new Vector3(0, 0, 3));
        Assert.False(touch.hintWords.activeSelf);
        Near(3.6f, stone.transform.position.z);
        Near(3.6f, pillar.transform.position.z);
        Assert.True(pillar.isStucked);
        Assert.True(touch.jointer.activeSelf);
        Near(147 / 255f, renderer.material.GetColor("_Color").g);

        // Disabled, the stone turns gray and ignores drags.
        touch.SetDisabled(true);
        Assert.Equal(Color.gray, renderer.material.GetColor("_Color"));
        Drag(stone, new Vector3(0, 0, -1));
        Near(3.6f, stone.transform.position.z);
    }

    [Fact]
    public void P7_CustomMoveStoneCarriesHerWhenOnItsCube()
    {
        TopCamera();
        BasicCube cube = Tile("on stone", 0, 0, 2);
        PlayerControl player = Heroine(cube);
        GameObject stone = Obj("stone", 0, 0, 2);
        stone.AddComponent<Renderer>();
        CustomMoveStone move = stone.AddComponent<CustomMoveStone>();
        move.playerControl = player;
        move.bindCube = cube.gameObject;
        cube.transform.SetParent(stone.transform);
        Host.Step();
        // Reads the edge nodes once while the stone is still at z 2, before anything moves.
        cube.getEdgeNodeList();

        // Pressing on the stone parents the heroine to it; releasing unparents her.
        Host.PointerDown(stone, Screen(stone.transform.position));
        Assert.Same(stone.transform, player.transform.parent);
        // The pointer goes to z 5, but the stone, and the heroine with it, stop at z 3.6; the
        // cube's second edge node is then expected at (0,0.5,4.1).
        Host.PointerMove(Screen(new Vector3(0, 0, 5)));
        Host.Step();
        Near(3.6f, stone.transform.position.z);
        Near(3.6f, player.transform.position.z);
        Host.PointerUp(stone);
        Assert.Null(player.transform.parent);
        Near(new Vector3(0, 0.5f, 4.1f), cube.getEdgeNodeList()[1].position);

        // Within 0.3 s StartBlink lifts the green channel more than 0.05 above 147 / 255.
        move.StartBlink();
        Host.Run(0.3f);
        Assert.True(stone.GetComponent<Renderer>().material.GetColor("_Color").g > 147 / 255f + 0.05f);
    }

    [Fact]
    public void P9_PlayerStepOnListenerDisablesThePiecesWhileSomethingIsOnIt()
    {
        Obj("Main Camera", 0, 0, -10).AddComponent<Camera>().gameObject.tag = "MainCamera";
        GameObject spot = Body("spot", 0, 0, 0);
        PlayerStepOnListener listener = spot.AddComponent<PlayerStepOnListener>();
        listener.dragObject = Add<DragCube>("drag", 9, 9, 9);
        listener.dragObject.bashou = Obj("drag handle");
        listener.rotateObject = Add<RelatedRotateCube>("rotate", 9, 9, 9);
        listener.rotateObject.bashou = Obj("rotate handle");
        listener.rotateObject.targetRotateObj = Obj("target");
        // While the rigid-bodied visitor overlaps spot, both pieces' bashou objects are hidden;
        // moving it five units away shows them again after one frame.
        GameObject visitor = Body("visitor", 0, 0, 0, true);
        Host.Step();
        Assert.False(listener.dragObject.bashou.activeSelf);
        Assert.False(listener.rotateObject.bashou.activeSelf);
        visitor.transform.position = new Vector3(5, 0, 0);
        Host.Step();
        Assert.True(listener.dragObject.bashou.activeSelf);
        Assert.True(listener.rotateObject.bashou.activeSelf);
    }
}
