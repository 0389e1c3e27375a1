/*
 * Tests for the excavator's dirt grid, bucket, pile stacking, back-fill, level scoring, water pipe
 * and truck sorting, run as xUnit facts on a Stage host. Dig builds the shared scene inside
 * Compose: pools of dirt and pile cubes, a ground body, a drop collider, an arm, and a bucket
 * parented under a tipper transform. It also adds a grid linked back to that bucket and, when
 * asked, a pipe child that scores trench digging. Tests then advance with Step and Run, tilt the
 * bucket with Tip, feed colliders in with Scoop or Enter, and find voxels by grid coordinates with
 * Voxel. Result resets the host before building its own site, so each scoring case starts from a
 * new scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class DiggingTests : Stage
{
    /// <summary>
    /// Edge length of every cube Cube builds, one foot in metres; the position assertions use it as
    /// the spacing of grid cells and piles.
    /// </summary>
    const float Foot = 0.3048f;

    /// <summary>
    /// Holds the components Dig wires up so a test can reach them; pipe stays null unless Dig is
    /// given pipe settings.
    /// </summary>
    class Site
    {
        public GenerateDirtGrid grid;
        public BucketDigAndDropController bucket;
        public ExcavatorAnimatorController arm;
        public SetDirtVoxDiggableStates pipe;
        /// <summary>
        /// Dig parents the bucket under this transform, so Tip turns the bucket by rotating it.
        /// </summary>
        public Transform tipper;
    }

    /// <summary>
    /// Makes a one-foot cube with a box collider and renderer on layer 9; only cubes tagged Dirt
    /// get a DirtVoxel, and only then is the bedrock flag applied.
    /// </summary>
    static GameObject Cube(string name, string tag, bool bedrock = false)
    {
        var cube = Host.Prefab(name, typeof(BoxCollider), typeof(MeshRenderer));
        (cube.tag, cube.layer, cube.transform.localScale) = (tag, 9, Vector3.one * Foot);
        if (tag == "Dirt") Add<DirtVoxel>(cube, "isBedRock", bedrock);
        return cube;
    }

    /// <summary>A 3 x 3 x 2 trench from (0, 0, 0) whose bottom row is bedrock, the bucket above ground at (5, 3, 5).</summary>
    static Site Dig(int rows = 3, object[] grid = null, object[] pipe = null)
    {
        Audio();
        return Compose(() =>
        {
            var site = new Site();
            var voxel = Cube("voxel", "Dirt");
            // The pool gets one prefab per row, the last being bedrock: with three rows the list
            // is voxel, voxel, bedrock, which J14 confirms by finding bedrock at row 2.
            New<DirtCubesObjectPool>("dirtPrefabs", Enumerable.Range(0, rows).Select(y => y == rows - 1 ? Cube("bedrock", "Dirt", true) : voxel).ToArray(), "pooledAmount", 6);
            New<DirtPileObjectPool>("pooledObject", Cube("pile", "Pile"), "pooledAmount", 2);
            // The ground lies under the ray centre; J15 expects piles half a cube above a height
            // of 0.1, half of this body's 0.2 thickness.
            var ground = Body("Ground");
            (ground.transform.position, ground.transform.localScale) = (new Vector3(5, 0, 5), new Vector3(4, 0.2f, 4));
            // The layer-8 drop collider at height 1 lies between the ground and the ray centre at
            // height 3.
            var dropLayer = Body("DropCollider", 8);
            dropLayer.transform.position = new Vector3(5, 1, 5);
            site.arm = Arm<ExcavatorAnimatorController>(New<JoyStickController>(), New<JoyStickController>());
            site.tipper = new GameObject("bucket pivot").transform;
            var center = new GameObject("ray").transform;
            center.position = new Vector3(5, 3, 5);
            // All three rays start from one centre above the ground, and maxFill 3 caps the load,
            // which ScoopingStopsWhileTippedOrFull checks with a fourth scoop.
            site.bucket = New<BucketDigAndDropController>("maxFill", 3, "animatorController", site.arm, "rayCenter", center, "rayLeft", center, "rayRight", center);
            site.bucket.transform.SetParent(site.tipper);
            // Callers' grid settings are appended after the base ones, which is how Result adds a
            // level flag and a cube total.
            site.grid = New<GenerateDirtGrid>(new object[] { "xCount", 3, "yCount", rows, "zCount", 2, "start", new GameObject("start").transform,
                "bucketDigandDropController", site.bucket, "dirtParticles", New<ParticleSystem>(), "shouldGenerateGrid", true }.Concat(grid ?? new object[0]).ToArray());
            // The grid needs the bucket when it is created, so the bucket's link back to the grid
            // can only be set afterwards.
            Host.Set(site.bucket, "generateDirtGrid", site.grid);
            if (pipe != null) site.pipe = Child<SetDirtVoxDiggableStates>(site.grid, pipe);
            return site;
        });
    }

    /// <summary>
    /// Searches the whole scene rather than the site, so Single throws if no voxel, or more than
    /// one, has those coordinates.
    /// </summary>
    static DirtVoxel Voxel(Site site, int x, int y, int z) =>
        Object.FindObjectsOfType<DirtVoxel>().Single(v => (v.x, v.y, v.z) == (x, y, z));

    /// <summary>
    /// Sets an absolute roll about z rather than adding to the current one, so Tip(site, 0) levels
    /// the bucket again.
    /// </summary>
    static void Tip(Site site, float angle) => site.tipper.rotation = Quaternion.Euler(0, 0, angle);

    /// <summary>
    /// Hands the dirt's collider to the bucket through Enter, as a trigger entry.
    /// </summary>
    static void Scoop(Site site, Component dirt) => Enter(site.bucket, dirt.GetComponent<Collider>());

    [Fact]
    public void J14_Trench()
    {
        // The pipe settings mark row 0 at z 1 as the part to dig, giving the three cells (0, 1),
        // (1, 1) and (2, 1) checked below.
        var site = Dig(pipe: new object[] { "minZ", 1, "maxZ", 1, "maxY", 0, "totalCorrectDug", 3 });
        Step();
        var voxels = Object.FindObjectsOfType<DirtVoxel>();
        // 3 x 3 x 2 cells give 18 voxels, while the dirt list leaves out the bedrock row: 3 x 2 x
        // 2 = 12.
        Assert.Equal(18, voxels.Length);
        Assert.Equal(12, site.grid.dirtList.Count);
        Assert.DoesNotContain(site.grid.dirtList, t => t.GetComponent<DirtVoxel>().isBedRock);
        // Cells run from the start along negative x and z while row 0 is the top: cell (2, 0, 1)
        // lands at x = -2 feet, z = -1 foot, and two feet up on top of rows 1 and 2.
        Assert.Equal(new Vector3(-2 * Foot, 2 * Foot, -Foot), Voxel(site, 2, 0, 1).transform.position);
        Assert.Equal(new[] { (0, 1), (1, 1), (2, 1) }, voxels.Where(v => v.shouldBeDug).Select(v => (v.x, v.z)).OrderBy(p => p));
        var dirt = Voxel(site, 1, 0, 1);
        dirt.Dig();
        Assert.True(dirt.isDug && !dirt.GetComponent<Collider>().enabled && !dirt.GetComponent<Renderer>().enabled);
        Voxel(site, 1, 1, 1).Dig();
        // (1, 0, 1) is in the marked part and counts as correct; (1, 1, 1) lies below maxY 0 and
        // counts as incorrect.
        Assert.Equal((1, 1), (site.pipe.CorrectDug, site.pipe.IncorrectDug));
        dirt.Fill();
        Assert.True(!dirt.isDug && dirt.GetComponent<Collider>().enabled && dirt.GetComponent<Renderer>().enabled);
        // Filling the correct cell back in takes its count back to 0.
        Assert.Equal(0, site.pipe.CorrectDug);
        var bedrock = Voxel(site, 0, 2, 0);
        // Bedrock is expected to ignore Dig.
        bedrock.Dig();
        Assert.False(bedrock.isDug);

        Host.Reset();
        // With four rows and isBackFillLevel, rows 0 and 1 start dug and row 2 does not; row 3 is
        // bedrock and not in the list.
        var backFill = Dig(4, new object[] { "isBackFillLevel", true });
        Step();
        Assert.All(backFill.grid.dirtList.Select(t => t.GetComponent<DirtVoxel>()), v => Assert.Equal(v.y < 2, v.isDug));
    }

    [Fact]
    public void J15_ScoopAndDropDirt()
    {
        var site = Dig();
        Step();
        var drops = new List<DropEventArgs>();
        site.bucket.Drop += (s, e) => drops.Add(e);
        // Two scoops fill the bucket to 2 but are expected to play the dig sound only once.
        Scoop(site, Voxel(site, 0, 0, 0));
        Scoop(site, Voxel(site, 1, 0, 0));
        Assert.Equal((2, 1), (site.bucket.currentFill, Plays("Dig Dirt")));
        Assert.True(Voxel(site, 0, 0, 0).isDug);
        Assert.Equal(2, site.grid.numberOfCubesDestroyed);
        Step();
        // Arm pose parameter 4 follows the load as a fraction of maxFill: 2 / 3.
        Assert.Equal(2f / 3, Pose(site.arm, 4), 3);

        // At 300 degrees the bucket drops one load per step onto the ground below the ray centre.
        Tip(site, 300);
        Step();
        Assert.Equal(1, site.bucket.currentFill);
        Assert.Equal("Ground", drops.Single().Hit.transform.tag);
        Run(0.1f);
        Assert.Equal(0, site.bucket.currentFill);
        Run(0.2f);
        // Piles snap to the nearest foot: 5 / 0.3048 = 16.40, plus 0.5 gives 16.90, floored to 16,
        // times 0.3048 gives 4.8768.
        float snapped = Mathf.Floor(5 / Foot + 0.5f) * Foot;
        Assert.True(new Vector3(snapped, 0.1f + Foot / 2, snapped) == site.grid.pileList[0]);
        // The second load lands on the first pile and goes beside it one foot along +x, so one
        // drop hit the ground and one hit a pile.
        Assert.True(site.grid.pileList[0] + new Vector3(Foot, 0, 0) == site.grid.pileList[1]);
        Assert.Equal(2, drops.Count(d => d.Hit.transform.CompareTag("Pile")) + 1);

        Tip(site, 0);
        Step();
        // Takes a pile cube that is active, so an unused pooled cube isn't picked.
        var pile = Object.FindObjectsOfType<Collider>().First(c => c.CompareTag("Pile") && c.gameObject.activeSelf);
        Scoop(site, pile);
        // Scooping a pile hides it and removes one of the two saved pile positions.
        Assert.False(pile.gameObject.activeSelf);
        Assert.Single(site.grid.pileList);
        // Neither a layer-9 body named Soil nor a layer-0 body named Dirt adds to the load, which
        // stays at the 1 from the pile.
        Enter(site.bucket, Body("Soil", 9));
        Enter(site.bucket, Body("Dirt", 0));
        Assert.Equal(1, site.bucket.currentFill);
    }

    [Fact]
    public void StartingPileIsLaidOutFromGrowingPools()
    {
        var site = Dig();
        var original = Cube("original", "Pile");
        original.AddComponent<OriginalPile>();
        Compose(() =>
        {
            // A 2 x 1 x 2 layout needs four pile cubes although the pile pool holds two, and it
            // grows from the start along +x and +z, so one lands at (Foot, 0, Foot).
            New<GenerateDirtPile>("start", new GameObject("pile start").transform, "xCount", 2, "yCount", 1, "zCount", 2);
            New<OriginalPileObjectPool>("pooledObject", original, "pooledAmount", 1);
        });
        Step();
        var piles = Object.FindObjectsOfType<Collider>().Where(c => c.name == "pile(Clone)").ToArray();
        Assert.Equal(4, piles.Length);
        Assert.Contains(piles, p => p.transform.position == new Vector3(Foot, 0, Foot));
        // A back-fill scene lays out original piles instead: three of them from a pool of one.
        Compose(() => New<GenerateDirtPile>("start", new GameObject("original start").transform, "xCount", 3, "yCount", 1, "zCount", 1, "isBackFillScene", true));
        Step();
        var originals = Object.FindObjectsOfType<OriginalPile>();
        Assert.Equal(3, originals.Length);
        // Destroying an original pile counts it and deactivates it.
        site.grid.DestroyPile(originals[0].GetComponent<Collider>());
        Assert.Equal(1, Field(site.grid, "originalPilesDestroyed"));
        Assert.False(originals[0].gameObject.activeSelf);
    }

    [Fact]
    public void ScoopingStopsWhileTippedOrFull()
    {
        var site = Dig();
        Step();
        // A 5 degree tip is expected to set isDrop on the first check, and while it is set a scoop
        // adds nothing.
        Tip(site, 5);
        Step();
        Assert.True(site.bucket.isDrop);
        Scoop(site, Voxel(site, 0, 0, 0));
        Assert.Equal(0, site.bucket.currentFill);
        foreach (float angle in new[] { 0f, 10f, 238f, 239f })
        {
            Tip(site, angle);
            Step();
            Assert.Equal(angle == 239f, site.bucket.isDrop);
        }
        Tip(site, 0);
        Step();
        // Three scoops reach maxFill 3, so the fourth voxel is left undug.
        for (int x = 0; x < 3; x++) Scoop(site, Voxel(site, x, 0, 0));
        Scoop(site, Voxel(site, 0, 0, 1));
        Assert.Equal(3, site.bucket.currentFill);
        Assert.False(Voxel(site, 0, 0, 1).isDug);
    }

    [Fact]
    public void StackingGoesSidesThenDiagonalsThenOnTop()
    {
        var site = Dig();
        Step();
        var origin = new Vector3(0, 5, 0);
        var pile = Compose(() => Body("Pile"));
        pile.transform.position = origin;
        site.grid.pileList.Add(origin);
        // Nine drops on one pile, each hitting it at its own position: the saved positions after
        // the pile itself run four sides (+x, -x, +z, -z), then four diagonals, then one foot on
        // top.
        for (int i = 0; i < 9; i++) site.grid.StartCoroutine(site.grid.RegenerateBox(new DropEventArgs { Hit = new RaycastHit { collider = pile, point = origin } }));
        var offsets = site.grid.pileList.Skip(1).Select(p => p - origin).ToList();
        Assert.Equal(new[] { new Vector3(Foot, 0, 0), new Vector3(-Foot, 0, 0), new Vector3(0, 0, Foot), new Vector3(0, 0, -Foot),
            new Vector3(Foot, 0, Foot), new Vector3(Foot, 0, -Foot), new Vector3(-Foot, 0, Foot), new Vector3(-Foot, 0, -Foot), new Vector3(0, Foot, 0) },
            offsets.ToArray(), new VectorNear());
    }

    [Fact]
    public void BackFillTakesTheNearestDugVoxelOfTheLowestRow()
    {
        // Four rows make row 2 the lowest diggable one; two of its cells and one row-1 cell are
        // dug.
        var site = Dig(4);
        Step();
        foreach (var (x, y) in new[] { (0, 2), (2, 2), (2, 1) }) Voxel(site, x, y, 0).Dig();
        void DropOn(DirtVoxel target) =>
            site.grid.StartCoroutine(site.grid.RegenerateBox(new DropEventArgs { Hit = new RaycastHit { collider = target.GetComponent<Collider>() } }));
        // The first load fills (2, 2, 0), the lowest-row cell nearest the target at x 2, ahead of
        // (0, 2, 0).
        DropOn(Voxel(site, 2, 0, 1));
        Assert.False(Voxel(site, 2, 2, 0).isDug);
        Assert.True(Voxel(site, 0, 2, 0).isDug && Voxel(site, 2, 1, 0).isDug);
        // The next load still prefers the lowest row, filling (0, 2, 0) even though (2, 1, 0) is
        // nearer.
        DropOn(Voxel(site, 2, 0, 1));
        Assert.True(Voxel(site, 2, 1, 0).isDug);
        Assert.False(Voxel(site, 0, 2, 0).isDug);
        // Only once row 2 is full does a load go to row 1.
        DropOn(Voxel(site, 2, 0, 1));
        Assert.False(Voxel(site, 2, 1, 0).isDug);
        // With nothing left dug, another drop must not log an error.
        int errors = Host.Errors.Count;
        DropOn(Voxel(site, 2, 0, 1));
        Assert.Equal(errors, Host.Errors.Count);
    }

    /// <summary>Scores a drop on the ground at hit after the given piles, as the level flag decides; null when nothing scored.</summary>
    static bool? Result(string flag, Vector3 hit, Vector3[] piles, Action<Site> setup = null, int rows = 3)
    {
        // Resetting first means Voxel and the ground lookup find only this call's site.
        Host.Reset();
        Scoring();
        // Every level gets a total of 2 cubes and a pipe that needs two correct cells in row 0
        // across z 0 to 1.
        var site = Dig(rows, new object[] { flag, true, "totalNumberOfCubes", 2 }, new object[] { "minZ", 0, "maxZ", 1, "maxY", 0, "totalCorrectDug", 2 });
        Step();
        // setup runs after the first step, once the grid exists, and before the piles and drops
        // are added.
        setup?.Invoke(site);
        site.grid.pileList.AddRange(piles);
        var ground = Object.FindObjectsOfType<Collider>().First(c => c.CompareTag("Ground"));
        LevelDoneData.correctStar = !LevelDoneData.correctStar;
        bool before = LevelDoneData.correctStar;
        // Two drops go to the same ground point, matching the total of 2 cubes.
        for (int i = 0; i < 2; i++) site.grid.StartCoroutine(site.grid.RegenerateBox(new DropEventArgs { Hit = new RaycastHit { collider = ground, point = hit } }));
        Run(4.5f);
        int completes = Plays("Task Complete");
        // A level must finish at most once; no Task Complete means nothing was scored.
        Assert.True(completes <= 1);
        return completes == 0 ? (bool?)null : LevelDoneData.correctStar;
    }

    [Fact]
    public void J16_DigLevelResults()
    {
        var nowhere = new Vector3(50, -5, 50);
        // Each level is tried with a drop point that earns the star and one that doesn't, e.g. x 4
        // versus x 2 when moving dirt.
        Assert.Equal(true, Result("isMoveDirtLevel", new Vector3(4, 0, -1), new Vector3[0]));
        Assert.Equal(false, Result("isMoveDirtLevel", new Vector3(2, 0, -1), new Vector3[0]));
        Assert.Equal(true, Result("isDirtDigLevel", new Vector3(0, 2, -18), new Vector3[0]));
        Assert.Equal(false, Result("isDirtDigLevel", new Vector3(0, 2, -16), new Vector3[0]));
        Assert.Equal(true, Result("isTutorialLevel", new Vector3(0, 0, 3), new Vector3[0]));
        Assert.Null(Result("isTutorialLevel", new Vector3(0, 0, 2), new Vector3[0]));
        // Host.Set hands back the grid, so this one line marks six original piles destroyed and
        // sets a total of six cubes.
        Action<Site> moved = s => Host.Set(s.grid, "originalPilesDestroyed", 6).totalNumberOfCubes = 6;
        Assert.Equal(true, Result("isBackFillLevel", nowhere, new Vector3[0], moved, 4));
        // Digging two row-2 cells costs the back-fill star.
        Assert.Equal(false, Result("isBackFillLevel", nowhere, new Vector3[0], s => { moved(s); Voxel(s, 0, 2, 0).Dig(); Voxel(s, 1, 2, 0).Dig(); }, 4));
        // With only one pile moved and five rows, the back-fill level doesn't finish.
        Assert.Null(Result("isBackFillLevel", nowhere, new Vector3[0], s => Host.Set(s.grid, "originalPilesDestroyed", 1), 5));
        Action<Site> dug = s => s.pipe.CorrectDug = 2;
        Assert.Equal(true, Result("isWaterTrenchLevel", new Vector3(8, 2, 7), new Vector3[0], dug));
        Assert.Equal(false, Result("isWaterTrenchLevel", new Vector3(8, 2, 5), new Vector3[0], dug));
        // Without two correct cells the trench level doesn't finish, even at the winning point.
        Assert.Null(Result("isWaterTrenchLevel", new Vector3(8, 2, 7), new Vector3[0]));
        Action<Site> destroyed = s => s.grid.numberOfCubesDestroyed = 2;
        Assert.Equal(true, Result("shouldGenerateGrid", new Vector3(0, 2, 0), new Vector3[0], destroyed));
        Assert.Equal(false, Result("shouldGenerateGrid", new Vector3(0, 1, 0), new Vector3[0], destroyed));
    }

    [Fact]
    public void J17_WaterPipe()
    {
        var score = Scoring();
        var timer = score.timer;
        var water = New<ParticleSystem>();
        // Five rows put bedrock at row 4 and the pipe in z 1 below maxY 1.
        var site = Dig(5, null, new object[] { "minZ", 1, "maxZ", 1, "maxY", 1, "totalCorrectDug", 2, "waterParticleSystem", water });
        Failing();
        Step();
        // Row 3 outside z 1 and row 2 inside it both leave the water off; only the row-3 cell at z
        // 1 hits the pipe.
        Voxel(site, 0, 3, 0).Dig();
        Voxel(site, 0, 2, 1).Dig();
        Assert.False(water.isPlaying);
        var pipe = Voxel(site, 1, 3, 1);
        pipe.Dig();
        Assert.True(water.isPlaying);
        Assert.Equal(pipe.transform.position, water.transform.position);
        Assert.Equal(1, Plays("WaterSpray"));
        // A pipe hit stops the arm animator, marks the level failed by water and stops the score
        // timer.
        Assert.False(site.arm.GetComponent<Animator>().enabled);
        Assert.True(LevelDoneData.isFail && LevelDoneData.isWaterFailState);
        Assert.False(timer.stopWatch.IsRunning);
    }

    [Fact]
    public void J18_SortingIntoTrucks()
    {
        var doneRight = New<DoneRight>();
        var score = Scoring("doneRight", doneRight);
        var (dirt, rocks, truck) = Compose(() =>
        {
            New<TaskCompleteManager>();
            var d = Add<DirtStatusChecker>(New<Task>().gameObject, "totalNumberOfDirtCubes", 3);
            var r = Add<RockStatusChecker>(New<Task>().gameObject, "totalNumberOfRocks", 2);
            return (d, r, New<CheckDirtInCollider>());
        });
        Step();
        var piles = new List<Vector3> { new Vector3(1, 2, 0), new Vector3(2, 2, 0), new Vector3(-1, 2, 0), new Vector3(0, 2, 0), new Vector3(3, 1, 0) };
        // Of these five positions, two count in the dirt truck, one in the rock truck and three as
        // moved, which completes the three-cube dirt task.
        truck.CheckNumberOfCubesInTruck(ref piles);
        Assert.Equal((2, 1, 3), (dirt.dirtCubesInDirtTruck, dirt.dirtCubesInRockTruck, dirt.DirtCubesMovedFromOriginalLocation));
        Assert.True(dirt.GetComponent<Task>().IsComplete);
        // The list is passed by ref, so the checker works on the same list this line edits.
        piles[2] = new Vector3(4, 2, 0);
        truck.CheckNumberOfCubesInTruck(ref piles);

        var rock = Compose(() => Add<RockController>(new GameObject("rock", typeof(BoxCollider), typeof(Rigidbody))));
        rock.GetComponent<Rigidbody>().velocity = Vector3.one;
        // A collision while the rock still moves keeps its physics on; once its velocity is zero,
        // the next step freezes it as a kinematic trigger without gravity.
        rock.SendMessage("OnCollisionEnter", new Collision(new GameObject("CheckDropPositionCollider") { tag = "DirtColliderPhysics" }));
        Step();
        Assert.False(rock.GetComponent<Rigidbody>().isKinematic);
        rock.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Step();
        Assert.True(rock.GetComponent<Rigidbody>().isKinematic && rock.GetComponent<BoxCollider>().isTrigger && !rock.GetComponent<Rigidbody>().useGravity);
        Assert.Equal(0, rocks.RocksMovedFromOriginalLocation);
        // One rock in the truck doesn't finish; the second completes both tasks, earns the correct
        // star and three stars for Dirt1.
        Enter(rock, Body("RockTruck"));
        Assert.Equal(0, Plays("Task Complete"));
        Enter(rock, Body("RockTruck"));
        Assert.Equal((2, 2, 1), (rocks.RocksMovedFromOriginalLocation, rocks.rocksInRockTruck, Plays("Task Complete")));
        Assert.True(score.CorrectStar);
        Assert.Equal(3, DataController.instance.GetStarsForALevel("Dirt1"));
        // Two more collisions add only one move, taking the count from 2 to 3.
        for (int i = 0; i < 2; i++) rock.SendMessage("OnCollisionEnter", new Collision(new GameObject("ground") { tag = "DirtColliderPhysics" }));
        Assert.Equal(3, rocks.RocksMovedFromOriginalLocation);
    }

    [Fact]
    public void DoneRightNeedsNinetyPercentInTheRightTruck()
    {
        var score = Scoring();
        var (dirt, rocks, doneRight) = Compose(() => (New<DirtStatusChecker>("totalNumberOfDirtCubes", 10), New<RockStatusChecker>("totalNumberOfRocks", 2), New<DoneRight>()));
        (dirt.dirtCubesInDirtTruck, rocks.rocksInRockTruck) = (9, 1);
        // 9 of 10 dirt cubes is 90 percent, but 1 of 2 rocks is 50 percent, so there is no star
        // until both rocks are in.
        doneRight.CheckCorrectness();
        Assert.False(score.CorrectStar);
        rocks.rocksInRockTruck = 2;
        doneRight.CheckCorrectness();
        Assert.True(score.CorrectStar);
    }

    /// <summary>
    /// Compares with Unity's Vector3 ==, which treats nearly equal vectors as equal; the constant
    /// hash sends every pair to Equals, since near vectors could hash apart.
    /// </summary>
    class VectorNear : IEqualityComparer<Vector3>
    {
        public bool Equals(Vector3 a, Vector3 b) => a == b;
        public int GetHashCode(Vector3 v) => 0;
    }
}
