/*
 * Recounts from a list of positions how many lie in the dirt truck or the rock truck, zeroing the
 * DirtStatusChecker counters first so each call starts from scratch.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckDirtInCollider : MonoBehaviour
{
    public int numberOfDirtCubes = 0;
    private Vector3 point;

    public void CheckNumberOfCubesInTruck(ref List<Vector3> pileList)
    {
        numberOfDirtCubes = 0;
        DirtStatusChecker.instance.dirtCubesInDirtTruck = 0;
        DirtStatusChecker.instance.dirtCubesInRockTruck = 0;
        DirtStatusChecker.instance.DirtCubesMovedFromOriginalLocation = 0;

        foreach (var pile in pileList)
        {
            // Above y 1.2, positive x counts as dirt truck and negative x as rock truck: (2, 1.5,
            // 0) is dirt, (-1, 1.5, 0) is rock, and x of exactly 0 counts for neither.
            if (pile.y > 1.2f && pile.x > 0)
            {
                DirtStatusChecker.instance.dirtCubesInDirtTruck++;
                DirtStatusChecker.instance.DirtCubesMovedFromOriginalLocation++;
            }
            else if(pile.y > 1.2f && pile.x < 0)
            {
                DirtStatusChecker.instance.dirtCubesInRockTruck++;
                DirtStatusChecker.instance.DirtCubesMovedFromOriginalLocation++;
            }
        }
    }
}
