/*
 * Drives the obstacle and hazard controllers through scripted scenes and checks what they report.
 * Each test builds objects inside Compose, moves time forward with Step or Run, and feeds contacts
 * through Enter. It then checks counters, animator triggers, sound play counts and the
 * LevelDoneData flags. Builder helpers (Bucket, Roccer, Guarded, Hittable, Traffic) set up the
 * scenes that several tests share, and Tip swings a bucket through its parent pivot. Tests that
 * call Scoring read damage from the object it returns. The one test that skips Scoring expects
 * ScoreManager.instance to stay null.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ObstacleTests : Stage
{
    /// <summary>
    /// Unity names Instantiate copies with a "(Clone)" suffix, so this counts the live copies
    /// spawned from the prefab called name.
    /// </summary>
    static int Clones(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");

    static Collider Player() => Body("Player");

    /// <summary>A bucket controller T on a child of a pivot that the test tips.</summary>
    static (T bucket, Transform pivot) Bucket<T>(params object[] fields) where T : Component
    {
        var pivot = new GameObject("pivot").transform;
        // fields is a flat list of name/value pairs. A fresh "rayCenter" transform is always
        // placed before the caller's pairs, so callers pass only the fields specific to the bucket
        // kind.
        var bucket = Compose(() => New<T>(new object[] { "rayCenter", new GameObject("ray").transform }.Concat(fields).ToArray()));
        // Parenting the bucket under the pivot lets Tip rotate it through its parent, leaving the
        // bucket's own local rotation untouched.
        bucket.transform.SetParent(pivot);
        return (bucket, pivot);
    }

    /// <summary>
    /// Sets an absolute z angle in degrees rather than adding to the current one, so Tip(pivot, 0)
    /// always returns the bucket to upright.
    /// </summary>
    static void Tip(Transform pivot, float angle) => pivot.rotation = Quaternion.Euler(0, 0, angle);

    [Fact]
    public void J19_RocksInTheBucket()
    {
        Audio();
        var fill = Compose(() => Add<RockAnimatorController>(new GameObject("fill", typeof(Animator))));
        var (bucket, pivot) = Bucket<RockDigAndDropController>("maxFill", 2, "animatorController", fill, "rockPrefab", Host.Prefab("rock"));
        Step();
        // Three rocks are offered against maxFill 2. The first two are taken and destroyed, so
        // Unity's overloaded == reports them as null, and the third stays in the scene.
        var grabs = Enumerable.Range(0, 3).Select(i => Body("RockGrab")).ToArray();
        foreach (var rock in grabs) Enter(bucket, rock);
        // Soil is not a rock, so it must leave the fill at 2.
        Enter(bucket, Body("Soil"));
        Step();
        Assert.Equal(2, bucket.currentFill);
        Assert.Equal((true, true, false), (grabs[0] == null, grabs[1] == null, grabs[2] == null));
        // One scoop sound plays for the whole batch, not one per rock.
        Assert.Equal(1, Plays("Scoop Rocks"));
        // A fill of 2 out of maxFill 2 drives the fill pose to 1.
        Assert.Equal(1f, Pose(fill, 0));
        // Tipping to 250 degrees drops one rock by the next Step. The checks that follow place the
        // second drop after 0.15 s but by 0.25 s, which means drops are spaced in time.
        Tip(pivot, 250);
        Step();
        Assert.Equal((1, 1), (bucket.currentFill, Clones("rock")));
        Run(0.15f);
        Assert.Equal(1, Clones("rock"));
        Run(0.1f);
        Assert.Equal((0, 2), (bucket.currentFill, Clones("rock")));
        // An empty bucket brings the fill pose back to 0.
        Assert.Equal(0f, Pose(fill, 0));
    }

    [Fact]
    public void J20_Basketball()
    {
        Scoring();
        var fill = Compose(() => Add<BasketballAnimatorController>(new GameObject("fill", typeof(Animator))));
        var ballPrefab = Host.Prefab("ball", typeof(SphereCollider), typeof(BasketballDropPrefabController));
        // With maxFill 1, a single pickup fills the bucket, so each shot in the loop below needs
        // one reload.
        var (bucket, pivot) = Bucket<BasketballDigAndDropController>("maxFill", 1, "animatorController", fill, "basketballPrefab", ballPrefab);
        var (hoop, worker) = Compose(() =>
        {
            New<SwishChecker>();
            return (Add<HoopAnimatorController>(new GameObject("hoop", typeof(Animator)), "firework", New<ParticleSystem>()),
                Add<BasketballWorkerAnimatorController>(new GameObject("worker", typeof(Animator))));
        });
        var pickup = Compose(() => Add<BasketballPickupController>(new GameObject("pickup") { tag = "Basketball" }));
        Step();
        // Scooping the pickup hides it by turning off both its renderer and its collider, and it
        // does not destroy it.
        Enter(bucket, pickup.GetComponent<Collider>());
        Assert.False(pickup.GetComponent<MeshRenderer>().enabled || pickup.GetComponent<Collider>().enabled);
        Assert.Equal(1, Plays("Basketball Scoop"));
        Step();
        Assert.Equal(1f, Pose(fill, 0));

        // A tilt of only 1 degree is already enough to release the ball.
        Tip(pivot, 1);
        Step();
        var ball = Object.FindObjectsOfType<BasketballDropPrefabController>().Single();
        // A ball that reaches the DigCollider without passing the Basket counts as a miss. It
        // plays one boo, and after 2.1 s the ball is gone and the pickup is visible again.
        Enter(ball, Body("DigCollider"));
        Assert.Equal(1, Plays("Boo1", "Boo2", "Boo3"));
        Run(2.1f);
        Assert.True(ball == null);
        Assert.True(pickup.GetComponent<MeshRenderer>().enabled);

        // Each round sets the bucket upright, reloads, tips and shoots. Basket comes before
        // DigCollider, so every shot scores. Task Complete must sound only on the fourth score,
        // which makes four the target.
        for (int i = 0; i < 4; i++)
        {
            Tip(pivot, 0);
            Step();
            Enter(bucket, pickup.GetComponent<Collider>());
            Tip(pivot, 1);
            Run(0.25f);
            // Last() takes the ball spawned most recently, since earlier balls may still exist.
            var shot = Object.FindObjectsOfType<BasketballDropPrefabController>().Last();
            Enter(shot, Body("Basket"));
            Enter(shot, Body("DigCollider"));
            Assert.Equal(i == 3 ? 1 : 0, Plays("Task Complete"));
        }
        Assert.Equal(4, bucket.Score);
        Assert.True(LevelDoneData.correctStar);
        // 5.1 s after the last shot every ball is gone and the pickup is hidden again.
        Run(5.1f);
        Assert.Empty(Object.FindObjectsOfType<BasketballDropPrefabController>());
        Assert.False(pickup.GetComponent<MeshRenderer>().enabled);

        // Touching the SwishChecker with the pickup's collider fires the celebration: a Swish
        // trigger on the hoop, a Clap on the worker, the hoop's firework and one of the score
        // sounds.
        Enter(Object.FindObjectOfType<SwishChecker>(), pickup.GetComponent<Collider>());
        Assert.Equal(new[] { "Swish" }, hoop.GetComponent<Animator>().triggers);
        Assert.Equal(new[] { "Clap" }, worker.GetComponent<Animator>().triggers);
        Assert.True(((ParticleSystem)Field(hoop, "firework")).isPlaying);
        Assert.Equal(1, Plays("Basketball Score", "Basketball Score 01", "Basketball Score 02"));
    }

    static (RocksController rocks, Animator dozer, List<RoccerController> boulders) Roccer(int count)
    {
        Scoring();
        return Compose(() =>
        {
            var boulders = Enumerable.Range(0, count).Select(i =>
            {
                var boulder = new GameObject("boulder" + i, typeof(Animator));
                // Each rock is tagged "Rock" and sits under its own boulder object. That boulder
                // carries the Animator that receives the Roll trigger.
                var rock = Add<RoccerController>(new GameObject("rock" + i, typeof(BoxCollider)) { tag = "Rock" }, "particle", New<ParticleSystem>());
                rock.transform.SetParent(boulder.transform);
                return rock;
            }).ToList();
            var dozer = Add<DozerAnimatorController>(new GameObject("dozer", typeof(Animator)));
            Add<RoccerWorkerAnimatorController>(new GameObject("worker", typeof(Animator)));
            // ToList hands the controller a separate copy, so the list the test keeps is not the
            // same object the controller holds.
            return (New<RocksController>("roccerControllers", boulders.ToList(), "dozerAnimator", dozer), dozer.GetComponent<Animator>(), boulders);
        });
    }

    /// <summary>
    /// Calls the rock's collision handler by message, with a collision whose other object is the
    /// player body.
    /// </summary>
    static void Hit(RoccerController rock) => rock.SendMessage("OnCollisionEnter", new Collision(Player().gameObject));

    [Fact]
    public void J21_Roccer()
    {
        var (rocks, dozer, boulders) = Roccer(4);
        Step();
        // Every boulder starts inactive until the dozer pushes.
        Assert.All(boulders, b => Assert.False(b.gameObject.activeInHierarchy));
        // After 2.1 s the dozer has been told to Push, exactly one boulder is active and rolling,
        // and RocksLeft has dropped from 4 to 3.
        Run(2.1f);
        Assert.Equal(new[] { "Push" }, dozer.triggers);
        var rolling = boulders.Single(b => b.gameObject.activeInHierarchy);
        Assert.Equal(new[] { "Roll" }, rolling.GetComponentInParent<Animator>().triggers);
        Assert.Equal(3, rocks.RocksLeft);
        // The dozer's animation event together with 0.6 s of time brings RocksLeft down to 2.
        dozer.SendMessage("PushEvent");
        Run(0.6f);
        Assert.Equal(2, rocks.RocksLeft);

        // The rock is hit twice, but only one score sound is allowed, so a rock scores once.
        Hit(rolling);
        Hit(rolling);
        Assert.True(((ParticleSystem)Field(rolling, "particle")).isPlaying);
        Assert.Equal(1, Plays("RoccerScore1", "RoccerScore2", "RoccerScore3"));
        Assert.Equal(new[] { "Clap" }, Object.FindObjectOfType<RoccerWorkerAnimatorController>().GetComponent<Animator>().triggers);
        // The scored rock is destroyed within 1.1 s and counted in rocksDestroyed.
        Run(1.1f);
        Assert.True(rolling == null);
        Assert.Equal(1, rocks.rocksDestroyed);

        var truck = Compose(() => Add<TruckRockController>(new GameObject("truck", typeof(Animator))));
        Step();
        var missed = boulders.Where(b => b != null && b.gameObject.activeInHierarchy).First();
        // A rolling rock that reaches the truck instead of being hit is removed. It triggers
        // "Rock" on the truck and plays one boo, and the level does not complete.
        Enter(truck, missed.GetComponent<Collider>());
        Step();
        Assert.True(missed == null);
        Assert.Equal(new[] { "Rock" }, truck.GetComponent<Animator>().triggers);
        Assert.Equal(1, Plays("Boo1", "Boo2", "Boo3"));
        Assert.Equal(0, Plays("Task Complete"));
    }

    [Fact]
    public void RoccerScoresOnlyOnceNoRockIsLeft()
    {
        var (rocks, dozer, boulders) = Roccer(4);
        Run(2.1f);
        // The automatic roll at 2.1 s plus three RollRock calls sends out all four rocks, so
        // RocksLeft reaches 0.
        for (int i = 0; i < 3; i++) rocks.RollRock();
        foreach (var rock in boulders.Take(3)) Hit(rock);
        Run(1.1f);
        Assert.Equal((0, 3), (rocks.RocksLeft, rocks.rocksDestroyed));
        // Task Complete sounds once when no rock is left. With only 3 of 4 rocks destroyed, the
        // star is withheld.
        Assert.Equal(1, Plays("Task Complete"));
        Assert.False(LevelDoneData.correctStar);

        // A second scene with five rocks. Four rolls after the automatic one empty it, and 4 of 5
        // destroyed earns the star, so the star threshold lies between those two ratios.
        var (more, _, five) = Roccer(5);
        Run(2.1f);
        foreach (var rock in five.Take(4))
        {
            more.RollRock();
            Hit(rock);
        }
        Run(1.1f);
        Assert.Equal(0, more.RocksLeft);
        Assert.True(LevelDoneData.correctStar);
    }

    [Fact]
    public void J22_Golf()
    {
        // Layer 10 is registered as "Obstacle". The break test below creates its wall on that
        // layer.
        Host.SetLayer("Obstacle", 10);
        Scoring();
        Failing();
        var (ball, win) = Compose(() =>
        {
            var w = New<GolfWinController>("animator", New<Animator>(), "fireworks", New<ParticleSystem>());
            var parent = new GameObject("ball", typeof(Animator));
            var b = Add<GolfBallController>(new GameObject("ballBody"), "ballBreak", New<ParticleSystem>(), "ballRenderer", New<MeshRenderer>(), "golfWin", w);
            b.transform.SetParent(parent.transform);
            return (b, w);
        });
        var animator = ball.GetComponentInParent<Animator>();
        Step();
        // The win animator stays disabled until the ball reaches the goal.
        Assert.False(((Animator)Field(win, "animator")).enabled);
        // The club hit triggers Roll on the parent animator of the ball body.
        Enter(ball, Body("Club"));
        Assert.Equal(new[] { "Roll" }, animator.triggers);
        Enter(ball, Body("Victory"));
        // 1.1 s after reaching Victory, the fireworks and the GolfWin sound have started, but Task
        // Complete is held back. It arrives within 2 s more and sets the star.
        Run(1.1f);
        Assert.True(((Animator)Field(win, "animator")).enabled && ((ParticleSystem)Field(win, "fireworks")).isPlaying);
        Assert.Equal((1, 0), (Plays("GolfWin"), Plays("Task Complete")));
        Run(2f);
        Assert.Equal(1, Plays("Task Complete"));
        Assert.True(LevelDoneData.correctStar);
    }

    [Fact]
    public void ObstacleLayerHitBreaksTheGolfBall()
    {
        Host.SetLayer("Obstacle", 10);
        Scoring();
        Failing();
        var ball = Compose(() => Add<GolfBallController>(new GameObject("ball", typeof(Animator)), "ballBreak", New<ParticleSystem>(),
            "ballRenderer", New<MeshRenderer>(), "golfWin", New<GolfWinController>("animator", New<Animator>())));
        Step();
        // A Tree on the default layer must leave the ball intact.
        Enter(ball, Body("Tree"));
        Assert.True(ball.GetComponent<Animator>().enabled);
        // A body on layer 10 breaks the ball. The animator and renderer are turned off, the break
        // particles play, and the level is marked failed with a boo and Task Fail.
        Enter(ball, Body("Wall", 10));
        Assert.False(ball.GetComponent<Animator>().enabled || ((Renderer)Field(ball, "ballRenderer")).enabled);
        Assert.True(((ParticleSystem)Field(ball, "ballBreak")).isPlaying);
        Assert.Equal((1, 1), (Plays("Boo1", "Boo2", "Boo3"), Plays("Task Fail")));
        Assert.True(LevelDoneData.isFail);
    }

    [Fact]
    public void J23_HoeRam()
    {
        Scoring();
        var (left, right, ram, rock, pieces) = Compose(() =>
        {
            var l = New<HoeRamButtonController>("childButton", new GameObject("l").transform);
            var r = New<HoeRamButtonController>("childButton", new GameObject("r").transform);
            var a = Add<HoeRamAnimatorController>(new GameObject("ram", typeof(Animator)), "leftButton", l, "rightButton", r);
            New<TaskCompleteManager>();
            var p = new GameObject("pieces");
            var b = Add<HoeRamBreakController>(new GameObject("rock", typeof(BoxCollider)), "hoeRamAnimator", a, "rocks", p,
                "rockBreak", New<ParticleSystem>(), "rockBreaking", New<ParticleSystem>(), "duration", 1f);
            return (l, r, a, b, p);
        });
        var bounds = Compose(() => New<HoeRamCollider>());
        Step();
        Assert.False(pieces.activeSelf);
        // Of the rock, a Tree and a RockGrab entering the bounds, only the rock is recorded in
        // currentHits.
        Enter(bounds, rock.GetComponent<Collider>());
        Enter(bounds, Body("Tree"));
        Enter(bounds, Body("RockGrab"));
        Assert.Single(bounds.currentHits);

        var bit = Body("Bit");
        // The bit stays in the rock's trigger. Progress stays at 0 for 0.5 s because neither
        // button is pressed yet.
        Enter(rock, bit, "OnTriggerStay");
        Run(0.5f);
        Assert.Equal(0f, rock.normalizedTime);
        // Pressing a button shrinks its child to 0.75 x scale and plays the ram sound.
        left.OnPointerDown(null);
        Assert.Equal((0.75f, 1), (((Transform)Field(left, "childButton")).localScale.x, Plays("HoeRam")));
        Run(0.5f);
        Assert.True(ram.IsOn);
        // With duration 1, half a second of ramming puts normalizedTime near 0.5. The range allows
        // for frame steps.
        Assert.InRange(rock.normalizedTime, 0.4f, 0.55f);
        // Once the bit leaves the trigger, progress holds its value instead of resetting.
        Enter(rock, bit, "OnTriggerExit");
        Run(0.5f);
        float kept = rock.normalizedTime;
        Assert.InRange(kept, 0.4f, 0.55f);
        left.OnPointerUp(null);
        // Releasing left and pressing right keeps the ram running, since either button is enough.
        right.OnPointerDown(null);
        Enter(rock, bit, "OnTriggerStay");
        // About 0.5 of progress already made plus 0.7 s more passes the duration of 1. The rock
        // starts breaking, and 0.3 s later it is swapped for the pieces object.
        Run(0.7f);
        Assert.True(((ParticleSystem)Field(rock, "rockBreak")).isPlaying);
        Assert.Equal(1, Plays("CrushingRock"));
        Run(0.3f);
        Assert.False(rock.gameObject.activeSelf);
        Assert.True(pieces.activeSelf);
        // With the rock gone, the bounds allow movement again and the task completes.
        Assert.True(bounds.CanMove);
        Assert.Equal(1, Plays("Task Complete"));
        right.OnPointerUp(null);
        Step();
        Assert.False(ram.IsOn);
    }

    static (BoundsCollider bounds, ExcavatorAnimatorController arm, KendraButtonController kendra) Guarded<T>() where T : BoundsCollider
    {
        Audio();
        var kendra = Kendra(false);
        var arm = Arm<ExcavatorAnimatorController>(New<JoyStickController>(), New<JoyStickController>());
        // The bounds controller of type T counts only "Fence" as damaging.
        var bounds = Compose(() => New<T>("damageableTags", new[] { "Fence" }, "damage", New<ParticleSystem>()));
        Run(6f);
        return (bounds, arm, kendra);
    }

    [Fact]
    public void J24_BoundsAndDamage()
    {
        // Scoring is set up before Guarded, so the damage from the fence is recorded on the
        // returned score.
        var score = Scoring();
        var (bounds, arm, kendra) = Guarded<BoundsCollider>();
        var fence = Body("Fence");
        Enter(bounds, fence);
        // A fence contact blocks movement and causes damage effects. It shakes the arm, shows the
        // exclamation icon and adds 1 damage point.
        Assert.False(bounds.CanMove);
        Assert.True(bounds.damage.isPlaying);
        Assert.Equal(1, Plays("Damage Metal"));
        Assert.Contains("Shake", arm.GetComponent<Animator>().triggers);
        Assert.Same(kendra.exclamationIcon, kendra.notificationIcon.sprite);
        Assert.Equal(1f, score.damagePoints);
        Enter(bounds, fence, "OnTriggerExit");
        // Ground blocks movement but adds no damage, so the total stays at 1.
        Enter(bounds, Body("Ground"));
        Assert.Equal(1f, score.damagePoints);
        // The ground is destroyed instead of sending an exit. After one Step movement is allowed
        // again, so a destroyed contact is dropped.
        Object.Destroy(Object.FindObjectsOfType<Collider>().First(c => c.CompareTag("Ground")).gameObject);
        Step();
        Assert.True(bounds.CanMove);

        var (foundation, _, _) = Guarded<FoundationBoundsCollider>();
        // None of these tags block the foundation variant, but a Fence still does.
        foreach (string tag in new[] { "Stake", "DropCollider", "Balloon", "Slide", "Swing" }) Enter(foundation, Body(tag));
        Assert.True(foundation.CanMove);
        Enter(foundation, Body("Fence"));
        Assert.False(foundation.CanMove);
    }

    [Fact]
    public void DamageCountsOnlyWithAScoreManager()
    {
        var (bounds, arm, kendra) = Guarded<BoundsCollider>();
        Enter(bounds, Body("Fence"));
        Assert.True(bounds.damage.isPlaying);
        // Without a score manager the fence still plays its damage effect, but the icon stays on
        // the question sprite. A worker hit afterwards does switch it to the exclamation sprite.
        Assert.Same(kendra.questionIcon, kendra.notificationIcon.sprite);
        var worker = Compose(() => Add<WorkerHitController>(new GameObject("worker", typeof(BoxCollider)), "anim", New<Animator>()));
        Enter(worker, Player());
        Assert.Same(kendra.exclamationIcon, kendra.notificationIcon.sprite);
        Assert.True(ScoreManager.instance == null);
    }

    static T Hittable<T>(params object[] fields) where T : Component => Compose(() =>
    {
        var parent = new GameObject(typeof(T).Name + " parent", typeof(Animator));
        // Each hittable sits on a child with a BoxCollider, and the animator it drives sits on the
        // parent. Triggers reads from that parent.
        var c = Add<T>(new GameObject(typeof(T).Name, typeof(BoxCollider)), fields);
        c.transform.SetParent(parent.transform);
        return c;
    });

    static string[] Triggers(Component c) => c.GetComponentInParent<Animator>().triggers.ToArray();

    [Fact]
    public void J25_Obstacles()
    {
        var score = Scoring();
        var kendra = Kendra(false);
        Run(6f);
        var drone = Hittable<DroneHitController>("droneExplode", New<ParticleSystem>());
        // A player hit stops the drone's animator, plays the explosion and adds 1 damage point.
        // The drone is destroyed within 0.8 s.
        Enter(drone, Player());
        Assert.False(drone.GetComponentInParent<Animator>().enabled);
        Assert.Equal((1, 1f), (Plays("Drone_Explode"), score.damagePoints));
        Assert.Same(kendra.exclamationIcon, kendra.notificationIcon.sprite);
        Run(0.8f);
        Assert.True(drone == null);

        var beam = Hittable<IBeamHitCollider>();
        Enter(beam, Player());
        Assert.Equal(new[] { "Hit" }, Triggers(beam));
        Assert.Equal(2f, score.damagePoints);

        var slides = Compose(() =>
        {
            var animator = Add<SlideAnimatorController>(new GameObject("slides"));
            // (SlideCollider)i turns indexes 0 to 2 into the enum value each slide controller
            // watches.
            var s = Enumerable.Range(0, 3).Select(i => New<SlideHitController>("currentSlide", (SlideCollider)i, "damage", New<ParticleSystem>())).ToArray();
            Host.Set(animator, "slide1", s[0]);
            Host.Set(animator, "slide2", s[1]);
            return Host.Set(animator, "slide3", s[2]);
        });
        Step();
        var slide = Enumerable.Range(1, 3).Select(i => (SlideHitController)Field(slides, "slide" + i)).ToArray();
        // Only the first slide starts active.
        Assert.Equal(new[] { true, false, false }, slide.Select(s => s.gameObject.activeSelf));
        // An enter and exit on each slide fires Hit1 to Hit3 in order. Every slide ends inactive,
        // and each hit adds 1, so damage goes from 2 to 5.
        foreach (var s in slide)
        {
            Enter(s, Player());
            Enter(s, Player(), "OnTriggerExit");
        }
        Assert.Equal(new[] { "Hit1", "Hit2", "Hit3" }, slides.GetComponent<Animator>().triggers);
        Assert.All(slide, s => Assert.False(s.gameObject.activeSelf));
        Assert.Equal(5f, score.damagePoints);

        var swing = Hittable<SwingHitController>("damage", New<ParticleSystem>());
        Host.Set(swing, "anim", swing.GetComponentInParent<Animator>());
        // Two swing hits fire Hit1 then Hit2 and add 2 damage. The collider is off after the
        // second hit, with one play each of Swing1 and Swing2.
        Enter(swing, Player());
        Enter(swing, Player());
        Assert.Equal(new[] { "Hit1", "Hit2" }, Triggers(swing));
        Assert.Equal((7f, false), (score.damagePoints, swing.GetComponent<Collider>().enabled));
        Assert.Equal((1, 1), (Plays("Swing1"), Plays("Swing2")));

        var tree = Hittable<TreeHitController>("particles", New<ParticleSystem>());
        Host.Set(tree, "anim", tree.GetComponentInParent<Animator>());
        // Of a Bit and a Rock touching the tree, the total rises by only 0.25 and the TreeHit
        // sound plays once.
        Enter(tree, Body("Bit"));
        Enter(tree, Body("Rock"));
        Assert.Equal((7.25f, 1), (score.damagePoints, Plays("TreeHit")));

        var worker = Hittable<WorkerHitController>();
        Host.Set(worker, "anim", worker.GetComponentInParent<Animator>());
        // A worker hit adds a full 1, bringing the total to 8.25, and switches off its collider.
        Enter(worker, Player());
        Assert.Equal((8.25f, false, 1), (score.damagePoints, worker.GetComponent<Collider>().enabled, Plays("WorkerHit")));

        var foundation = Compose(() => New<FoundationBoundsCollider>());
        var barrel = Hittable<BarrelHitController>();
        // The barrel inside the foundation bounds does not block movement. A player hit makes it
        // fall and switches off its collider.
        Enter(foundation, barrel.GetComponent<Collider>());
        Enter(barrel, Player());
        Assert.True(foundation.CanMove);
        Assert.Equal(new[] { "Fall" }, Triggers(barrel));
        Assert.False(barrel.GetComponent<Collider>().enabled);

        var balloon = Hittable<BalloonController>();
        var ribbons = Hittable<RibbonsController>();
        Host.Set(ribbons, "animator", ribbons.GetComponentInParent<Animator>());
        var stake = Hittable<StakeBreakController>();
        // Balloon, ribbons and stake each fire one trigger and switch off their collider. They add
        // no damage, so the total stays at 8.25.
        foreach (Component c in new Component[] { balloon, ribbons, stake }) Enter(c, Player());
        Assert.Equal(("Float", "Cut", "Break"), (Triggers(balloon).Single(), Triggers(ribbons).Single(), Triggers(stake).Single()));
        Assert.All(new Component[] { balloon, ribbons, stake }, c => Assert.False(c.GetComponent<Collider>().enabled));
        Assert.Equal(1, Plays("Break Stake"));
        Assert.Equal(8.25f, score.damagePoints);

        var water = New<ParticleSystem>();
        var hydrant = Compose(() => New<FireHydrantController>("water", water));
        // A Rock does not start the hydrant. Two player hits start the water only once.
        Enter(hydrant, Body("Rock"));
        Assert.False(water.isPlaying);
        Enter(hydrant, Player());
        Enter(hydrant, Player());
        Assert.Equal((true, 1), (water.isPlaying, water.plays));

        var spray = new GameObject("spray");
        Compose(() => New<WaterHydrantController>("water", New<ParticleSystem>(), "waterCollider", spray));
        Step();
        // The spray starts on, is off after 4.1 s and is back on after a further 4.25 s, so it
        // cycles.
        Assert.True(spray.activeSelf);
        Run(4.1f);
        Assert.False(spray.activeSelf);
        Run(4.25f);
        Assert.True(spray.activeSelf);
    }

    static (CarsController cars, Car[] each) Traffic()
    {
        Scoring();
        Failing();
        return Compose(() =>
        {
            // Two materials and a send interval of 2 to 3 s. Each car starts idle under the
            // controller.
            var controller = New<CarsController>("materials", new[] { new Material { name = "red" }, new Material { name = "blue" } },
                "minimumInterval", 2, "maximumInterval", 3);
            var cars = Enumerable.Range(0, 2).Select(i =>
            {
                var car = Add<Car>(new GameObject("car" + i, typeof(Animator), typeof(MeshRenderer)));
                car.GetComponent<Animator>().Play("Idle");
                car.transform.SetParent(controller.transform);
                return car;
            }).ToArray();
            return (controller, cars);
        });
    }

    [Fact]
    public void J26_Traffic()
    {
        var (cars, each) = Traffic();
        var arm = Arm<ExcavatorAnimatorController>(New<JoyStickController>(), New<JoyStickController>());
        Run(0.6f);
        // After 0.6 s exactly one car has been sent to Drive and given a material.
        var sent = each.Single(c => c.GetComponent<Animator>().triggers.Contains("Drive"));
        Assert.NotNull(sent.GetComponent<Renderer>().material);
        // With the sent car now in its Drive state, the next 2 s bring at most one new send, and
        // the car that is driving is not sent again.
        sent.GetComponent<Animator>().Play("Drive");
        Run(2f);
        var idle = each.Single(c => c != sent);
        Assert.InRange(idle.GetComponent<Animator>().triggers.Count + sent.GetComponent<Animator>().triggers.Count, 1, 2);
        Assert.Single(sent.GetComponent<Animator>().triggers);

        var crash = Compose(() => New<CarCollider>());
        // A Rock is ignored. A player crash plays one crash sound, stops all the car animators and
        // the excavator arm, and fails the level.
        Enter(crash, Body("Rock"));
        Assert.Equal(0, Plays("VehicleCrash"));
        Enter(crash, Player());
        Assert.Equal(1, Plays("VehicleCrash"));
        Assert.All(each, c => Assert.False(c.GetComponent<Animator>().enabled));
        Assert.False(arm.GetComponent<Animator>().enabled);
        Assert.True(LevelDoneData.isFail);
    }

    [Fact]
    public void TruckCrashStopsTheCarsAndTheExcavator()
    {
        var (cars, each) = Traffic();
        var arm = Arm<ExcavatorAnimatorController>(New<JoyStickController>(), New<JoyStickController>());
        var truck = Compose(() => New<TruckFailCollider>("animator", New<Animator>()));
        Step();
        // Crashing into the truck stops its own animator, every car and the arm, and plays one
        // crash sound and one Task Fail.
        Enter(truck, Player());
        Assert.False(((Animator)Field(truck, "animator")).enabled);
        Assert.All(each, c => Assert.False(c.GetComponent<Animator>().enabled));
        Assert.False(arm.GetComponent<Animator>().enabled);
        Assert.Equal((1, 1), (Plays("VehicleCrash"), Plays("Task Fail")));
    }
}
