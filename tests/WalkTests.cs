using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>W: the levels with PlayerControl, GameLogic and BasicCube.</summary>
public class WalkTests : Level
{
    [Fact]
    public void W1_TapWalksTheFewestTilesAndStandsOnTheFace()
    {
        IsoCamera();
        BasicCube a = Tile("a", 0, 0, 0), b = Tile("b", 0, 0, 1), c = Tile("c", 1, 0, 1), d = Tile("d", 0, 0, 2), far = Tile("far", 5, 0, 5);
        PlayerControl player = Heroine(a);
        Host.Step();

        Host.Tap(c.gameObject);
        Assert.True(Walking(player));
        List<string> passed = new List<string>();
        RunUntil(() =>
        {
            if (!passed.Contains(player.currentCube.name)) passed.Add(player.currentCube.name);
            return !Walking(player);
        });
        Assert.Equal(new[] { "b", "c" }, passed);
        Assert.Same(c.gameObject, player.currentCube);
        Near(c.getFaceCenter() + new Vector3(0, 0.2f, 0), player.transform.position);
        Assert.NotNull(GameObject.Find("point(Clone)"));
        Near(c.getFaceCenter(), GameObject.Find("point(Clone)").transform.position);

        Host.Tap(c.gameObject);
        Assert.False(Walking(player));
        Host.Tap(far.gameObject);
        Assert.False(Walking(player));
        Assert.Same(c.gameObject, player.currentCube);
    }
}
