/*
 * Tracks every collider currently inside this trigger and reports movement as allowed only while
 * none remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class RightCubeCollider : MonoBehaviour
{
	List<Collider> currHits = new List<Collider>();

	public bool canMove
	{
		get
		{
			// Destroyed colliders never raise OnTriggerExit, so they linger as null entries;
			// removing them and stepping i back keeps the next element from being skipped.
			for (int i = 0; i < currHits.Count; i++)
			{
				if(currHits[i] == null)
				{
					currHits.RemoveAt(i--);
				}
			}
			return currHits.Count == 0;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		currHits.Add(other);
	}

	void OnTriggerExit(Collider other)
	{
		currHits.Remove(other);
	}
}
