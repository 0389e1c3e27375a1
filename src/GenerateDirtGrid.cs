/*
 * Builds a grid of dirt voxels from pooled cubes, then reacts to each bucket drop. A drop on dirt
 * refills a dug voxel, a drop on a pile cube stacks a new cube beside or on top of it, and a drop
 * anywhere else places a new pile cube snapped to a one-foot grid. Pile positions are kept in
 * pileList, which neighbour tests, truck checks and scoring all read. dirtList holds the
 * non-bedrock voxels, whose dug state drives numberOfCubesDestroyed and backfill. After each
 * drop's particles finish, the first level flag that is set picks the pass/fail check, and
 * scoreCalculated limits every branch but the tutorial one to a single score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenerateDirtGrid : MonoBehaviour
{
    /// <summary>
    /// Edge length of one voxel or pile cube; every grid step, neighbour offset and snap uses it.
    /// </summary>
    private const float oneFeetInMeters = 0.3048f;

    /// <summary>
    /// The first of these flags that is set, in the order move-dirt, tutorial, dirt-dig,
    /// water-trench, back-fill, picks the check run after a drop; with none set, the default check
    /// runs.
    /// </summary>
    public bool isTutorialLevel;
    public bool isDirtDigLevel;
    public bool isMoveDirtLevel;
    public bool isWaterTrenchLevel;
    public bool isBackFillLevel;

    /// <summary>
    /// Copied from start in Start; GridPointToWorld and WorldToGridPoint both measure from it.
    /// </summary>
    private Vector3 startPos;

    [SerializeField] private ParticleSystem dirtParticles;

    /// <summary>
    /// Transforms of the non-bedrock voxels made by GenerateGrid; dug counts, backfill and
    /// back-fill scoring scan it.
    /// </summary>
    public List<Transform> dirtList = new List<Transform>();
    /// <summary>
    /// Positions of pile cubes placed by drops; stacking looks up neighbours here, trucks are
    /// checked against it, and DestroyPile removes entries from it.
    /// </summary>
    public List<Vector3> pileList = new List<Vector3>();
    #region prefabs & no. of cubes
    [SerializeField] private int xCount;
    [SerializeField] private int yCount;
    [SerializeField] private int zCount;
    [SerializeField] private Transform start;
    [SerializeField] private BucketDigAndDropController bucketDigandDropController;
    public int numberOfCubesDestroyed;
    public bool shouldGenerateGrid;
    public bool trenchEmpty;
    public int totalNumberOfCubes;
    public int numberOfCubesInPile;
    /// <summary>
    /// A pile position counts toward the truck checks only when its y is above this value.
    /// </summary>
    public float truckCubeMinHeight = 1.25f;
    public float truckCubeMaxZ;
    public CheckDirtInCollider dirtTruck;
    public CheckDirtInCollider rockTruck;

    SetDirtVoxDiggableStates setDirtVoxDiggableStates;
    /// <summary>
    /// Deepest grid row still searched by backfill; row yCount-1 is lowest in world space, and the
    /// value only ever goes down.
    /// </summary>
    private int lowestLayer;
    /// <summary>
    /// Set before the scoring wait, so a later drop finishing inside that wait cannot score a
    /// second time.
    /// </summary>
    private bool scoreCalculated;
    /// <summary>
    /// Counted in DestroyPile; the back-fill level compares it with totalNumberOfCubes.
    /// </summary>
    private int originalPilesDestroyed;
    private bool tutorialComplete;

    #endregion
    #region start essentials
    void Awake()
    {
        bucketDigandDropController.Drop += OnDrop;
        // May be null; every use is guarded by a null check.
        setDirtVoxDiggableStates = GetComponentInChildren<SetDirtVoxDiggableStates>();
    }

    void Start()
    {
        // Backfill starts at the bottom row, because GridPointToWorld puts row yCount-1 at
        // startPos.y.
        lowestLayer = yCount - 1;
        // Must be set before GenerateGrid, which places each cube relative to startPos.
        startPos = start.position;
        if (shouldGenerateGrid)
        {
            GenerateGrid();
        }
    }
    #endregion
    #region drop actions
    /// <summary>
    /// Each drop starts its own coroutine, so several drops close together can each reach the
    /// scoring checks; scoreCalculated, set before the wait, keeps the one-shot levels to a single
    /// score.
    /// </summary>
    private void OnDrop(object sender, DropEventArgs e)
    {        
        StartCoroutine(RegenerateBox(e));
    }

    /// <summary>
    /// Sorts the drop by what the ray hit, fills or places one cube, and waits out the dirt
    /// particles before running the level's completion test.
    /// </summary>
    public IEnumerator RegenerateBox(DropEventArgs e)
    {
        if (e.Hit.transform.CompareTag("Dirt"))
        {
            DirtVoxel dirtVox = e.Hit.transform.GetComponent<DirtVoxel>();
            BackFillDiggableArea(dirtVox);
        }
        else if (!e.Hit.transform.CompareTag("Pile"))
        {
            // Raises the hit point by 0.1524, half of oneFeetInMeters; only x and z are snapped
            // afterwards.
            Vector3 itemToInstantiateOn = e.Hit.point + new Vector3(0f, 0.1524f, 0f);
            GenerateNewPileCube(itemToInstantiateOn);
        }
        else
        {
            StackPile(e.Hit.transform);
        }
        dirtParticles.Play();
        yield return new WaitForSeconds(dirtParticles.main.duration);
        // Read after the wait, so cubes added by other drops during that wait are counted too.
        numberOfCubesInPile = pileList.Count;
        if (isMoveDirtLevel)
        {
            // The move-dirt level checks only once the pile count reaches the total.
            if (numberOfCubesInPile >= totalNumberOfCubes && !scoreCalculated)
            {
                if (ScoreManager.instance != null)
                {
                    scoreCalculated = true;
                    yield return new WaitForSeconds(1f);
                    CheckMoveDirtCorrectness();
                }
            }          
        }
        else if (isTutorialLevel)
        {
            // Any single pile cube starts the tutorial check; CheckTutorialCorrectness stops
            // itself after its first pass.
            if (numberOfCubesInPile >= 1)
            {
                if (ScoreManager.instance != null)
                {
                    yield return new WaitForSeconds(1f);
                    CheckTutorialCorrectness();
                }
            }
        }
        else if (isDirtDigLevel)
        {
            if (numberOfCubesInPile >= totalNumberOfCubes && !scoreCalculated)
            {
                if (ScoreManager.instance != null)
                {
                    scoreCalculated = true;
                    yield return new WaitForSeconds(1f);
                    CheckDirtDigTrenchCorrectness();
                }
            }            
        }
        else if (isWaterTrenchLevel)
        {
            // The water-trench level waits on the dig tally in SetDirtVoxDiggableStates, not on
            // the pile count.
            if (setDirtVoxDiggableStates != null)
            {
                if (setDirtVoxDiggableStates.CorrectDug >= setDirtVoxDiggableStates.TotalCorrectDug && !scoreCalculated)
                {
                    if (ScoreManager.instance != null)
                    {
                        scoreCalculated = true;
                        yield return new WaitForSeconds(2f);
                        CheckWaterTrenchCorrectness();
                    }
                }
            }          
        }
        else if (isBackFillLevel)
        {
            // The back-fill level waits two seconds before reading originalPilesDestroyed.
            yield return new WaitForSeconds(2f);
            if (originalPilesDestroyed >= totalNumberOfCubes && !scoreCalculated)
            {
                if (ScoreManager.instance != null)
                {
                    scoreCalculated = true;
                    yield return new WaitForSeconds(1f);
                    CheckBackFillCorrectness();
                }
            }
        }
        else
        {
            // The default level finishes when the dug count from UpdateScore reaches
            // totalNumberOfCubes.
            if (numberOfCubesDestroyed >= totalNumberOfCubes && !scoreCalculated)
            {
                if (ScoreManager.instance != null)
                {
                    scoreCalculated = true;
                    yield return new WaitForSeconds(1f);
                    CheckCorrectness();
                }
            }
        }
    }

    /// <summary>
    /// Snaps x and z to the nearest multiple of a foot but keeps y. For example, x = 1.0 becomes
    /// 0.9144.
    /// </summary>
    private void GenerateNewPileCube(Vector3 hitPoint)
    {
        GameObject cube = DirtPileObjectPool.instance.GetPooledObject();
        float x = UltimateRoundingFunction(hitPoint.x, oneFeetInMeters, .5f);
        float z = UltimateRoundingFunction(hitPoint.z, oneFeetInMeters, .5f);
        cube.transform.position = new Vector3(x, hitPoint.y, z);
        cube.SetActive(true);
        // Records the snapped position, which StackPile later finds by equality.
        pileList.Add(cube.transform.position);
        CheckDirtInTrucks();
    }

    /// <summary>
    /// Passes pileList by reference to each assigned truck; this runs after every add and every
    /// remove.
    /// </summary>
    private void CheckDirtInTrucks()
    {
        if (dirtTruck != null)
        {
            dirtTruck.CheckNumberOfCubesInTruck(ref pileList);
        }
        if (rockTruck != null)
        {
            rockTruck.CheckNumberOfCubesInTruck(ref pileList);
        }
    }

    #region Calculating

    /// <summary>
    /// Fills the nearest dug voxel on the lowest row that still has one, moving up past rows with
    /// none; only when no dug row is left is nothing filled.
    /// </summary>
    private void BackFillDiggableArea(DirtVoxel dirtVox)
    {
        // lowestLayer keeps its value between calls, so a row already found with no dug cubes is
        // not scanned again; once it is below 0, a drop fills nothing.
        while (lowestLayer >= 0)
        {
            List<DirtVoxel> dugCubesOnThisY = GetDugCubesOnParticularY(lowestLayer);
            if (dugCubesOnThisY.Count == 0)
            {
                lowestLayer--;
            }
            else
            {
                FillEmptyCubes(dirtVox, ref dugCubesOnThisY);
                return;
            }
        }
    }

    /// <summary>
    /// Picks the dug voxel closest to the hit voxel by x-z Manhattan distance; the strict
    /// comparison means the first one in dirtList order wins a tie. The caller passes only
    /// non-empty lists, so nearestEmptyCube is always set. The decrement keeps
    /// numberOfCubesDestroyed in step without a full recount.
    /// </summary>
    private void FillEmptyCubes(DirtVoxel dirtVox, ref List<DirtVoxel> dugCubesOnThisY)
    {
        DirtVoxel nearestEmptyCube = null;
        int minDistance = int.MaxValue;
        foreach (DirtVoxel item in dugCubesOnThisY)
        {
            int distance = DistanceBetweenTwoDirtVoxels(dirtVox, item);
            if (distance < minDistance)
            {
                minDistance = distance;
                nearestEmptyCube = item;
            }
        }
        nearestEmptyCube.Fill();
        dugCubesOnThisY.Remove(nearestEmptyCube);
        numberOfCubesDestroyed--;
    }

    /// <summary>
    /// Ignores y. For example, (x 1, z 4) and (x 3, z 2) give 2 + 2 = 4.
    /// </summary>
    private int DistanceBetweenTwoDirtVoxels(DirtVoxel A, DirtVoxel B)
    {
        return Mathf.Abs(A.x - B.x) + Mathf.Abs(A.z - B.z);
    }

    /// <summary>
    /// Builds a fresh list on each call by scanning all of dirtList.
    /// </summary>
    private List<DirtVoxel> GetDugCubesOnParticularY(int y)
    {
        List<DirtVoxel> dugCubesOnThisY = new List<DirtVoxel>();
        foreach (Transform dirtTransform in dirtList)
        {
            DirtVoxel dv = dirtTransform.GetComponent<DirtVoxel>();
            if (dv.y == y && dv.isDug)
            {
                dugCubesOnThisY.Add(dv);
            }
        }

        return dugCubesOnThisY;
    }

    #endregion
    #region stacking

    /// <summary>
    /// Tries eight neighbours in a fixed order: +x, -x, +z, -z, then the four diagonals. The first
    /// one not in pileList gets the cube; for example, if +x is taken, the cube goes to -x. Only
    /// pileList is consulted, so cubes that are not recorded there do not block a spot.
    /// </summary>
    private void StackPile(Transform currentHitCubeTransform)
    {
        Vector3 rightPosition = currentHitCubeTransform.position + new Vector3(oneFeetInMeters, 0f, 0f);
        Vector3 leftPosition = currentHitCubeTransform.position - new Vector3(oneFeetInMeters, 0f, 0f);
        Vector3 topPosition = currentHitCubeTransform.position + new Vector3(0f, 0f, oneFeetInMeters);
        Vector3 botPosition = currentHitCubeTransform.position - new Vector3(0f, 0f, oneFeetInMeters);
        Vector3 topRightPosition = currentHitCubeTransform.position + new Vector3(oneFeetInMeters, 0f, oneFeetInMeters);
        Vector3 botRightPosition = currentHitCubeTransform.position + new Vector3(oneFeetInMeters, 0f, -oneFeetInMeters);
        Vector3 topLeftPosition = currentHitCubeTransform.position + new Vector3(-oneFeetInMeters, 0f, oneFeetInMeters);
        Vector3 botLeftPosition = currentHitCubeTransform.position + new Vector3(-oneFeetInMeters, 0f, -oneFeetInMeters);

        if (!IsThereANeighbourAtAGivenPosition(rightPosition))
        {
            MakeNewNeighbourAtGivenPosition(rightPosition);
            return;
        }
        if (!IsThereANeighbourAtAGivenPosition(leftPosition))
        {
            MakeNewNeighbourAtGivenPosition(leftPosition);
            return;
        }
        if (!IsThereANeighbourAtAGivenPosition(topPosition))
        {
            MakeNewNeighbourAtGivenPosition(topPosition);
            return;
        }
        if (!IsThereANeighbourAtAGivenPosition(botPosition))
        {
            MakeNewNeighbourAtGivenPosition(botPosition);
            return;
        }
        if (!IsThereANeighbourAtAGivenPosition(topRightPosition))
        {
            MakeNewNeighbourAtGivenPosition(topRightPosition);
            return;
        }
        if (!IsThereANeighbourAtAGivenPosition(botRightPosition))
        {
            MakeNewNeighbourAtGivenPosition(botRightPosition);
            return;
        }
        if (!IsThereANeighbourAtAGivenPosition(topLeftPosition))
        {
            MakeNewNeighbourAtGivenPosition(topLeftPosition);
            return;
        }
        if (!IsThereANeighbourAtAGivenPosition(botLeftPosition))
        {
            MakeNewNeighbourAtGivenPosition(botLeftPosition);
            return;
        }
        // One foot up, on top of the hit cube, so the cubes form layers.
        MakeNewNeighbourAtGivenPosition(currentHitCubeTransform.position + new Vector3(0f, oneFeetInMeters, 0f));
    }

    /// <summary>
    /// Unlike GenerateNewPileCube, the position is used as computed from the hit cube, without
    /// snapping.
    /// </summary>
    private void MakeNewNeighbourAtGivenPosition(Vector3 position)
    {
        GameObject cube = DirtPileObjectPool.instance.GetPooledObject();
        cube.transform.position = position;
        cube.SetActive(true);
        pileList.Add(position);
        CheckDirtInTrucks();
    }

    private bool IsThereANeighbourAtAGivenPosition(Vector3 position)
    {
        // Checks by equality against every recorded position, so the cost grows with the pile.
        return pileList.Contains(position);
    }
    #endregion
    #endregion
    #region grid generation

    /// <summary>
    /// Runs z, then y, then x, and passes the row index to the pool; a 2-by-3-by-2 grid yields 12
    /// cubes.
    /// </summary>
    private void GenerateGrid()
    {
        for (int z = 0; z < zCount; z++)
        {
            for (int y = 0; y < yCount; y++)
            {
                for (int x = 0; x < xCount; x++)
                {
                    GameObject cube = DirtCubesObjectPool.instance.GetPooledObject(y);
                    cube.transform.position = GridPointToWorld(new Vector3(x, y, z));
                    cube.SetActive(true);
                    DirtVoxel dv = cube.GetComponent<DirtVoxel>();
                    dv.x = x;
                    dv.y = y;
                    dv.z = z;
                    // Each voxel is filled before SetDirtVoxDiggableStates sees it and before the
                    // bedrock test.
                    dv.Fill();
                    if (setDirtVoxDiggableStates != null)
                    {
                        setDirtVoxDiggableStates.UpdateDirtVoxel(dv);
                    }                    
                    if (!dv.isBedRock)
                    {
                        dirtList.Add(cube.transform);
                    }
                    // On the back-fill level, rows 0 and 1, the two highest in world space, start
                    // dug so there is something to refill.
                    if (isBackFillLevel)
                    {
                        if (dv.y < 2)
                        {
                            dv.Dig();
                        }
                    }
                }
            }
        }
    }

    #endregion
    #region dirt destruction

    /// <summary>
    /// Recounts from zero, so digging the same voxel twice cannot count it twice; bedrock is never
    /// counted because it is not in dirtList.
    /// </summary>
    public void UpdateScore()
    {
        numberOfCubesDestroyed = 0;
        for (int i = 0; i < dirtList.Count; i++)
        {
            DirtVoxel dv = dirtList[i].GetComponent<DirtVoxel>();
            if (dv.isDug)
            {
                numberOfCubesDestroyed++;
            }
        }
    }

    internal void DestroyDirt(Collider collider)
    {
        DirtVoxel dirt = collider.GetComponent<DirtVoxel>();
        dirt.Dig();
        UpdateScore();
    }

    /// <summary>
    /// Original pile cubes are only counted; any other pile cube is also dropped from pileList
    /// before the trucks are rechecked.
    /// </summary>
    internal void DestroyPile(Collider other)
    {        
        OriginalPile op = other.GetComponent<OriginalPile>();
        if (op != null)
        {            
            other.gameObject.SetActive(false);
            originalPilesDestroyed++;
        }
        else
        {
            other.gameObject.SetActive(false);
            if (pileList.Contains(other.transform.position))
            {
                pileList.Remove(other.transform.position);
            }
            CheckDirtInTrucks();
        }        
    }

    #region conversions
    /// <summary>
    /// Inverse of GridPointToWorld, without rounding. For example, with startPos.x 0, a world x of
    /// -0.6096 gives 2; with yCount 3, a world y of startPos.y + 0.6096 gives a raw 2, which is
    /// flipped to row 0.
    /// </summary>
    public Vector3 WorldToGridPoint(Vector3 worldPosition)
    {
        float x = (startPos.x - worldPosition.x) / oneFeetInMeters;
        float z = (startPos.z - worldPosition.z) / oneFeetInMeters;

        float y = (worldPosition.y - startPos.y) / oneFeetInMeters;

        y = yCount - y - 1;

        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Grid x and z grow toward negative world x and z, and y is flipped. For example, with yCount
    /// 3, row 0 sits at startPos.y + 0.6096 and row 2 at startPos.y.
    /// </summary>
    public Vector3 GridPointToWorld(Vector3 gridPoint)
    {
        return new Vector3(startPos.x - gridPoint.x * oneFeetInMeters,
           startPos.y + (yCount - gridPoint.y - 1) * oneFeetInMeters, startPos.z - gridPoint.z * oneFeetInMeters);
    }   
    #endregion
    #region rounding function
    /// <summary>
    /// Rounds to a multiple of nearestOf, with fairness .5 rounding halves up. For example, 1.0 /
    /// 0.3048 = 3.28, plus 0.5 is 3.78, floored to 3, times 0.3048 gives 0.9144.
    /// </summary>
    private float UltimateRoundingFunction(float amountToRound, float nearestOf, float fairness = .5f)
    {
        float returnVal = Mathf.Floor((amountToRound / nearestOf) + fairness);
        returnVal *= nearestOf;
        return returnVal;
    }
    #endregion
    #region pass or fail functions
    /// <summary>
    /// Passes only above 90 percent. With a total of 20, 19 cubes (0.95) pass, but 18 cubes
    /// (exactly 0.9) fail.
    /// </summary>
    private void CheckCorrectness()
    {
        int boundary = 0;
        foreach (Vector3 pos in pileList)
        {
            if (pos.y > truckCubeMinHeight)
            {
                boundary++;
            }
        }
        float percent = (float)boundary / totalNumberOfCubes;
        if (percent > .9f)
        {
            ScoreManager.instance.CalculateScore(true);           
        }
        else
        {
            ScoreManager.instance.CalculateScore(false);
        }
    }

    /// <summary>
    /// Counts pile cubes inside a fixed world box: y above -1.2, x from 3 up to but not including
    /// 7, and z below 0. The same 90 percent rule applies.
    /// </summary>
    private void CheckMoveDirtCorrectness()
    {
        int boundary = 0;
        foreach (Vector3 pos in pileList)
        {
            if (pos.y > -1.2f && pos.x >= 3f && pos.x < 7f && pos.z < 0f)
            {
                boundary++;
            }
        }
        Debug.Log("Number of cubes in truck: " + boundary);
        float percent = (float)boundary / totalNumberOfCubes;
        if (percent > .9f)
        {
            ScoreManager.instance.CalculateScore(true);
        }
        else
        {
            ScoreManager.instance.CalculateScore(false);
        }
    }

    /// <summary>
    /// Passes on the first pile cube found in the fixed x range with z above 2.42; it reports no
    /// failure, so the check simply runs again on the next drop.
    /// </summary>
    private void CheckTutorialCorrectness()
    {
        if (tutorialComplete)
        {
            return;
        }

        foreach (Vector3 pos in pileList)
        {
            if (pos.x > -2.73f && pos.x < 2.74f && pos.z > 2.42f)
            {
                ScoreManager.instance.CalculateScore(true);
                tutorialComplete = true;
                Debug.Log("TUTORIAL COMPLETE!");
                break;
            }
        }
    }

    /// <summary>
    /// Same rule as CheckCorrectness, with the added condition that z is below -17.
    /// </summary>
    private void CheckDirtDigTrenchCorrectness()
    {
        int boundary = 0;
        foreach (Vector3 pos in pileList)
        {
            if (pos.y > truckCubeMinHeight && pos.z < -17f)
            {
                boundary++;
            }
        }
        Debug.Log("Number of cubes in truck: " + boundary);
        float percent = (float)boundary / totalNumberOfCubes;
        if (percent > .9f)
        {
            ScoreManager.instance.CalculateScore(true);
        }
        else
        {
            ScoreManager.instance.CalculateScore(false);
        }
    }

    /// <summary>
    /// Fails at once if the digging was not done correctly; otherwise it divides by TotalCorrectDug
    /// rather than totalNumberOfCubes.
    /// </summary>
    private void CheckWaterTrenchCorrectness()
    {
        bool correctDispositioning = setDirtVoxDiggableStates.DiggingDoneCorrectly();
        if (correctDispositioning)
        {
            int firstBoundary = 0;
            foreach (Vector3 pos in pileList)
            {
                if (pos.y > truckCubeMinHeight && pos.x >= 7f && pos.x <= 10f && pos.z >= 6f && pos.z <= 9f)
                {
                    firstBoundary++;
                }
            }

            Debug.Log("Number of cubes in truck: " + firstBoundary);
            float percent = (float)firstBoundary / setDirtVoxDiggableStates.TotalCorrectDug;
            if (percent > .9f)
            {
                ScoreManager.instance.CalculateScore(true);
            }
            else
            {
                ScoreManager.instance.CalculateScore(false);
            }
        }
        else
        {
            ScoreManager.instance.CalculateScore(false);
        }
    }

    /// <summary>
    /// Counts voxels that are not dug and passes above 80 percent. With a total of 50, 41 pass and
    /// 40 fail.
    /// </summary>
    public void CheckBackFillCorrectness()
    {
        int numberOfCubesNotDug = 0;
        foreach (Transform item in dirtList)
        {
            DirtVoxel dv = item.GetComponent<DirtVoxel>();
            if (!dv.isDug)
            {
                numberOfCubesNotDug++;                
            }
        }
        Debug.Log("Number of cubes backfilled = " + numberOfCubesNotDug);
        float percent = (float)numberOfCubesNotDug / totalNumberOfCubes;
        if (percent > .8f)
        {
            ScoreManager.instance.CalculateScore(true);
        }
        else
        {
            ScoreManager.instance.CalculateScore(false);
        }
    }
    #endregion
    #endregion
}
