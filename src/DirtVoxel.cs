/*
 * One grid cell of diggable dirt: digging hides it and disables its collider, and filling restores
 * both. Both calls keep an attached SetDirtVoxDiggableStates' correct and incorrect dig counts in
 * step, and bedrock cells ignore both calls.
 */
using UnityEngine;

/// <summary>
/// Dirt voxel.
/// </summary>
public class DirtVoxel : MonoBehaviour
{
    public int x;
    public int y;
    public int z;
    public int myIndex;
    public bool isDug;
    public bool isBedRock;
    public bool shouldBeDug;
    public SetDirtVoxDiggableStates setDirtVoxDiggableStates;

    public void Dig()
    {
        if (isBedRock)
            return;
        GetComponent<Collider>().enabled = false;
        // The voxel is hidden before isDug is set because SetVisible does nothing while isDug is
        // true; Fill clears isDug first for the same reason.
        SetVisible(false);
        isDug = true;
        if (setDirtVoxDiggableStates != null) {
            if (shouldBeDug) {
                setDirtVoxDiggableStates.CorrectDug++;
            } else {
                setDirtVoxDiggableStates.IncorrectDug++;
            }
            CheckForPipeBreak();
        }
    }

    void CheckForPipeBreak() {
        if (setDirtVoxDiggableStates == null)
            return;
        // With MinZ 4 and MaxZ 6, a voxel at y 3 and z 5 reports a broken pipe, while one at y 2
        // or z 7 does not.
        if (y >= 3 && z >= setDirtVoxDiggableStates.MinZ && z <= setDirtVoxDiggableStates.MaxZ) {
            setDirtVoxDiggableStates.BrokePipe(this);
        }
    }

    public void Fill()
    {
        if (isBedRock)
            return;
        GetComponent<Collider>().enabled = true;
        isDug = false;
        SetVisible(true);
        if (setDirtVoxDiggableStates != null) {
            if (shouldBeDug) {
                setDirtVoxDiggableStates.CorrectDug--;
            } else {
                setDirtVoxDiggableStates.IncorrectDug--;
            }
        }

    }

    void SetVisible(bool visible)
    {
        if (isDug)
            return;
        GetComponent<Renderer>().enabled = visible;
    }
}
