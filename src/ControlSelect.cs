/*
 * Saves the player's choice between Simple and Realistic controls in PlayerPrefs under "Controls"
 * and shows only the button that matches the current choice.
 */
using UnityEngine;

public enum Controls
{
    Simple,
    Realistic
}

public class ControlSelect : MonoBehaviour
{
    public GameObject simpleButton, realButton;

    public void OnControlsClick(int controlType)
    {
        // Any value other than 0 selects Realistic.
        if(controlType == (int)Controls.Simple)
        {
            TurnOn(Controls.Simple);
        }
        else
        {
            TurnOn(Controls.Realistic);
        }
    }

    private void Start()
    {
        // With no saved key, Simple is chosen, and because TurnOn writes the preference, that
        // default is stored on the first run.
        if(!PlayerPrefs.HasKey("Controls"))
        {
            TurnOn(Controls.Simple);
        }
        else if(PlayerPrefs.GetInt("Controls") == (int)Controls.Simple)
        {
            TurnOn(Controls.Simple);
        }
        else
        {
            TurnOn(Controls.Realistic);
        }
    }

    private void TurnOn(Controls controls)
    {
        if(controls == Controls.Simple)
        {
            simpleButton.SetActive(true);
            realButton.SetActive(false);
            PlayerPrefs.SetInt("Controls", (int)Controls.Simple);
        }
        else
        {
            simpleButton.SetActive(false);
            realButton.SetActive(true);
            PlayerPrefs.SetInt("Controls", (int)Controls.Realistic);
        }
    }
}
