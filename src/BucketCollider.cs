/*
 * Counts dirt entering the bucket trigger. While currentFill is below maxFill, each entering
 * object is destroyed and counted, and BigExcavator reads the result as a 0–1 fill level. Once
 * full, entering colliders are kept in a list that canMove reports on.
 */
using System.Collections.Generic;
using UnityEngine;

public class BucketCollider : MonoBehaviour
{
	public BigExcavator excavator;
	int numberOfCubesDestroyed;

	public int NumberOfCubesDestroyed
	{
		get { return numberOfCubesDestroyed; }
		// Because ++ goes through this setter, each counted piece also calls excavator.FillBucket
		// unless the excavator reports full.
		set
		{
			numberOfCubesDestroyed = value;
			if (!excavator.IsFull)
			{
				excavator.FillBucket();
			}
		}
	}

	public RaycastHit hit;
	public Vector3 direction = Vector3.down;
	public float maxDistance = 3f;

	public int currentFill;
	public int maxFill;

    public bool IsFull => currentFill >= maxFill;

	public float GetFillLevel()
	{
        // The float cast avoids integer division: 2 of 4 gives 0.5 rather than 0.
        return (float)currentFill / maxFill;
	}

	public bool canMove
	{
        get
        {
            for (int i = 0; i < currHits.Count; i++)
            {
                if (currHits[i] == null)
                {
                    // Stepping the index back keeps the element that slides into slot i from being
                    // skipped.
                    currHits.RemoveAt(i--);
                }
            }

            return currHits.Count == 0;
        }
	}

	void Update()
	{
		Debug.DrawRay(transform.position, direction * maxDistance, Color.green);
		if (Physics.Raycast(transform.position, direction, out hit, maxDistance))
		{
		}
	}

	List<Collider> currHits = new List<Collider>();

	void OnTriggerEnter(Collider other)
	{
		if (IsFull)
		{
			currHits.Add(other);
		}
		else
		{
			NumberOfCubesDestroyed++;
			currentFill++;
			Destroy(other.gameObject);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject != null)
		{
			currHits.Remove(other);
		}
	}
}
