/*
 * Tracks whether an on-screen hoe ram button is held, shrinking its child graphic to three
 * quarters and playing the HoeRam sound until release; HoeRamAnimatorController reads
 * buttonPressed every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class HoeRamButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool buttonPressed;
    [SerializeField] private Transform childButton;

    public void OnPointerDown(PointerEventData eventData)
    {
        buttonPressed = true;
        childButton.localScale = new Vector3(0.75f, 0.75f, .75f);
        AudioManager.instance.Play("HoeRam");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        AudioManager.instance.Stop("HoeRam");
        buttonPressed = false;
        childButton.localScale = new Vector3(1f, 1f, 1f);
    }
}
