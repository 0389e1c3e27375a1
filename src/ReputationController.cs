/*
 * Shows the player's star total, as returned by DataController, in a Text once when the scene
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReputationController : MonoBehaviour
{
    public Text repNumber;

    void Start()
    {
        SetReputation();
    }

    void SetReputation()
    {
        int rep = DataController.instance.GetAllStars();
        repNumber.text = rep.ToString();
    }
}
