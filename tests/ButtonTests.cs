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
        Host.Step();
        move.OnBtnPressed(Obj("button"));
        Host.Run(0.5f);
        Near(new Vector3(1, 0, 0), move.transform.position, 0.05f);
        Assert.False(panel.enabled);
        Host.Run(0.5f);
        Assert.Equal(new Vector3(2, 0, 0), move.transform.position);
        Assert.True(panel.enabled);
    }
}
