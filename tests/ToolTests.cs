/*
 * Checks camera helpers, movers and rotators, input-driven controllers, an animator helper, the
 * drag windows and an ad-orientation mapping, with one fact each. The expected numbers assume a
 * 1280 by 720 view and the Host's frame timing. Some facts also switch Host.editMode to check
 * which components act in edit mode. Private state is read through reflection where no public
 * member exposes it.
 */
using System;
using ByteDance.Union;
using UnityEngine;
using Xunit;

/// <summary>U: camera, motion and tool scripts.</summary>
public class ToolTests : Level
{
    /// <summary>
    /// Quads parented to the camera are expected to be scaled to cover the view at their distance,
    /// in both orthographic and perspective modes.
    /// </summary>
    [Fact]
    public void U1_CameraOverlaySizesItsQuadsToFillTheView()
    {
        Camera camera = Add<Camera>("camera");
        camera.orthographic = true;
        camera.gameObject.AddComponent<CameraOverlay>();
        Transform quad = Obj("quad", 0, 0, 10).transform;
        quad.SetParent(camera.transform);
        Transform near = Obj("near quad", 0.1f, 0, 0.1f).transform;
        near.SetParent(camera.transform);
        Host.Step();
        // Unity's default orthographic size of 5 makes the view 10 units tall, so the scale is 10
        // high and 10 × 1280/720 ≈ 17.78 wide.
        Near(new Vector3(10 * 1280 / 720f, 10, 1), quad.localScale);

        camera.orthographic = false;
        Host.Step();
        // The default vertical field of view is 60 degrees, with a half angle of π/6. At distance
        // 10 the view is 2 · 10 · tan 30° ≈ 11.55 tall and ≈ 20.53 wide.
        float height = 2 * 10 * (float)Math.Tan(Math.PI / 6);
        Near(new Vector3(height * 1280 / 720f, height, 1), quad.localScale);
        // The camera looks along +z, so a forward of (0, 0, -1) means the quad is turned to face
        // back at it.
        Near(new Vector3(0, 0, -1), quad.forward);
        // The near quad starts at z 0.1, inside the near clip plane, and is expected to end up
        // beyond it.
        Assert.True(near.position.z > camera.nearClipPlane);
    }

