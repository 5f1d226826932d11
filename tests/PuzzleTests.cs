using UnityEngine;
using Xunit;

/// <summary>P: the pieces that are dragged, turned and slid.</summary>
public class PuzzleTests : Level
{
    static readonly Vector3 slot0 = new Vector3(17.898235f, 1.8524146f, 13.095154f);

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
        Panel("船01", slot0, build);
        Panel("船03", slot0 + new Vector3(0, 0, -1), build);
        TouchPanelMove second = Panel("船02", slot0 + new Vector3(1, 0, -1), build);
        Host.Step();

        Host.Tap(GameObject.Find("船03"));
        Host.Run(0.6f);
        Near(slot0 + new Vector3(0, 0, -2), GameObject.Find("船03").transform.position);
        Host.Tap(GameObject.Find("船03"));
        Host.Run(0.6f);
        Near(slot0 + new Vector3(0, 0, -1), GameObject.Find("船03").transform.position);
        Assert.False(build.boat.activeSelf);

        Host.Tap(second.gameObject);
        Host.Run(0.25f);
        Near(slot0 + new Vector3(1, 0, -0.5f), second.transform.position, 0.1f);
        Assert.False(build.boat.activeSelf);
        Host.Run(0.3f);
        Near(slot0 + new Vector3(1, 0, 0), second.transform.position);
        Assert.True(build.boat.activeSelf);
    }
}
