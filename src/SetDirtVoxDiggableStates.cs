/*
 * Marks which dirt voxels should be dug and judges the digging when done. A voxel is a target when
 * it is at or below maxY and within the inclusive z range. The dug counters are written from
 * outside through their setters; hitting a pipe triggers the water spray, pauses the excavator
 * animator and starts the water fail actions.
 */
using UnityEngine;

public class SetDirtVoxDiggableStates : MonoBehaviour
{

    [SerializeField] int minZ;
    [SerializeField] int maxZ;
    [SerializeField] int maxY;
    [SerializeField] int totalCorrectDug;
    [SerializeField] int maxIncorrectDugAllowed;

    [SerializeField] ParticleSystem waterParticleSystem;
    

    int correctDug;
    int incorrectDug;

    public int TotalCorrectDug
    {
        get
        {
            return totalCorrectDug;
        }
    }

    
    public int MinZ
    {
        get
        {
            return minZ;
        }
    }

    public int MaxZ
    {
        get
        {
            return maxZ;
        }
    }

    public int CorrectDug
    {
        get
        {
            return correctDug;
        }
        set
        {
            correctDug = value;
        }
    }

    public int IncorrectDug
    {
        get
        {
            return incorrectDug;
        }
        set
        {
            incorrectDug = value;
        }
    }

    internal void BrokePipe(DirtVoxel dirtVoxel)
    {
        Vector3 position = dirtVoxel.transform.position;

        waterParticleSystem.transform.position = position;

        waterParticleSystem.Play();
        AudioManager.instance.Play("WaterSpray");
        ExcavatorAnimatorController.instance.PauseAnimator();
        FailManager.instance.DoWaterFailActions();
    }

    public void UpdateDirtVoxel(DirtVoxel dirtVoxel)
    {
        // Both z bounds are inclusive: with minZ 2 and maxZ 5, z values 2 through 5 qualify.
        if (dirtVoxel.y <= maxY && dirtVoxel.z >= minZ && dirtVoxel.z <= maxZ)
        {
            dirtVoxel.shouldBeDug = true;
        }

        // Every voxel gets a link back to this object, whether or not it is a target.
        dirtVoxel.setDirtVoxDiggableStates = this;
    }

    public bool DiggingDoneCorrectly()
    {
        // Both conditions must hold: enough target voxels dug, and incorrect digs at or below the
        // allowed maximum.
        return Dug90PercentofCorrectTiles() && !(incorrectDug > maxIncorrectDugAllowed);
    }

    bool Dug90PercentofCorrectTiles()
    {
        // The float cast avoids integer division: 45 of 50 gives 0.9 and passes, 44 of 50 gives
        // 0.88 and fails.
        return (float)correctDug / totalCorrectDug >= .9f;
    }
}
