/*
 * Runs the rock-rolling sequence: it hides every rock at start, then each RollRock call shows and
 * rolls one random rock not yet rolled. RoccerController raises the destroyed event through
 * RockDestroyed and calls CheckScore once no rocks are left to roll.
 */
using System.Collections.Generic;
using UnityEngine;

public class RocksController : MonoBehaviour
{
    [SerializeField] List<RoccerController> roccerControllers;
    [SerializeField] DozerAnimatorController dozerAnimator;
    public int rocksDestroyed;

    /// <summary>
    /// This list shrinks as rocks are rolled, so the value is the number still waiting to roll, not
    /// the number still in the scene.
    /// </summary>
    public int RocksLeft
    {
        get
        {
            return roccerControllers.Count;
        }
    }

    public event System.Action OnRockDestroyed;

    void Start()
    {
        TurnOffAllRocks();
        // The first rock rolls two seconds after start.
        Invoke("RollRock", 2f);
    }

    void TurnOffAllRocks()
    {
        foreach (RoccerController roccer in roccerControllers)
        {
            roccer.transform.parent.gameObject.SetActive(false);
        }
    }

    internal void RockDestroyed()
    {
        if (OnRockDestroyed != null)
        {
            OnRockDestroyed();
        }
    }

    public void RollRock()
    {

        //While there are still rocks to roll
        if (roccerControllers.Count > 0)
        {
            dozerAnimator.Push();
            int index = GetRandomRockIndex();
            //Turn on rock
            roccerControllers[index].transform.parent.gameObject.SetActive(true);
            roccerControllers[index].Roll();
            //Remove rock from rolling options
            roccerControllers.RemoveAt(index);
        }
    }

    public void CheckScore()
    {
        // At least four destroyed rocks count as a correct result.
        if (rocksDestroyed >= 4)
        {
            ScoreManager.instance.CalculateScore(true);
        }

        else
        {
            ScoreManager.instance.CalculateScore(false);
        }
    }

    int GetRandomRockIndex()
    {
        //Pick a random element
        return Random.Range(0, roccerControllers.Count);
    }

}
