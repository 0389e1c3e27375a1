using System.Collections.Generic;
using UnityEngine;

public class BucketBottomCollider : MonoBehaviour
{
	// keep track of the current colliders we're touching
	List<Collider> currHits = new List<Collider>();

	/// <summary>
	/// True when nothing is touching the bucket bottom.
	/// </summary>
	public bool CanMove {
		get {
			for (int i = 0; i < currHits.Count; i++) {
				if (currHits[i] == null) {
					// Steps the index back so the next entry is read too.
					currHits.RemoveAt (i--);
				}
			}

			return currHits.Count == 0;
		}
	}

	void OnTriggerEnter (Collider other)
	{
		currHits.Add (other);
	}

	void OnTriggerExit (Collider other)
	{
		currHits.Remove (other);
	}
}
