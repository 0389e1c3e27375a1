using UnityEngine;

/// <summary>
/// Handles the off/on and other animations for the HoeRam tool.
/// </summary>
public class HoeRamAnimatorController : MonoBehaviour
{
    private Animator anim;
    /// <summary>
    /// Left button on the controls.
    /// </summary>
    [SerializeField] private HoeRamButtonController leftButton;
    /// <summary>
    /// Right button on the controls
    /// </summary>
    [SerializeField] private HoeRamButtonController rightButton;

    public bool IsOn
    {
        // The animator's isOn parameter is the on/off state itself, so other code reads it here.
        get { return anim.GetBool("isOn"); }
    }

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void SwitchOnHoeRam(bool isOn)
    {
        anim.SetBool("isOn", isOn);
    }

    private void Update()
    {
        // The O key works the ram too, held like the on-screen buttons.
        if (Input.GetKeyDown(KeyCode.O))
        {
            SwitchOnHoeRam(true);
        }
        if (Input.GetKeyUp(KeyCode.O))
        {
            SwitchOnHoeRam(false);
        }
        // The ram runs while either on-screen button or the O key is held and stops as soon as
        // all are released.
        if (leftButton.buttonPressed || rightButton.buttonPressed || Input.GetKey(KeyCode.O))
        {
            if (!IsOn)
            {
                SwitchOnHoeRam(true);
            }
        }
        else
        {
            if (IsOn)
            {
                SwitchOnHoeRam(false);
            }
        }
    }
}
