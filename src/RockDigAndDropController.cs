/*
 * Controls an excavator bucket that picks up rocks on contact and drops them one at a time while
 * tilted. currentFill stays between 0 and maxFill; its ratio drives the bucket fill animation on
 * one of two animator controllers, chosen by isAlternate. Update reads the parent's z rotation
 * each frame to decide whether the bucket is tipped far enough to drop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RockDigAndDropController : MonoBehaviour
{
    public bool isAlternate;
    public int currentFill;

    [SerializeField] int maxFill;

    [SerializeField] RockAnimatorController animatorController;
    [SerializeField] AlternateExcavatorAnimatorController alternateAnimatorController;

    RaycastHit hit;

    public Transform rayCenter;
    public bool isDrop;
    public GameObject rockPrefab;
    bool isRunning;

    BoundsCollider[] colliders;

    public bool IsEmpty
    {
        get
        {
            return currentFill <= 0;
        }
    }

    public bool IsFull
    {
        get
        {
            return currentFill >= maxFill;
        }
    }

    /// <summary>
    /// Fraction of the bucket in use: with maxFill 5 and currentFill 2 this is 0.4.
    /// </summary>
    public float FillLevel
    {
        get
        {
            return (float)currentFill / maxFill;
        }
    }

    void Start()
    {
        // Found once at Start, so BoundsColliders created later are not included.
        colliders = FindObjectsOfType<BoundsCollider>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (IsFull)
            return;

        if (other.gameObject.tag == "Soil")
            return;

        else if (other.CompareTag("RockGrab"))
        {
            AudioManager.instance.Play("Scoop Rocks");
            currentFill++;
            currentFill = Mathf.Clamp(currentFill, 0, maxFill);
            // A grabbed rock is removed from every BoundsCollider's list before it is destroyed,
            // so none of them keeps a reference to it.
            RemoveFromAllLists(other);
            Destroy(other.gameObject);
            if (!isAlternate)
            {
                animatorController.SetBucketFill(FillLevel);
            }

            else
            {
                alternateAnimatorController.SetBucketFill(FillLevel);
            }

            
        }
    }

    void RemoveFromAllLists(Collider other)
    {
        foreach (BoundsCollider boundsCollider in colliders)
        {
            boundsCollider.RemoveColliderFromList(other);
        }

    }

    void Update()
    {
        SetisDrop(transform.parent.rotation.eulerAngles.z);
        CheckIsDrop();
    }

    /// <summary>
    /// Euler z is reported in 0..360, so this window covers angles just above 0 (such as 5) and
    /// from 238 up to 360; exactly 0 and angles such as 100 do not drop.
    /// </summary>
    void SetisDrop(float angle)
    {
        if ((angle > 0 && angle < 10) || (angle > 238 && angle < 360))
        {
            isDrop = true;
        }

        else
        {
            isDrop = false;
        }

    }

    void CheckIsDrop()
    {
        // isRunning lets a tilted, non-empty bucket drop at most one rock every 0.2 seconds.
        if (!IsEmpty && isDrop && !isRunning)
        {
            StartCoroutine(DoDrop());
        }
    }

    IEnumerator DoDrop()
    {
        isRunning = true;
        DropRocks();
        yield return new WaitForSeconds(0.2f);
        isRunning = false;
    }

    void DropRocks()
    {
        currentFill--;
        currentFill = Mathf.Clamp(currentFill, 0, maxFill);
        
        if (!isAlternate)
        {
            animatorController.SetBucketFill(FillLevel);
        }

        else
        {
            alternateAnimatorController.SetBucketFill(FillLevel);
        }

        // Spawns the dropped rock at rayCenter with a random sideways offset of up to 0.3 units
        // along z.
        Instantiate(rockPrefab, rayCenter.position + new Vector3(0, 0, Random.Range(-0.3f, 0.3f)), Quaternion.identity);
        
    }
}
