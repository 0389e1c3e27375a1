using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Checks points against this object's collider bounds, logging each frame while testObject is
/// inside, and counting the points of a list that fall inside.
/// </summary>
public class Test : MonoBehaviour {
    public Transform testObject;
    public int numberOfDirtCubes = 0;

    private Collider col;
    private Vector3 point;
    // Start is called before the first frame update
    void Start() {
        col = GetComponent<Collider>();
    }

    // Update is called once per frame
    void Update() {
        point = testObject.position;

        // Bounds is the collider's world-space axis-aligned box, so this tests the box around the
        // shape rather than the shape itself.
        if (col.bounds.Contains(point))
        {
            Debug.Log("In the bounds of the truck.");
        }
    }

    public void CheckNumberOfCubesInTruck(ref List<Vector3> pileList)
    {
        // The count is reset first, so it reflects only the list passed in.
        numberOfDirtCubes = 0;

        foreach (var pile in pileList)
        {
            if (col.bounds.Contains(pile))
            {
                numberOfDirtCubes++;
            }
        }
    }
}
