/*
 * Tracks colliders inside this trigger so CanMove can block motion. On entry, a collider with a
 * damageable tag plays the damage particles and sound and shakes the excavator. When a
 * ScoreManager exists, it also shows the exclamation and adds a damage point.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BoundsCollider : MonoBehaviour
{
	public string[] damageableTags;
	public ParticleSystem damage;

	public List<Collider> currentHits = new List<Collider>();

	public bool CanMove
	{
		get
		{
			// Destroyed objects compare equal to null in Unity, so stale entries are dropped
			// before counting.
			currentHits.RemoveAll(item => item == null);
			return currentHits.Count == 0;
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Every collider is tracked, whether or not its tag is damageable.
		currentHits.Add(other);
		if (damageableTags.Contains(other.tag))
		{
			damage.Play();
			AudioManager.instance.Play("Damage Metal");
			FindObjectOfType<ExcavatorAnimatorController>().Shake();
			KendraButtonController kendraButtonController = FindObjectOfType<KendraButtonController>();
			if (ScoreManager.instance != null)
			{
				kendraButtonController.ShowExclamation();
				ScoreManager.instance.damagePoints++;
			}
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		RemoveColliderFromList(other);
	}

	public void RemoveColliderFromList(Collider other)
	{
		if (currentHits.Contains(other))
		{
			currentHits.Remove(other);
		}
	}
}
