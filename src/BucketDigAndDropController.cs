/*
 * Fills the bucket when Pile or Dirt pieces on layer 9 enter its trigger, and empties it one unit
 * at a time while its parent is tilted. Each dug piece is taken out of every BoundsCollider's list
 * before GenerateDirtGrid destroys it. The new fill ratio goes to whichever animator controller
 * isAlternate selects. Update derives isDrop from the parent's z angle, and CheckIsDrop then
 * starts DoDrop; isRunning allows one run at a time. Each run casts a ray down that skips layer 8,
 * raises Drop with any hit, and lowers the fill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BucketDigAndDropController : MonoBehaviour
{
    public bool isAlternate;

    [SerializeField] private int maxFill;
    public int currentFill;

    [SerializeField] private ExcavatorAnimatorController animatorController;
    [SerializeField] private AlternateExcavatorAnimatorController alternateAnimatorController;
    [SerializeField] private GenerateDirtGrid generateDirtGrid;

    private RaycastHit hit;
    public event System.EventHandler<DropEventArgs> Drop;

    Vector3 direction = Vector3.down;
    float maxDistance = 9f;
    int layerMask = 256; //Drop layer

    public bool IsEmpty => currentFill <= 0;
    public bool IsFull => currentFill >= maxFill;

    /// <summary>
    /// For example, 3 of 6 gives 0.5.
    /// </summary>
    public float FillLevel => (float)currentFill / maxFill;
    public Transform rayCenter;
    public Transform rayLeft;
    public Transform rayRight;

    public bool isDrop;

    bool isRunning;

    private BoundsCollider[] colliders;

    void Start()
    {
        // Inverted, the mask selects every layer except layer 8; DoRaycast relies on this having
        // run.
        layerMask = ~layerMask;
        // Collected once, so BoundsColliders created later are not cleaned by RemoveFromAllLists.
        colliders = FindObjectsOfType<BoundsCollider>();
    }

    void OnTriggerEnter(Collider other)
    {
        //get out of the function if we're dropping or if the bucket is full
        if (isDrop)
        { 
            return; 
        }

        if (IsFull)
        {
            return;
        }

        // ignore soil
        if (other.CompareTag("Soil"))
        {
            return;
        }

        // Only objects on layer 9 can be dug; Soil is ignored even there.
        if (other.gameObject.layer != 9)
        {
            return;
        }

        if (other.CompareTag("Pile") || other.CompareTag("Dirt"))
        {
            AudioManager.instance.Play("Dig Dirt");
            currentFill++;
            // The clamp keeps the count within 0 to maxFill.
            currentFill = Mathf.Clamp(currentFill, 0, maxFill);

            // This stops their CanMove checks from counting this piece once it is destroyed.
            RemoveFromAllLists(other);

            if (other.CompareTag("Pile"))
            {
                generateDirtGrid.DestroyPile(other);
            }
            else
            {
                generateDirtGrid.DestroyDirt(other);
            }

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

    private void RemoveFromAllLists(Collider other)
    {
        foreach (BoundsCollider item in colliders)
        {
            item.RemoveColliderFromList(other);
        }
    }

    void Update()
    {
        // set the state of this bool that controls whether the bucket dumps its content or not.
        SetisDrop(transform.parent.rotation.eulerAngles.z);
        
        //keep track of this bool and dump our content if we're tilting
        CheckIsDrop();

        Debug.DrawRay(rayCenter.position, direction * maxDistance, Color.green);
        Debug.DrawRay(rayLeft.position, direction * maxDistance, Color.green);
        Debug.DrawRay(rayRight.position, direction * maxDistance, Color.green);
    }

    //simple boolean state setting
    private void SetisDrop(float angle)
    {
        // eulerAngles lie in [0, 360), so a tilt of 5° or 300° sets isDrop, while exactly 0° or
        // anything from 10° to 238° clears it.
        if ((angle > 0f && angle < 10f) || angle > 238f && angle < 360f)
        {
            isDrop = true;
        }
        else
        {
            isDrop = false;
        }
    }

    private void CheckIsDrop()
    {
        // Skips while a drop is already running, so no second coroutine overlaps it.
        if (IsEmpty || !isDrop || isRunning)
        {
            return;
        }
        else
        {
            //do the drop stuff
            StartCoroutine(DoDrop()); 
        }
    }

    IEnumerator DoDrop()
    {
        isRunning = true;

        DoRaycast();

        AudioManager.instance.Play("Drop Dirt");

        // isRunning stays true for 0.05 s, so a bucket of 10 takes at least about 0.5 s to empty.
        yield return new WaitForSeconds(0.05f);
        
        isRunning = false; 
    }

    void DoRaycast()
    {
        // Drop is raised only when the ray hits something off layer 8 and the bucket still has
        // content.
        if (Physics.Raycast(rayCenter.position, direction, out hit, maxDistance, layerMask) && !IsEmpty)
        {
            OnDrop(hit);
        }

        // The fill drops even when the ray misses, so tipping over empty space still loses dirt.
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
    }

    protected virtual void OnDrop(RaycastHit hit)
    {
        // With no subscribers nothing is raised.
        if (Drop != null)
            { Drop(this, new DropEventArgs {Hit = hit }); }
    }
}
