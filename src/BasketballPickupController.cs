/*
 * Shows or hides a pickup ball by switching its renderer and sphere collider together, so a hidden
 * ball can't be seen or raise trigger contacts until it is turned back on.
 */
using UnityEngine;
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(SphereCollider))]
public class BasketballPickupController : MonoBehaviour
{
    private MeshRenderer meshRenderer;
    private SphereCollider sphereCollider;

    private void Awake()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        sphereCollider = GetComponent<SphereCollider>();
    }

    public void TurnOnOffBasketball(bool isOn)
    {
        meshRenderer.enabled = isOn;
        sphereCollider.enabled = isOn;
    }
}
