/*
 * Counts a rock as moved when it first lands on dirt or falls into a truck, reporting to
 * RockStatusChecker. After landing it waits until it stops moving and then freezes as a kinematic
 * trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RockController : MonoBehaviour {

    bool movedCounted;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "DirtColliderPhysics")
        {
            AudioManager.instance.Play("Drop Rocks Ground");
            Debug.Log(collision.gameObject.name);
            StartCoroutine(ChangeRockProperties());
            // Landing on the drop-check collider does not count as moving the rock, and a bounce
            // does not count it again.
            if (collision.gameObject.name != "CheckDropPositionCollider" && !movedCounted)
            {
                movedCounted = true;
                RockStatusChecker.instance.RocksMovedFromOriginalLocation++;
            }
            
        }
    }

    IEnumerator ChangeRockProperties()
    {
        // Waits one frame at a time until the rock is practically still; speeds of 0.000001 or
        // below count as stopped.
        while (GetComponent<Rigidbody>().velocity.magnitude > 0.000001f)
        {
            yield return null;
        }

        // Becoming a trigger without gravity leaves the rock in place and lets it be picked up
        // through trigger events instead of collisions.
        GetComponent<BoxCollider>().isTrigger = true;
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().isKinematic = true;
        
    }

    void OnTriggerEnter(Collider other)
    {
        // Truck entries are not guarded by movedCounted, so every entry adds one to both the truck
        // count and the moved count.
        if (other.gameObject.tag == "RockTruck")
        {
            AudioManager.instance.Play("Drop Rocks Truck");
            RockStatusChecker.instance.rocksInRockTruck++;
            RockStatusChecker.instance.RocksMovedFromOriginalLocation++;

        }

        else if (other.gameObject.tag == "DirtTruck")
        {
            AudioManager.instance.Play("Drop Rocks Truck");
            RockStatusChecker.instance.rocksInDirtTruck++;
            RockStatusChecker.instance.RocksMovedFromOriginalLocation++;

        }
    }

}
