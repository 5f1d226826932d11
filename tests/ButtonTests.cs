/*
 * Builds small scenes in code, runs the Host's simulated frames and checks that each button script
 * presses and that the receivers wired to it move, turn, show or play on time. Button sets a plate
 * at (20, 0, 20), fills its public listeners field by reflection with the receivers' GameObjects,
 * and returns a box 0.55 above it that presses it. Pad binds the plate to a second tile and taps
 * the plate, so the heroine walks onto that tile. Road builds the tiles that ShowHidenRoad raises.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>B: the buttons and what they drive.</summary>
public class ButtonTests : Level
{
    [Fact]
    public void B10_SimpleMoveActionMovesThenEnablesTheBoatPanels()
    {
        SimpleMoveAction move = Add<SimpleMoveAction>("boat", 0, 0, 0);
        move.direction = new Vector3(1, 0, 0);
        move.moveNums = 2;
        move.speedScale = 2;
        TouchPanelMove panel = Add<TouchPanelMove>("船01");
        panel.enabled = false;
        move.boatPanels = new[] { panel.gameObject };
        // Steps once so that the added behaviours wake before the press, since Awake runs only at
        // the next step.
        Host.Step();
        move.OnBtnPressed(Obj("button"));
        Host.Run(0.5f);
        // Two units at this speed take a second, so at 0.5 s the boat is near x = 1 and the panel
        // is still off.
        Near(new Vector3(1, 0, 0), move.transform.position, 0.05f);
        Assert.False(panel.enabled);
        Host.Run(0.5f);
        // Assert.Equal goes through Vector3.Equals, which compares exactly rather than with the
        // tolerance of ==, so the move has to end on (2, 0, 0).
        Assert.Equal(new Vector3(2, 0, 0), move.transform.position);
        Assert.True(panel.enabled);
    }

    /// <summary>A button of the given kind wired to the receivers, and a box that steps centred on it.</summary>
    static GameObject Button<T>(params Component[] receivers) where T : MonoBehaviour
    {
        GameObject button = Body("button", 20, 0, 20);
        // The field is reached by name because T is only known to be a MonoBehaviour; a button
        // type without a public listeners field makes this line throw.
        typeof(T).GetField("listeners").SetValue(button.AddComponent<T>(), receivers.Select(r => r.gameObject).ToArray());
        // The box shares the plate's x and z; moving it to (9, 9, 9) releases the plate.
        return Body("box", 20, 0.55f, 20, true);
    }

    /// <summary>Two tiles, the heroine on the first and a button of the given kind on the second.</summary>
    static CommonPlayerControl Pad<T>(out T button, params Component[] receivers) where T : MonoBehaviour
    {
        IsoCamera();
        CommonBasicCube a = CommonTile("a", 0, 0, 0), pad = CommonTile("pad", 0, 0, 1);
        GameObject obj = Body("button", 0, 0.5f, 1);
        obj.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        button = obj.AddComponent<T>();
        typeof(T).GetField("listeners").SetValue(button, receivers.Select(r => r.gameObject).ToArray());
        // This is the pad tile, where B1 expects her to stand after the tap.
        typeof(T).GetField("bindCube").SetValue(button, pad);
        CommonPlayerControl player = CommonHeroine(a);
        Host.Step();
        Host.Tap(obj);
        return player;
    }

    static ShowHidenRoad Road(int tiles)
    {
        ShowHidenRoad road = Add<ShowHidenRoad>("road", 10, 0, 0);
        for (int i = 0; i < tiles; i++)
        {
            // Tile i sits at (10 + i, -1, 0), one unit below the road, as the road's child.
            CommonTile("hidden " + i, 10 + i, -1, 0).transform.SetParent(road.transform);
        }
        return road;
    }

    [Fact]
    public void B1_TriggerButtonActionSinksOnceUnderTheCentredPlayer()
    {
        ShowHidenRoad road = Road(1);
        CommonPlayerControl player = Pad(out TriggerButtonAction button, road);
        RunUntil(() => !Walking(player));
        Assert.Same(GameObject.Find("pad"), player.currentCube);
        Host.Run(0.3f);
        // The plate sinks from y 0.5 by about 0.12, and then its collider is off.
        Near(0.38f, button.transform.position.y, 0.02f);
        Assert.False(button.GetComponent<BoxCollider>().enabled);
        Host.Run(1);
        Assert.Equal(new Vector3(10, 0, 0), GameObject.Find("hidden 0").transform.position);
    }

    [Fact]
    public void B2_LoopTriggerButtonSinksForTheCentredHeroineAndRisesWhenLeft()
    {
        ReceivePressBtn receiver = Add<ReceivePressBtn>("gate", 5, 0, 5);
        CommonPlayerControl player = Pad(out LoopTriggerButton button, receiver);
        // She is past z 0.6 but short of the pad at z 1, so there is no press until she stands
        // centred.
        RunUntil(() => player.transform.position.z > 0.6f);
        Host.Step();
        Assert.False(button.IsPressedDown());
        RunUntil(() => !Walking(player));
        Host.Step();
        Assert.True(button.IsPressedDown());
        Host.Run(0.3f);
        Near(0.38f, button.transform.position.y, 0.02f);
        Host.Run(1);
        // The gate has moved one unit along -z.
        Assert.Equal(new Vector3(5, 0, 4), receiver.transform.position);

        Host.Tap(GameObject.Find("a"));
        RunUntil(() => !Walking(player));
        Assert.False(button.IsPressedDown());
        Host.Run(1.3f);
        Near(0.5f, button.transform.position.y, 0.02f);
        Assert.Equal(new Vector3(5, 0, 5), receiver.transform.position);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void B3_FlyCubeRisesThenFliesItsRiderAlongThePathWithTheCamera(bool canReuse)
    {
        Camera camera = IsoCamera();
        Vector3 cameraAt = camera.transform.position;
        GameObject fly = Body("fly", 0, 0, 0);
        fly.AddComponent<CommonBasicCube>();
        FlyCube flyCube = fly.AddComponent<FlyCube>();
        flyCube.firstFlyTarget = Obj("up", 0, 2, 0);
        flyCube.pathPoints = new[] { Obj("p1", 3, 2, 0), Obj("p2", 3, 2, 3) };
        flyCube.deltaMoveDistance = 1;
        flyCube.canReuse = canReuse;
        flyCube.syncFlyObjects = new[] { Obj("sky") };
        Button<TriggerButtonAction>(flyCube);
        Host.Run(0.3f);
        Host.Run(0.6f);
        Assert.Equal(new Vector3(0, 2, 0), fly.transform.position);

        GameObject rider = Body("rider", 0, 2.5f, 0, true);
        Host.Step();
        Host.Run(3);
        Assert.Equal(new Vector3(3, 2, 3), fly.transform.position);
        // Traced: the camera ends at its start plus (3, 0, 3) plus one unit along its own up. It
        // followed the path from (0, 2, 0) to (3, 2, 3) but not the first climb.
        Near(cameraAt - new Vector3(0, 2, 0) + camera.transform.rotation * Vector3.up, camera.transform.position - fly.transform.position, 0.15f);
        Near(new Vector3(3, 1, 3), flyCube.syncFlyObjects[0].transform.position, 0.15f);

        rider.transform.position = new Vector3(3, 2.5f, 3);
        Host.Run(0.5f);
        // A spent platform stays; a reusable one flies its path again, from its first point.
        Assert.Equal(canReuse ? 1.5f : 3, fly.transform.position.z, 0.1f);
    }

    [Fact]
    public void B4_ShowHidenRoadRaisesItsTilesOneAfterAnother()
    {
        ShowHidenRoad road = Road(2);
        road.moveNums = 2;
        Button<TriggerButtonAction>(road);
        Host.Run(0.5f);
        Transform first = GameObject.Find("hidden 0").transform, second = GameObject.Find("hidden 1").transform;
        Assert.True(first.position.y > -1 && first.position.y < 1);
        Assert.Equal(-1, second.position.y);
        Host.Run(1);
        Assert.Equal(1, first.position.y);
        // With moveNums 2, each tile rises from y -1 to 1, the second after the first.
        Assert.Equal(new Vector3(11, 1, 0), second.position);
        // The edge node was recomputed with the tile: tile centre (10, 1, 0) plus (-0.5, 0.5, 0).
        Near(new Vector3(9.5f, 1.5f, 0), first.GetComponent<CommonBasicCube>().getEdgeNodeList()[0].position);
    }

    [Fact]
    public void B5_StairsTurnThenTheirTilesBecomeRoad()
    {
        StairsOnTrigger stairs = Add<StairsOnTrigger>("stairs");
        CommonBasicCube step = CommonTile("step", 0, 0, 0);
        step.tag = "Untagged";
        step.transform.SetParent(stairs.transform);
        Button<TriggerButtonAction>(stairs);
        Host.Step();
        Assert.False(step.enabled);
        Host.Run(1.5f);
        // eulerAngles reads in [0, 360), so -50 degrees about z reads 310; the tag changes only
        // after the turn.
        Near(360 - 40 * 1.25f, stairs.transform.rotation.eulerAngles.z, 2);
        Assert.Equal("Untagged", step.tag);
        Host.Run(1.2f);
        // The final -90 degrees reads 270.
        Near(270, stairs.transform.rotation.eulerAngles.z);
        Assert.Equal("RoadCube", step.tag);
        Assert.True(step.enabled);
    }

    [Fact]
    public void B6_StepOnMoveDownCarriesHerOneUnitDown()
    {
        GameObject heroine = Obj("公主", 0, 1.05f, 0);
        StepOnMoveDown step = Add<StepOnMoveDown>("step");
        step.gameObject.AddComponent<CommonBasicCube>();
        Button<TriggerButtonAction>(step);
        Host.Run(0.3f);
        // The object named 公主, 1.05 above the step, is now the step's child and rides down with
        // it.
        Assert.Same(step.transform, heroine.transform.parent);
        Host.Run(0.45f);
        Near(1.05f, heroine.transform.position.y);
        Host.Run(1.1f);
        Near(new Vector3(0, 0.05f, 0), heroine.transform.position);
        Near(new Vector3(0, -1, 0), step.transform.position);
    }

    [Fact]
    public void B7_ReceivePressBtnSlidesBackThenForwardAndRefreshesItsTiles()
    {
        ReceivePressBtn gate = Add<ReceivePressBtn>("gate");
        CommonBasicCube tile = CommonTile("gate tile", 0, 0, 0);
        tile.transform.SetParent(gate.transform);
        GameObject box = Button<LoopTriggerButton>(gate);
        Host.Run(1.4f);
        Assert.Equal(new Vector3(0, 0, -1), gate.transform.position);
        // The tile's edge node moved with the gate: (0, 0, -1) plus (-0.5, 0.5, 0).
        Near(new Vector3(-0.5f, 0.5f, -1), tile.getEdgeNodeList()[0].position);
        box.transform.position = new Vector3(9, 9, 9);
        Host.Run(1.4f);
        Assert.Equal(Vector3.zero, gate.transform.position);

        // Left while it still sinks: the plate comes back to rest and the gate goes there and back.
        box.transform.position = new Vector3(20, 0.55f, 20);
        Host.Run(0.1f);
        box.transform.position = new Vector3(9, 9, 9);
        Host.Run(2.6f);
        Assert.Equal(Vector3.zero, gate.transform.position);
        Near(0, GameObject.Find("button").transform.position.y, 0.001f);
    }

    [Fact]
    public void B8_WaterLowersASecondAfterThePressAndGoesBackWhenReleased()
    {
        WaterListener water = Add<WaterListener>("water", 0, 1, 0);
        GameObject box = Button<LoopTriggerButton>(water);
        // The water is still near y 1 at 1.3 s and down to 0.6 by 3.3 s. It is about 0.8 at 2.3 s
        // after the release, and at 1 again 1.1 s later.
        Host.Run(1.3f);
        Near(1, water.transform.position.y, 0.02f);
        Host.Run(2);
        Near(0.6f, water.transform.position.y);
        box.transform.position = new Vector3(9, 9, 9);
        Host.Run(2.3f);
        Near(0.8f, water.transform.position.y, 0.05f);
        Host.Run(1.1f);
        Near(1, water.transform.position.y);
    }

    [Fact]
    public void B9_OnEnableListenerEnablesItsTileOnAPress()
    {
        CommonBasicCube tile = CommonTile("late", 0, 0, 0);
        tile.gameObject.AddComponent<OnEnableListener>();
        Host.Step();
        // The listener keeps the tile off until a press.
        Assert.False(tile.enabled);
        Button<TriggerButtonAction>(tile);
        Host.Run(0.3f);
        Assert.True(tile.enabled);
    }

    [Fact]
    public void B11_End6GameShowsTheEndMask()
    {
        GameControl game = Add<GameControl>("game");
        game.mask = Obj("mask");
        Animation mask = game.mask.AddComponent<Animation>();
        End6Game end = Add<End6Game>("end");
        end.game = game;
        Button<TriggerButtonAction>(end);
        Host.Run(0.3f);
        // End6Game is given only the GameControl, whose mask carries the Animation checked here.
        Assert.True(mask.IsPlaying("EndScene"));
    }
}
