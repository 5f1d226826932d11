/*
 * Checks how a level ends, for both kinds of heroine, and how the camera behaves around it. The
 * Theory tests run once with PlayerControl on a Tile and once with CommonPlayerControl on a
 * CommonTile, chosen by HeroineOf and reached through Component or reflection so one test body
 * serves both. Each test places a named body or component at the heroine, runs Host time, then
 * checks parenting, animations, camera position or orthographic size, and when a spawned ball
 * appears.
 */
using UnityEngine;
using Xunit;

/// <summary>The ends of a level: the end stone (W7), the chapter-end ball (W8, C5) and the camera (C4).</summary>
public class EndTests : Level
{
    /// <summary>The heroine of either kind of level, on a tile at the origin.</summary>
    static Component HeroineOf(bool common)
    {
        // Both branches put the tile named a at the origin, which W8 later looks up by name.
        return common ? CommonHeroine(CommonTile("a", 0, 0, 0)) : Heroine(Tile("a", 0, 0, 0));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void W7_TheEndStoneCarriesHerAndTheCameraAndEndsTheScene(bool common)
    {
        CameraAction cameraAction = IsoCamera().gameObject.AddComponent<CameraAction>();
        cameraAction.mask = Obj("mask");
        Animation endScene = cameraAction.mask.AddComponent<Animation>();
        Component player = HeroineOf(common);
        Host.Step();
        // Only its name and box collider mark this body, and it is placed on the heroine's
        // position so the two overlap.
        GameObject stone = Body("终点石块", player.transform.position.x, player.transform.position.y, player.transform.position.z);
        Animation stoneAnimation = stone.AddComponent<Animation>();
        Host.Step();
        Assert.Same(stone.transform, player.transform.parent);

        Host.Run(0.5f);
        Assert.True(stoneAnimation.isPlaying);
        Assert.Same(stone, cameraAction.targetObject);
        Assert.True(cameraAction.moveWithTarget);
        Vector3 cameraAt = cameraAction.transform.position;
        // Moving the stone three units along z must move the camera by the same amount within one
        // frame, as moveWithTarget is set.
        stone.transform.position += new Vector3(0, 0, 3);
        Host.Step();
        Near(cameraAt + new Vector3(0, 0, 3), cameraAction.transform.position);
        Assert.False(endScene.IsPlaying("EndScene"));
        // EndScene is not yet playing 0.5 s in and must be by 2.5 s.
        Host.Run(2);
        Assert.True(endScene.IsPlaying("EndScene"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void W8_TheChapterEndSendsABallToTheTarget(bool common)
    {
        IsoCamera();
        GameObject ball = Prefab("ball");
        ball.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<CommonBall>();
        Component player = HeroineOf(common);
        // Reflection sets moonBallPrefab because player is typed as Component; both heroine
        // classes need a public field of that name, or GetField returns null and SetValue throws.
        player.GetType().GetField("moonBallPrefab").SetValue(player, ball);
        GameObject target = Body("crystal", 0, 3, 6);
        Host.Step();
        GameObject end = Body("章节结束点", player.transform.position.x, player.transform.position.y, player.transform.position.z);
        if (common)
        {
            end.AddComponent<CommonEndPoint>().bindTarget = target;
        }
        else
        {
            EndPoint endPoint = end.AddComponent<EndPoint>();
            endPoint.crystalPoint = target;
        }
        Host.Step();
        // Reaching the end point is expected to remove tile a in the PlayerControl level and keep
        // it in the common one.
        Assert.Equal(common, GameObject.Find("a") != null);
        Host.Run(0.9f);
        Assert.Null(GameObject.Find("ball(Clone)"));
        // The ball is expected to appear between 0.9 s and 1.1 s after the end point is placed.
        Host.Run(0.2f);
        GameObject flying = GameObject.Find("ball(Clone)");
        Assert.Same(target, flying.GetComponent<CommonBall>().targetObj);
        float distance = Vector3.Distance(flying.transform.position, target.transform.position);
        Host.Run(0.5f);
        // Closing 3 units in 0.5 s means the ball moves towards the target at about 6 units a
        // second.
        Near(distance - 3, Vector3.Distance(flying.transform.position, target.transform.position), 0.1f);
        // A destroyed Unity object compares false, so this waits until the ball has been
        // destroyed.
        RunUntil(() => !flying);
    }

    [Fact]
    public void C4_ACameraFollowPointMakesTheCameraFollowHer()
    {
        Camera camera = IsoCamera();
        camera.gameObject.AddComponent<CameraFollowAction>();
        CommonBasicCube a = CommonTile("a", 0, 0, 0);
        CommonTile("b", 0, 0, 1);
        CommonPlayerControl player = CommonHeroine(a);
        Body("CameraFollowPoint (1)", 0, 1, 0);
        Host.Step();
        // The camera position is read after two frames; walking one tile along z must then shift
        // it by exactly that tile.
        Host.Step();
        Vector3 cameraAt = camera.transform.position;
        Host.Tap(GameObject.Find("b"));
        RunUntil(() => !Walking(player));
        Near(cameraAt + new Vector3(0, 0, 1), camera.transform.position);
    }

    [Fact]
    public void C5_RotateAndCameraNearZoomsInThenSendsTheBall()
    {
        Camera camera = IsoCamera();
        GameObject ball = Prefab("ball");
        ball.AddComponent<CommonBall>();
        CommonPlayerControl player = CommonHeroine(CommonTile("a", 0, 0, 0));
        player.moonBallPrefab = ball;
        GameObject target = Obj("target", 0, 5, 0);
        GameObject near = Body("near", 0, 1, 0);
        near.AddComponent<RotateAndCameraNear>();
        near.AddComponent<CommonEndPoint>().bindTarget = target;
        Host.Run(1);
        // At 1 s the size is still 5, Unity's default for a new camera; by 2.5 s it has eased to
        // 2, and the ball appears only between 2.5 s and 3.55 s.
        Near(5, camera.orthographicSize);
        Host.Run(1.5f);
        Near(2, camera.orthographicSize, 0.05f);
        Assert.Null(GameObject.Find("ball(Clone)"));
        Host.Run(1.05f);
        Assert.Same(target, GameObject.Find("ball(Clone)").GetComponent<CommonBall>().targetObj);
    }

    [Fact]
    public void C6_TheDeckCarriesHerAndHerTileToDestCube()
    {
        IsoCamera();
        CommonBasicCube hat = CommonTile("hat", 0, 0, 0);
        CommonPlayerControl player = CommonHeroine(hat);
        GameObject deck = Body("deck", 0, 1, 0);
        deck.AddComponent<SimpleMoveAction>();
        UserOnBoard board = deck.AddComponent<UserOnBoard>();
        board.floatParent = Obj("sea");
        board.bindCube = hat.gameObject;
        board.destParent = Obj("shore");
        board.destCube = Obj("dest", 2, 0, -20);
        GameObject other = Body("other", 5, 5, 5, true);
        Host.Step();
        // The deck's box collider is off after the first frame; other, a rigid body, is then moved
        // onto the deck.
        Assert.False(deck.GetComponent<BoxCollider>().enabled);
        other.transform.position = deck.transform.position;

        Host.Run(1);
        Assert.Same(deck.transform, player.transform.parent);
        Near(270, player.transform.rotation.eulerAngles.y);
        // The expected positions imply a speed near 2 units a second: 8.5 units between 5.25 s and
        // 9.55 s, and 8.5 units in the 4.25 s before that, so the deck sets off about 1 s in.
        Host.Run(4.25f);
        Near(new Vector3(0, 1, -8.5f), deck.transform.position, 0.1f);
        Host.Run(4.3f);
        Near(new Vector3(0, 1, -17), deck.transform.position);
        Near(new Vector3(2, 0, -20), hat.transform.position);
        // On arrival the tile has moved to destCube and under destParent, and the heroine stands
        // on it, unparented and facing 180 degrees.
        Assert.Same(board.destParent.transform, hat.transform.parent);
        Near(hat.getFaceCenter() + CommonUtil.upDelta, player.transform.position);
        Assert.Null(player.transform.parent);
        Near(180, player.transform.rotation.eulerAngles.y);
    }
}
