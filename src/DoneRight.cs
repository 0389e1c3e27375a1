/*
 * Awards the correct star only when at least 90% of the dirt and of the rocks ended up in their
 * matching trucks.
 */
using UnityEngine;

public class DoneRight : MonoBehaviour
{
    /// <summary>
    /// These flags are never reset to false, so a later call with lower counts still passes any
    /// part that passed before.
    /// </summary>
    private bool dirtCorrect = false;
    private bool rockCorrect = false;

    public void CheckCorrectness()
    {
        // 45 of 50 dirt cubes gives 0.9 and passes, while 44 gives 0.88 and fails.
        float dirtPercentage = (float)DirtStatusChecker.instance.dirtCubesInDirtTruck / DirtStatusChecker.instance.totalNumberOfDirtCubes;
        
        if (dirtPercentage >= 0.9f)
        {
            dirtCorrect = true;
        }

        float rockPercentage = (float)RockStatusChecker.instance.rocksInRockTruck / RockStatusChecker.instance.totalNumberOfRocks;

        if (rockPercentage >= 0.9f)
        {
            rockCorrect = true;
        }

        Debug.Log("DirtPercent: " + dirtPercentage);
        Debug.Log("RockPercent: " + rockPercentage);

        if (dirtCorrect && rockCorrect)
        {
            ScoreManager.instance.CorrectStar = true;
        }
        else
        {
            ScoreManager.instance.CorrectStar = false;
        }
    }
}
