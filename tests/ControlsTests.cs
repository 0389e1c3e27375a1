using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ControlsTests : Stage
{
    /// <summary>A 300 by 300 stick base at screen (100, 100), knob as child 0 and readout as child 1.</summary>
    static T Base<T>(Vector2 pivot, params object[] fields) where T : Component => Compose(() =>
    {
        // The fields array holds pairs of field name and value, as at 405, where currentSide and
        // YdeadZoneRadius are given.
        var stick = Add<T>(new GameObject("stick", typeof(Image)), fields);
        var rect = stick.GetComponent<RectTransform>();
        (rect.sizeDelta, rect.pivot, rect.position) = (new Vector2(300, 300), pivot, new Vector3(100, 100, 0));
        // The knob must be child 0 and the readout child 1, because Knob and the text asserts at
        // 439 and 444 read them by index.
        Child<Image>(stick);
        Child<Text>(stick);
        return stick;
    });

    /// <summary>
    /// Only position is set, so pressEventCamera stays null; the stub's overlay conversion never
    /// reads it.
    /// </summary>
    static PointerEventData At(float x, float y) => new PointerEventData { position = new Vector2(x, y) };

    static Vector2 Knob(Component stick) => stick.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition;

    [Fact]
    public void J10_Joysticks()
    {
        Audio();
        // Controls is 1 for these sticks; the simple-controls test below uses 0.
        PlayerPrefs.SetInt("Controls", 1);
        var left = Base<JoyStickController>(Vector2.zero, "currentSide", Side.Left, "YdeadZoneRadius", 0.2f);
        Step();
        // With pivot zero the base spans (100,100) to (400,400), centre (250,250). This press is
        // 75 right of and 15 above the centre. The asserts expect X 0.5 of the 150 half-width, Y 0
        // inside the 0.2 Y dead zone, and the knob at (50,10).
        left.OnPointerDown(At(325, 265));
        Assert.True(left.IsTouchingControls);
        Assert.Equal(1, Plays("Stick"));
        Assert.Equal(0.5f, left.X, 3);
        Assert.Equal(0f, left.Y);
        Assert.True(Knob(left) == new Vector2(50, 10));
        // (400,400) is 150 from the centre on both axes. The asserts expect the (1,1) direction
        // cut to length 1, which gives 0.7071 on each axis.
        left.OnDrag(At(400, 400));
        Assert.Equal(0.7071f, left.X, 3);
        Assert.Equal(0.7071f, left.Y, 3);
        // The release position does not matter: both axes, the touch flag and the knob return to
        // zero, and the Stick sound stops.
        left.OnPointerUp(At(0, 0));
        Assert.Equal((0f, 0f, false), (left.X, left.Y, left.IsTouchingControls));
        Assert.Equal(Vector2.zero, Knob(left));
        Assert.False(AudioManager.instance.sounds.First(s => s.name == "Stick").source.isPlaying);

        // Pivot one puts the rect's position at its top-right corner, so this base spans
        // (-200,-200) to (100,100) with centre (-50,-50).
        var alternate = Base<AlternateJoyStickController>(Vector2.one, "XdeadZoneRadius", 0.3f);
        Step();
        // This press is 150 straight above the centre, so X is 0 and Y is 1.
        alternate.OnPointerDown(At(-50, 100));
        Assert.Equal((0f, 1f), (alternate.X, alternate.Y));
        // (75,75) from the centre gives X 0.5, which lies outside the 0.3 X dead zone.
        alternate.OnDrag(At(25, 25));
        Assert.Equal(0.5f, alternate.X, 3);
        alternate.OnPointerUp(At(0, 0));
        Assert.Equal((0f, 0f, Vector2.zero), (alternate.X, alternate.Y, Knob(alternate)));

        var excavator = New<ExcavatorAnimator>();
        var ik = New<IKAnimator>();
        var big = New<BigExcavator>();
        // Both pads feed one ExcavatorAnimator. The left pad also feeds the IK rig and the right
        // pad the BigExcavator, as the asserts read from each.
        var leftPad = Base<LeftJoystick>(Vector2.zero, "excavator", excavator, "ik", ik);
        var rightPad = Base<RightJoystick>(Vector2.zero, "excavator", excavator, "bg", big);
        Step();
        // This drag is (150,-150) from the centre. The axes are expected uncut at 1 and -1, while
        // the knob x is 70.71, that is 100 times 0.7071.
        leftPad.OnDrag(At(400, 100));
        Assert.Equal((1f, -1f), (excavator.leftJoystickX, excavator.leftJoystickY));
        Assert.Equal((1f, -1f), (ik.leftJoystickX, ik.leftJoystickY));
        // Carriage returns are stripped, so the check holds whatever line ending the readout uses.
        Assert.Equal("X: 1\nY: -1", leftPad.transform.GetChild(1).GetComponent<Text>().text.Replace("\r", ""));
        Assert.Equal(new Vector2(70.71f, -70.71f).x, Knob(leftPad).x, 1);
        // This drag is (75,0) from the centre: the BigExcavator gets right X 0.5, while the shared
        // ExcavatorAnimator's right X stays 0.
        rightPad.OnDrag(At(325, 250));
        Assert.Equal((0.5f, 0f, 0f), (big.rightJoystickX, big.rightJoystickY, excavator.rightJoystickX));
        rightPad.OnPointerUp(At(0, 0));
        Assert.Equal("X: 0\nY: 0", rightPad.transform.GetChild(1).GetComponent<Text>().text.Replace("\r", ""));
    }

    [Fact]
    public void SimpleControlsAndTutorialStepsDropAxes()
    {
        Audio();
        PlayerPrefs.SetInt("Controls", 0);
        var left = Base<JoyStickController>(Vector2.zero, "currentSide", Side.Left);
        var right = Base<JoyStickController>(Vector2.zero, "currentSide", Side.Right);
        Step();
        // Outside the tutorial, with Controls 0, both sides report the full X of 1 for a drag 150
        // right of the centre.
        left.OnDrag(At(400, 250));
        right.OnDrag(At(400, 250));
        Assert.Equal((1f, 0f), (left.X, right.X));

        var tutorial = Compose(() => New<TutorialController>("isSimple", true));
        var tutorialRight = Base<JoyStickController>(Vector2.zero, "currentSide", Side.Right, "isTutorial", true);
        var tutorialLeft = Base<JoyStickController>(Vector2.zero, "currentSide", Side.Left, "isTutorial", true);
        Step();
        // Setting currentStep by hand skips the timed flow. Boom keeps only the right stick's Y.
        // Bucket lets both X axes through. Rotate zeroes the right X but keeps the left.
        tutorial.currentStep = TutorialStep.Boom;
        tutorialRight.OnDrag(At(400, 400));
        Assert.Equal((0f, 1f), (tutorialRight.X, tutorialRight.Y));
        tutorial.currentStep = TutorialStep.Bucket;
        tutorialRight.OnDrag(At(400, 250));
        tutorialLeft.OnDrag(At(400, 250));
        Assert.Equal((1f, 0f), (tutorialRight.X, tutorialLeft.X));
        tutorial.currentStep = TutorialStep.Rotate;
        tutorialRight.OnDrag(At(400, 250));
        tutorialLeft.OnDrag(At(400, 250));
        Assert.Equal((0f, 1f), (tutorialRight.X, tutorialLeft.X));
    }

    /// <summary>Runs at 20 frames a second, then one frame that shows the last pose.</summary>
    static void Drive(float seconds)
    {
        // The arm asserts follow a rate of 1 per second at full input, so a 0.2 s drive moves 0.5
        // to 0.7 or to 0.3.
        Host.Run(seconds, 0.05f);
        Host.Step(0);
    }

    /// <summary>
    /// A Rock body is put straight into currentHits, so the guard counts as touching without any
    /// physics contact.
    /// </summary>
    static void Block(BoundsCollider bounds) => bounds.currentHits.Add(Body("Rock"));

    /// <summary>
    /// Reads the arm's BoundsCollider field by name: back, left or right.
    /// </summary>
    static BoundsCollider Guard(Component arm, string name) => (BoundsCollider)Field(arm, name);

    [Fact]
    public void J11_ExcavatorArm()
    {
        var (left, right) = (New<JoyStickController>(), New<JoyStickController>());
        var arm = Arm<ExcavatorAnimatorController>(left, right);
        var animator = arm.GetComponent<Animator>();
        Step();
        Assert.Equal("ExcavatorController", animator.runtimeAnimatorController.name);
        Assert.Equal(("StickBucket", 0.5f), (animator.GetCurrentAnimatorStateInfo(0).IsName("StickBucket") ? "StickBucket" : "", Pose(arm, 0)));
        // Full inputs for 0.25 s move each index 0.25 from 0.5. Right Y 1 raises index 2 to 0.75,
        // left Y -1 lowers index 0 to 0.25, and left X 1 lowers index 3 to 0.25.
        right.Y = 1;
        left.Y = -1;
        left.X = 1;
        Drive(0.25f);
        Assert.Equal(0.75f, Pose(arm, 2), 2);
        Assert.Equal(0.25f, Pose(arm, 0), 2);
        Assert.Equal(0.25f, Pose(arm, 3), 2);

        // The fill is set directly, so after one Step index 4 reads exactly 0.6; Shake shows up as
        // a single Shake trigger.
        arm.SetBucketFill(0.6f);
        arm.Shake();
        Step();
        Assert.Equal(0.6f, Pose(arm, 4));
        Assert.Equal(new[] { "Shake" }, animator.triggers);
        arm.PauseAnimator();
        Assert.False(animator.enabled);

        // With Controls 1 a newly built arm gets ExcavatorAlternate. A zero-length Host.Step lets
        // it enter the Bucket state on layer 1 before any time passes.
        PlayerPrefs.SetInt("Controls", 1);
        var alternate = Arm<ExcavatorAnimatorController>(left, right);
        right.X = 1;
        Host.Step(0);
        Assert.Equal("ExcavatorAlternate", alternate.GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.True(alternate.GetComponent<Animator>().GetCurrentAnimatorStateInfo(1).IsName("Bucket"));
        // 0.2 s of right X 1 takes index 1 from 0.5 to 0.7.
        Drive(0.2f);
        Assert.Equal(0.7f, Pose(alternate, 1), 2);
    }

    [Fact]
    public void BlockedCollidersLetAPartOnlyRetreat()
    {
        var (left, right) = (New<JoyStickController>(), New<JoyStickController>());
        var arm = Arm<ExcavatorAnimatorController>(left, right);
        Step();
        // With the back guard hit, right Y 1 leaves index 2 at 0.5, but right Y -1 still lowers it
        // to 0.3: a blocked guard stops only one direction.
        Block(Guard(arm, "back"));
        right.Y = 1;
        Drive(0.2f);
        Assert.Equal(0.5f, Pose(arm, 2), 3);
        right.Y = -1;
        Drive(0.2f);
        Assert.Equal(0.3f, Pose(arm, 2), 2);

        // The left guard holds index 3 against left X -1 but not against X 1. Once the left guard
        // is cleared and the right one hit, the right guard holds against X 1, and X -1 brings
        // index 3 back to 0.5.
        Block(Guard(arm, "left"));
        left.X = -1;
        Drive(0.2f);
        Assert.Equal(0.5f, Pose(arm, 3), 3);
        left.X = 1;
        Drive(0.2f);
        Assert.Equal(0.3f, Pose(arm, 3), 2);
        Guard(arm, "left").currentHits.Clear();
        Block(Guard(arm, "right"));
        Drive(0.2f);
        Assert.Equal(0.3f, Pose(arm, 3), 2);
        left.X = -1;
        Drive(0.2f);
        Assert.Equal(0.5f, Pose(arm, 3), 2);
        // Destroying the blocking body, without clearing currentHits, is enough for CanMove to be
        // true a frame later.
        Object.Destroy(Guard(arm, "right").currentHits[0].gameObject);
        Step();
        Assert.True(Guard(arm, "right").CanMove);
    }

    [Fact]
    public void HoeRamAndAlternateArmsKeepTheirConstraints()
    {
        var (left, right) = (New<JoyStickController>(), New<JoyStickController>());
        var hoe = Arm<HoeRamExcavatorAnimatorController>(left, right);
        Step();
        // On the hoe ram arm, a hit right guard holds index 0 against left Y -1 and index 2
        // against right Y 1. Left Y 1 still raises index 0 to 0.7.
        Block(Guard(hoe, "right"));
        left.Y = -1;
        right.Y = 1;
        Drive(0.2f);
        Assert.Equal(0.5f, Pose(hoe, 0), 3);
        Assert.Equal(0.5f, Pose(hoe, 2), 3);
        left.Y = 1;
        Drive(0.2f);
        Assert.Equal(0.7f, Pose(hoe, 0), 2);

        var (altLeft, altRight) = (New<AlternateJoyStickController>(), New<AlternateJoyStickController>());
        // This arm is wired by hand; Clip pairs stick, bucket, boom, rotate and fill with indices
        // 0 to 4.
        var alternate = Compose(() => Add<AlternateExcavatorAnimatorController>(new GameObject("alt", typeof(Animator)),
            "leftJoyStickController", altLeft, "rightJoyStickController", altRight, "stick", Clip("Stick", 0), "bucket", Clip("Bucket", 1),
            "boom", Clip("Boom", 2), "rotate", Clip("Rotate", 3), "fill", Clip("Fill", 4), "left", Bounds(), "right", Bounds(), "back", Bounds()));
        Step();
        // This arm starts with the bucket, index 1, at 0.4 rather than 0.5.
        Assert.Equal((0.4f, 0.5f), (Pose(alternate, 1), Pose(alternate, 3)));
        // With the back guard hit, right X 1 leaves the bucket at 0.4, while left X 1 still lowers
        // rotate to 0.3.
        Block(Guard(alternate, "back"));
        altRight.X = 1;
        altLeft.X = 1;
        Drive(0.2f);
        Assert.Equal(0.4f, Pose(alternate, 1), 3);
        Assert.Equal(0.3f, Pose(alternate, 3), 2);
        alternate.SetBucketFill(0.5f);
        Step();
        Assert.Equal(0.5f, Pose(alternate, 4));
    }

    [Fact]
    public void J12_PrototypeRigs()
    {
        var keys = Compose(() => Add<ExcavatorAnimator>(new GameObject("rig", typeof(Animator))));
        // The asserts below follow W held for ten frames, then a 0.1 s drive. That leaves index 0
        // at 0.6. A rightJoystickY of 0.1 leaves index 2 at 0.5, while leftJoystickX 1 lowers
        // index 3 to 0.4.
        Input.SetKey(KeyCode.W, true);
        Step(10);
        Input.SetKey(KeyCode.W, false);
        keys.rightJoystickY = 0.1f;
        keys.leftJoystickX = 1f;
        Drive(0.1f);
        Assert.Equal(0.6f, Pose(keys, 0), 2);
        Assert.Equal(0.5f, Pose(keys, 2), 3);
        Assert.Equal(0.4f, Pose(keys, 3), 2);

        // leftJoystickY 1 for 0.5 s at speedX 2 moves the handle's local x to -1, which is minus
        // speedX times the time.
        var ik = Compose(() => New<IKAnimator>("speedX", 2f, "speedY", 1f, "handle", new GameObject("handle").transform));
        ik.leftJoystickY = 1;
        Drive(0.5f);
        Assert.Equal(-1f, ik.handle.localPosition.x, 3);

        var (bottom, side) = (New<BucketBottomCollider>(), New<RightCubeCollider>());
        var big = Compose(() => Add<BigExcavator>(new GameObject("big", typeof(Animator)), "rightCollider", side, "leftCollider", New<RightCubeCollider>(),
            "bottomCollider", bottom));
        // With maxFill 3, one dirt body fills a third, so index 4 reads 1/3. The bucket and the
        // excavator are linked both ways.
        var bucket = Compose(() => New<BucketCollider>("excavator", big, "maxFill", 3));
        big.bucketCollider = bucket;
        Step();
        var dirt = Body("Dirt");
        Enter(bucket, dirt);
        Step(2);
        // == null holds once the dirt object has been destroyed, here within two frames.
        Assert.True(dirt == null);
        Assert.Equal(1f / 3, Pose(big, 4), 3);
        // Pointer 7 held for ten frames takes index 2 to 0.59. Then, with the bottom collider hit,
        // right Y 1 for five frames moves it only to 0.6.
        big.PointerDown(7);
        Step(10);
        big.PointerUp(7);
        Assert.Equal(0.59f, Pose(big, 2), 3);
        Enter(bottom, Body("Rock"));
        big.rightJoystickY = 1;
        Step(5);
        Assert.Equal(0.6f, Pose(big, 2), 3);
        // A side hit with left X -1 still lets index 3 reach 0.7 in 0.2 s.
        Enter(side, Body("Rock"));
        big.leftJoystickX = -1;
        Drive(0.2f);
        Assert.Equal(0.7f, Pose(big, 3), 2);
        // With the bucket full, a Rock entering makes canMove false and its exit makes it true
        // again.
        bucket.currentFill = 3;
        var rock = Body("Rock");
        Enter(bucket, rock);
        Assert.False(bucket.canMove);
        Enter(bucket, rock, "OnTriggerExit");
        Assert.True(bucket.canMove);

        // At resolution 1, one Step builds 900 clones of this BoxCollider prefab.
        var level1 = Host.Prefab("level1", typeof(BoxCollider));
        var farm = Compose(() => New<SimpleVoxelFarm>("resolution", 1f, "level1Prefab", level1, "level2Prefab", Host.Prefab("level2"),
            "currentBlockType", level1, "bucket", bucket, "dirtParticles", New<ParticleSystem>()));
        Step();
        Assert.Equal(900, Object.FindObjectsOfType<Transform>().Count(t => t.name == "level1(Clone)"));
        // A drop with the bucket over (5,5) leaves a level1 block at height 0 there after 1.1 s.
        // Over (500,500) the object count stays the same and nothing is logged as an error.
        bucket.transform.position = new Vector3(5, 2, 5);
        Step();
        farm.Drop();
        Run(1.1f);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "level1(Clone)" && t.position == new Vector3(5, 0, 5));
        int blocks = Object.FindObjectsOfType<Transform>().Length;
        bucket.transform.position = new Vector3(500, 2, 500);
        Step();
        farm.Drop();
        Run(1.1f);
        Assert.Equal(blocks, Object.FindObjectsOfType<Transform>().Length);
        Assert.Empty(Host.Errors);

        // The cube at the origin sits inside the truck's BoxCollider, which produces the log. Of
        // the two piles, only the one at the origin is counted.
        var test = Compose(() => Add<Test>(new GameObject("truck", typeof(BoxCollider)), "testObject", new GameObject("cube").transform));
        Step();
        Assert.Contains("In the bounds of the truck.", Host.Logs);
        var piles = new System.Collections.Generic.List<Vector3> { Vector3.zero, new Vector3(3, 0, 0) };
        test.CheckNumberOfCubesInTruck(ref piles);
        Assert.Equal(1, test.numberOfDirtCubes);
    }

    [Fact]
    public void BucketOnDragFollowsTheFinger()
    {
        var (drag, camera) = Compose(() =>
        {
            var cam = Add<Camera>(new GameObject("Main Camera") { tag = "MainCamera" });
            // The camera looks along +z from -10 toward the bucket at z 2, and the dragged target
            // is expected to stay at z 0.
            cam.transform.position = new Vector3(0, 0, -10);
            var bucket = new GameObject("bucket").transform;
            bucket.position = new Vector3(0, 0, 2);
            var d = Add<BucketOnDrag>(new GameObject("target", typeof(BoxCollider)), "bucket", bucket, "excavator", bucket);
            return (d, cam);
        });
        Step();
        // A touch that begins at (960,540) and moves to x 1500 carries the target past x 1.
        Input.SetTouches(new Touch { position = new Vector2(960, 540), phase = TouchPhase.Began });
        Step();
        Input.SetTouches(new Touch { position = new Vector2(1500, 540), phase = TouchPhase.Moved });
        Step();
        Assert.True(drag.transform.position.x > 1f);
        Assert.Equal(0f, drag.transform.position.z, 3);
        float x = drag.transform.position.x;
        // Once the touch has ended, a later Moved touch at x 200 leaves the target where it was.
        Input.SetTouches(new Touch { position = new Vector2(1500, 540), phase = TouchPhase.Ended });
        Step();
        Input.SetTouches(new Touch { position = new Vector2(200, 540), phase = TouchPhase.Moved });
        Step();
        Assert.Equal(x, drag.transform.position.x);

        // With no touches, the held left mouse button drives the drag instead; moving back to
        // (960,540) returns the target to x 0.
        Input.SetTouches();
        Input.mousePosition = new Vector3(1500, 540);
        Input.SetMouseButton(0, true);
        Step();
        Input.mousePosition = new Vector3(960, 540);
        Step();
        Assert.Equal(0f, drag.transform.position.x, 3);
    }

    [Fact]
    public void UIManagerHidesAndShowsTheLevelUI()
    {
        Host.ScreenWidth = 2160;
        var timer = Compose(() => New<Timer>());
        var ui = Compose(() => New<UIManager>("leftJoystick", new GameObject("l"), "rightJoystick", new GameObject("r"), "doneButton", new GameObject("d"),
            "instructionPanel", new GameObject("i"), "scorePanel", new GameObject("s"), "timer", timer, "percentageText", Label(), "timeText", Label(),
            "left", new GameObject("left"), "right", new GameObject("right")));
        Step();
        // Before OnLetsGo the sticks, done button and score panel are hidden and left is shown;
        // OnLetsGo swaps them. After OnDone and SetScore the score shows with a % sign and the
        // timer reads 00:00.
        Assert.False(ui.leftJoystick.activeSelf || ui.doneButton.activeSelf || ui.scorePanel.activeSelf);
        Assert.True(ui.left.activeSelf);
        ui.OnLetsGo();
        Assert.True(ui.leftJoystick.activeSelf && ui.rightJoystick.activeSelf && !ui.instructionPanel.activeSelf && !ui.left.activeSelf);
        ui.OnDone();
        ui.SetScore("95");
        Assert.True(ui.scorePanel.activeSelf && ui.right.activeSelf && !ui.doneButton.activeSelf);
        Assert.Equal(("00:00", "95%"), (ui.timeText.text, ui.percentageText.text));
    }

    [Fact]
    public void J31_Kendra()
    {
        Audio();
        var kendra = Kendra(false);
        Step();
        // While isRunning is true, ShowExclamation keeps the question icon.
        Assert.Equal("Dig the trench.\nMind the pipe.", kendra.instructionText.text);
        Assert.True(kendra.isRunning);
        kendra.ShowExclamation();
        Assert.Same(kendra.questionIcon, kendra.notificationIcon.sprite);
        // After 5.6 s the instruction has stopped, so ShowExclamation shows the exclamation icon,
        // picks one of damageStrings and plays exactly one of the three barks.
        Run(5.6f);
        Assert.False(kendra.isRunning);
        kendra.ShowExclamation();
        Assert.Same(kendra.exclamationIcon, kendra.notificationIcon.sprite);
        Assert.Contains(kendra.exclamationText.text, kendra.damageStrings);
        Assert.Equal(1, Plays("Bark1", "Bark2", "Bark3"));
        // ShowInstruction starts it again; 5.1 s later the question icon is back and it has
        // stopped.
        kendra.ShowInstruction();
        Run(5.1f);
        Assert.Same(kendra.questionIcon, kendra.notificationIcon.sprite);
        Assert.False(kendra.isRunning);

        // The tutorial variant waits: at 1.2 s the bubble has reached full scale but is not
        // running yet, and by 1.6 s it is.
        var tutorial = Kendra(true);
        Run(1.2f);
        Assert.False(tutorial.isRunning);
        Assert.Equal(Vector3.one, ((TweenScaleController)Field(tutorial, "characterBubble")).transform.localScale);
        Run(0.4f);
        Assert.True(tutorial.isRunning);
    }

    [Fact]
    public void J32_Tutorial()
    {
        var (tutorial, left, right, ui, text) = Tutorial(false);
        Assert.Equal(1, PlayerPrefs.GetInt("Controls"));
        // The Stick step starts between 4.9 s and 5.1 s, and its left capsule panel is showing 1.3
        // s later.
        Run(4.9f);
        Assert.Equal(TutorialStep.None, tutorial.currentStep);
        Run(0.2f);
        Assert.Equal(TutorialStep.Stick, tutorial.currentStep);
        Run(1.3f);
        Assert.True(Panel(ui, "leftCapsulePanel").IsShowing);

        // A full gesture on the left stick gives NICE JOB! and hides the panel within 0.6 s; the
        // step becomes Boom 2 s after that.
        Gesture(left, s => s.Y = 1, s => s.Y = -1);
        Run(0.6f);
        Assert.Equal("NICE JOB!", text.text);
        Assert.False(Panel(ui, "leftCapsulePanel").IsShowing);
        Run(2f);
        Assert.Equal(TutorialStep.Boom, tutorial.currentStep);
        Gesture(right, s => s.Y = 1, s => s.Y = -1);
        Run(2.6f);
        Assert.Equal(("AWESOME!", TutorialStep.Bucket), (text.text, tutorial.currentStep));
        Run(1f);
        // In the Bucket step the right stick shows the circle art.
        Assert.Same(Field(ui, "circle"), right.GetComponent<Image>().sprite);
        Gesture(right, s => s.X = 1, s => s.X = -1);
        Run(2.6f);
        Assert.Equal(("THAT'S IT!", TutorialStep.Rotate), (text.text, tutorial.currentStep));
        // Reaching Rotate turns every tutorial arrow on.
        Assert.All((GameObject[])Field(tutorial, "arrows"), a => Assert.True(a.activeSelf));
    }

    [Fact]
    public void TutorialStepNeedsBothExtremesAndARelease()
    {
        var (tutorial, left, right, _, text) = Tutorial(true);
        Assert.Equal(0, PlayerPrefs.GetInt("Controls"));
        // In simple mode a step needs both extremes and then a release. Y 1 and a release stays on
        // Stick; Y -1 held without a release also stays; only the release after it moves on to
        // Boom.
        Run(5.1f);
        left.IsTouchingControls = true;
        left.Y = 1;
        Run(0.5f);
        left.Y = 0;
        left.IsTouchingControls = false;
        Run(3f);
        Assert.Equal(TutorialStep.Stick, tutorial.currentStep);
        left.IsTouchingControls = true;
        left.Y = -1;
        Run(3f);
        Assert.Equal(TutorialStep.Stick, tutorial.currentStep);
        left.IsTouchingControls = false;
        left.Y = 0;
        Run(2.6f);
        Assert.Equal(TutorialStep.Boom, tutorial.currentStep);
        // In simple mode the Boom gesture leads straight to Rotate, with no Bucket step.
        Gesture(right, s => s.Y = 1, s => s.Y = -1);
        Run(2.6f);
        Assert.Equal(("THAT'S IT!", TutorialStep.Rotate), (text.text, tutorial.currentStep));
    }

    static TutorialInfoPanelController Panel(JoyStickUIController ui, string name) => (TutorialInfoPanelController)Field(ui, name);

    /// <summary>
    /// Holds the touch and shows max, then min, for one frame each. It then centres and releases
    /// for a third frame: the full movement each tutorial step completes on.
    /// </summary>
    static void Gesture(JoyStickController stick, System.Action<JoyStickController> max, System.Action<JoyStickController> min)
    {
        stick.IsTouchingControls = true;
        max(stick);
        Step();
        min(stick);
        Step();
        stick.X = stick.Y = 0;
        stick.IsTouchingControls = false;
        Step();
    }

    /// <summary>
    /// The info panels, the sticks' TweenScaleControllers and the LevelCompleteAnimator are wired
    /// in. The animator's text tween sits on the returned Label, so that label's text is where NICE
    /// JOB! and the later messages appear.
    /// </summary>
    static (TutorialController, JoyStickController, JoyStickController, JoyStickUIController, Text) Tutorial(bool simple)
    {
        Audio();
        return Compose(() =>
        {
            TutorialInfoPanelController Info() => New<TutorialInfoPanelController>("background", Add<TweenAlpha>(new GameObject("bg", typeof(Image))),
                "arrow", Tween<TweenPosition>(), "instruction", Label());
            JoyStickController Stick() => Add<JoyStickController>(Add<TweenScaleController>(new GameObject("stick", typeof(Image))).gameObject);
            var (left, right) = (Stick(), Stick());
            var ui = New<JoyStickUIController>("leftJoyStick", left.GetComponent<TweenScaleController>(), "righJoyStick", right.GetComponent<TweenScaleController>(),
                "capsule", Art("capsule"), "circle", Art("circle"), "leftCapsuleRings", new GameObject(), "leftCircleRings", new GameObject(),
                "rightCapsuleRings", new GameObject(), "rightCircleRings", new GameObject(), "leftCapsulePanel", Info(), "leftCirclePanel", Info(),
                "rightCapsulePanel", Info(), "rightCirclePanel", Info());
            var text = Label();
            var complete = New<LevelCompleteAnimator>("background", Tween<TweenAlpha>(), "text", Add<TweenAlpha>(text.gameObject),
                "left", Tween<TweenPosition>(), "right", Tween<TweenPosition>());
            var tutorial = New<TutorialController>("isSimple", simple, "joyStickUIController", ui, "leftJoyStickController", left,
                "rightJoyStickController", right, "levelCompleteAnimator", complete, "arrows", new[] { new GameObject("arrow") });
            return (tutorial, left, right, ui, text);
        });
    }
}
