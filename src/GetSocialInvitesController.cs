/*
 * Opens a GetSocial invites view when the invite button is clicked. The button is shown only while
 * the SDK reports that it is initialized: Awake hooks the click, Start hides the button, and
 * Update checks the SDK every frame to show or hide it.
 */
using GetSocialSdk.Core;
using GetSocialSdk.Ui;
using UnityEngine;
using UnityEngine.UI;

public class GetSocialInvitesController : MonoBehaviour
{
    [SerializeField] private GameObject inviteButton;

    private Button button;
    private void Awake()
    {
        button = inviteButton.GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(SmartInvite);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        inviteButton.SetActive(false);
    }

    public void SmartInvite()
    {
        Debug.Log("Smart Invite View");

        // Without initialization, no view is opened and only an error is logged.
        if (GetSocial.IsInitialized)
        {
            var wasShown = GetSocialUi.CreateInvitesView()
                .SetWindowTitle("INVITE FRIENDS")
                .Show();

            Debug.Log("Smart Invites view was shown: " + wasShown);
        }
        else
        {
            Debug.LogError("GetSocial is not Initialized");
        }
    }
    private void Update()
    {
        if (GetSocial.IsInitialized)
        {
            Debug.LogError("Initialized!");
            // Checking activeInHierarchy first means SetActive is called only when the state
            // actually changes.
            if (!inviteButton.activeInHierarchy)
            {
                inviteButton.SetActive(true);
            }
        }
        else
        {
            if (inviteButton.activeInHierarchy)
            {
                inviteButton.SetActive(false);
            }
        }
    }
}
