/*
 * Counts the basketballs the bucket holds and releases them when it tips. A Basketball-tagged
 * collider entering the trigger is counted, hidden and removed from every BoundsCollider list.
 * Each frame, the parent's z rotation decides whether the bucket is tipped. A tipped bucket that
 * is not empty spawns basketballPrefab at rayCenter at most every 0.2 seconds. Score is raised by
 * other code, and every set that leaves it at four or more calls
 * ScoreManager.CalculateScore(true).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class BasketballDigAndDropController : MonoBehaviour
{
    public int currentFill;
    RaycastHit hit;
    Vector3 direction = Vector3.down;


    BoundsCollider[] colliders;

    [SerializeField] int maxFill;

    [SerializeField] BasketballAnimatorController animatorController;

    private int score;
    public Transform rayCenter;
    public bool isDrop;
    float maxDistance = 9;
    bool isRunning;

    public bool IsEmpty => currentFill <= 0;
    public bool IsFull => currentFill >= maxFill;
    /// <summary>
    /// The fraction passed to the fill animation; for example, 3 balls with a maxFill of 4 gives
    /// 0.75.
    /// </summary>
    public float FillLevel => (float)currentFill / maxFill;

    public int Score
    {
        get
        {
            return score;
        }
        set
        {
            score = value;
            CheckIfDone();
        }
    }
    BasketballPickupController currentbasketballPickupController;
    public GameObject basketballPrefab;
    private void CheckIfDone()
    {
        if (score >= 4)
        {
            ScoreManager.instance.CalculateScore(true);
        }
    }

    public event EventHandler<DropEventArgs> Drop;

    internal void ResetBall()
    {
        // Re-shows only the pickup that was most recently scooped, because the field keeps just
        // the latest one.
        currentbasketballPickupController.TurnOnOffBasketball(true);
    }

    // Start is called before the first frame update
    void Start()
    {
        colliders = FindObjectsOfType<BoundsCollider>();
    }


    private void OnTriggerEnter(Collider other)
    {
        if (isDrop) return;

        if (IsFull) return;

        if (other.CompareTag("Soil")) return;

        if (other.CompareTag("Basketball"))
        {
            AudioManager.instance.Play("Basketball Scoop");
            currentFill++;
            currentFill = Mathf.Clamp(currentFill, 0, maxFill);
            RemoveFromAllLists(other);
            currentbasketballPickupController = other.GetComponent<BasketballPickupController>();
            currentbasketballPickupController.TurnOnOffBasketball(false);
            animatorController.SetBucketFill(this.FillLevel);
        }
    }

    private void RemoveFromAllLists(Collider other)
    {
        foreach (var b in colliders)
        {
            b.RemoveColliderFromList(other);
        }
    }

    private void Update()
    {
        SetisDrop(transform.parent.rotation.eulerAngles.z);

        CheckIsDrop();

        Debug.DrawRay(rayCenter.position, direction * maxDistance, Color.red);
    }

    private void SetisDrop(float angle)
    {
        // eulerAngles runs from 0 to 360, so the bucket counts as tipped for a slight tilt just
        // above 0 or anything past 238; 300 is tipped, 90 is not.
        if (angle > 0 && angle < 2
            || angle > 238 && angle < 360)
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
        if (IsEmpty == false && isDrop && isRunning == false)
        {
            StartCoroutine(DoDrop());
        }
    }

    IEnumerator DoDrop()
    {
        isRunning = true;

        DropBasketball();

        // isRunning blocks new drops until this wait ends, so a held tilt releases one ball at
        // most every 0.2 seconds.
        yield return new WaitForSeconds(.2f);
        isRunning = false;
    }

    void DropBasketball()
    {
        currentFill--;
        currentFill = Mathf.Clamp(currentFill, 0, maxFill);

        animatorController.SetBucketFill(this.FillLevel);

        Instantiate(basketballPrefab, rayCenter.position, Quaternion.identity);
    }
}