    /// <summary>
    /// In play mode the forward camera gets a depth texture, the frame rate target becomes 60 and
    /// the FPS label reads FPS :50. A reduced time scale switches the label to Pause. In edit mode
    /// only EnableCameraDepthTexture is expected to act.
    /// </summary>
    [Fact]
    public void U2_CameraDepthFrameRateAndFps()
    {
        Camera forward = Add<Camera>("forward");
        forward.gameObject.AddComponent<EnableCameraDepthInForward>();
        Add<FrameRate>("frame rate");
        Fps fps = Add<Fps>("fps");
        Host.Step();
        Assert.Equal(DepthTextureMode.Depth, forward.depthTextureMode);
        Assert.Equal(60, Application.targetFrameRate);
        Host.Run(0.12f);
        // label is a private instance field and is read by reflection. If that field is renamed,
        // GetField returns null and this line fails at run time rather than at compile time.
        Assert.Equal("FPS :50", typeof(Fps).GetField("label", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(fps));
        Time.timeScale = 0.5f;
        Host.Run(0.6f);
        Assert.Equal("Pause", typeof(Fps).GetField("label", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(fps));

        // Cameras added from here on are created while the Host is in edit mode.
        Host.editMode = true;
        Camera edited = Add<Camera>("edited");
        edited.gameObject.AddComponent<EnableCameraDepthTexture>();
        Camera notEdited = Add<Camera>("not edited");
        notEdited.gameObject.AddComponent<EnableCameraDepthInForward>();
        Host.Step();
        Assert.Equal(DepthTextureMode.Depth, edited.depthTextureMode);
        Assert.Equal(DepthTextureMode.None, notEdited.depthTextureMode);
    }

    /// <summary>
    /// Over two seconds the mover is expected to go out one unit and back, while the plain rotator
    /// turns about 10 degrees a second. LockRotation should hold the 30 degree yaw despite the
    /// SimpleRotator on the same object. MouseRun, once StartRun is called, is expected to head
    /// toward the target.
    /// </summary>
    [Fact]
    public void U3_MoversRotatorsAndLocks()
    {
        CubeMover mover = Add<CubeMover>("mover");
        mover.xSpeed = 1;
        mover.maxMovement = 1;
        SimpleRotator rotator = Add<SimpleRotator>("rotator");
        GameObject locked = Obj("locked");
        locked.transform.rotation = Quaternion.Euler(0, 30, 0);
        locked.AddComponent<LockRotation>();
        locked.AddComponent<SimpleRotator>();
        MouseRun mouse = Add<MouseRun>("mouse");
        mouse.targetObj = Add<BasicCube>("target", 0, -0.5f, 3);
        Host.Step();
        mouse.StartRun();
        Host.Run(1);
        Near(1, mover.transform.position.x, 0.03f);
        Near(10, rotator.transform.rotation.eulerAngles.y, 0.3f);
        Near(30, locked.transform.rotation.eulerAngles.y);
        Host.Run(1);
        // With maxMovement 1 the mover reaches x 1 at one second and is expected back near 0 at
        // two.
        Near(0, mover.transform.position.x, 0.05f);
        Host.Run(2);
        Near(2.5f, mouse.transform.position.z, 0.03f);
    }

    /// <summary>
    /// Outside edit mode the position is left alone. In edit mode each axis is expected to snap to
    /// the nearest half unit: 1.26 becomes 1.5, 0.2 becomes 0 and -0.74 becomes -0.5.
    /// </summary>
    [Fact]
    public void U3_GridSnapHalfCubeAndRendererToggle()
    {
        EditModeGridSnap snap = Add<EditModeGridSnap>("snap", 1.26f, 0.2f, -0.74f);
        Host.Step();
        Assert.Equal(new Vector3(1.26f, 0.2f, -0.74f), snap.transform.position);
        Host.editMode = true;
        Host.Step();
        Assert.Equal(new Vector3(1.5f, 0, -0.5f), snap.transform.position);
        // Edit mode is turned off again so the rest of the fact runs in play mode.
        Host.editMode = false;

        MeshFilter filter = Add<MeshFilter>("half");
        filter.gameObject.AddComponent<HalfCube>();
        Renderer renderer = filter.gameObject.AddComponent<Renderer>();
        filter.gameObject.AddComponent<DisableRendererOnMouseDown>();
        Host.Step();
        // HalfCube is expected to build a unit square in the z = 0 plane, made of two triangles
        // that share the 0–2 diagonal.
        Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 0, 0) }, filter.mesh.vertices);
        Assert.Equal(new[] { 0, 2, 1, 0, 3, 2 }, filter.mesh.triangles);
        // Each tap is expected to toggle the renderer, so two taps bring it back on.
        Host.Tap(filter.gameObject);
        Assert.False(renderer.enabled);
        Host.Tap(filter.gameObject);
        Assert.True(renderer.enabled);
    }

    /// <summary>
    /// Each frame reads Mouse X 1 and Mouse Y 3, and two frames are run. The expected yaw of 30
    /// means 15 degrees per frame for each unit of X. The pitch stops at -60, which the fact's name
    /// treats as the clamp. The pitch-only object keeps its starting yaw of 20.
    /// </summary>
    [Fact]
    public void U4_MouseLookTurnsInItsAxesAndClampsThePitch()
    {
        MouseLook both = Add<MouseLook>("both");
        both.gameObject.AddComponent<Rigidbody>();
        MouseLook yaw = Add<MouseLook>("yaw");
        yaw.axes = MouseLook.RotationAxes.MouseX;
        MouseLook pitch = Add<MouseLook>("pitch");
        pitch.axes = MouseLook.RotationAxes.MouseY;
        pitch.transform.rotation = Quaternion.Euler(0, 20, 0);
        Host.SetAxis("Mouse X", 1);
        Host.SetAxis("Mouse Y", 3);
        Host.Step();
        Host.Step();
        Assert.True(both.GetComponent<Rigidbody>().freezeRotation);
        // Local euler angles wrap into 0–360, so a pitch of -60 reads as 300.
        Near(new Vector3(300, 30, 0), both.transform.localEulerAngles);
        Near(new Vector3(0, 30, 0), yaw.transform.localEulerAngles);
        Near(new Vector3(300, 20, 0), pitch.transform.localEulerAngles);
    }

    [Fact]
    public void U4_FPSInputControllerFeedsTheMotor()
    {
        GameObject body = Obj("body");
        body.transform.rotation = Quaternion.Euler(0, 90, 0);
        body.AddComponent<FPSInputController>();
        // The test adds no CharacterMotor itself; it is expected to be present once
        // FPSInputController is added.
        CharacterMotor motor = body.GetComponent<CharacterMotor>();
        Host.SetAxis("Horizontal", 1);
        Host.SetAxis("Vertical", 1);
        Host.SetButton("Jump", true);
        Host.Step();
        // Input (1, 1) normalised is (0.7071, 0.7071) in local x and z. A 90 degree yaw maps local
        // (x, z) to world (z, -x), which gives (0.7071, 0, -0.7071).
        Near(new Vector3(0.7071f, 0, -0.7071f), motor.inputMoveDirection);
        Assert.True(motor.inputJump);
        Host.SetAxis("Vertical", 0);
        Host.SetAxis("Horizontal", 0.5f);
        Host.SetButton("Jump", false);
        Host.Step();
        // A half push of 0.5 sideways is expected to give length 0.25, not 0.5: the direction is
        // kept but the length is squared, and local +x under a 90 degree yaw points to world -z.
        Near(new Vector3(0, 0, -0.25f), motor.inputMoveDirection);
        Assert.False(motor.inputJump);
        Vector3 at = body.transform.position;
        Host.Step();
        // One more frame with that input is expected to move the body 0.005 along -z.
        Near(at + new Vector3(0, 0, -0.005f), body.transform.position, 0.0001f);
    }

    /// <summary>
    /// The parameters are passed as strings that join a name and a value, and either ';' or ',' is
    /// accepted as the separator. Every animator in the array is expected to receive each value.
    /// </summary>
    [Fact]
    public void U5_AnimatorControllerSetsEveryAnimatorAndSwapsVisibility()
    {
        Suriyun.AnimatorController controller = Add<Suriyun.AnimatorController>("controller");
        controller.animators = new[] { Add<Animator>("one"), Add<Animator>("two") };
        controller.SetFloat("Speed;1.5");
        controller.SetInt("state,2");
        controller.SetBool("run,True");
        controller.SetTrigger("jump");
        foreach (Animator animator in controller.animators)
        {
            Assert.Equal(1.5f, animator.GetFloat("Speed"));
            Assert.Equal(2, animator.GetInteger("state"));
            Assert.True(animator.GetBool("run"));
            Assert.True(animator.GetBool("jump"));
        }
        GameObject obj = Obj("obj");
        controller.SwapVisibility(obj);
        Assert.False(obj.activeSelf);
        controller.SwapVisibility(obj);
        Assert.True(obj.activeSelf);
        // A string without a separator has no value part and is expected to throw
        // IndexOutOfRangeException.
        Assert.Throws<IndexOutOfRangeException>(() => controller.SetFloat("Speed"));
    }

    /// <summary>
    /// DragDirection's expected results fit newest minus oldest over the latest three values: one
    /// value gives 0, 3, 5, 5 gives 2 and 3, 5, 5, 4 gives -1. DragForce's 5 equals 9 − 4, the
    /// oldest minus the newest of the last five values.
    /// </summary>
    [Fact]
    public void U6_DragDirectionAndDragForceKeepTheirWindows()
    {
        DragDirection direction = new DragDirection();
        direction.addItem(3);
        Assert.Equal(0, direction.getDirection());
        direction.addItem(5);
        direction.addItem(5);
        Assert.Equal(2, direction.getDirection());
        direction.addItem(4);
        Assert.Equal(-1, direction.getDirection());
        direction.clear();
        Assert.Equal(0, direction.getDirection());

        DragForce force = new DragForce();
        foreach (float item in new float[] { 100, 100, 10, 9, 8, 7, 6, 4 })
        {
            force.addItem(item);
        }
        Assert.Equal(5, force.getForce());
        force.clear();
        force.addItem(1);
        force.addItem(2);
        force.addItem(3);
        Assert.Equal(0, force.getForce());
    }

    /// <summary>
    /// Vertical maps to 1 and Horizontal to 2; an undefined enum value is expected to throw
    /// NotSupportedException.
    /// </summary>
    [Fact]
    public void U7_AdOrientationConvertsToTheAndroidValues()
    {
        Assert.Equal(1, AdOrientation.Vertical.ToAndroid());
        Assert.Equal(2, AdOrientation.Horizontal.ToAndroid());
        Assert.Throws<NotSupportedException>(() => ((AdOrientation)7).ToAndroid());
    }
}
