/*
 * Runs the main menu: scene loading, an options panel tween, enabling the start button, and a mute
 * toggle stored in the Muted preference, where 0 means sound on and 1 means off. Start applies the
 * stored setting so the volume and icon match it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    [SerializeField] private TweenPosition optionsPanel;

    [SerializeField] private Image audioIcon;
    [SerializeField] private Sprite soundOff;
    [SerializeField] private Sprite soundOn;

    [SerializeField] private Button startButton;
    [SerializeField] private Text startButtonText;

    bool isAudioOn = false;
    void Start()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
        UpdateIconAndVolume();
    }

    public void EnableStartButton()
    {
        startButton.interactable = true;
        startButtonText.color = Color.white;
    }

    public void GoToScene(string sceneName)
    {
        
        SceneChanger.instance.LoadScene(sceneName);
    }

    public void ShowOptionsPanel()
    {
        optionsPanel.PlayForward_FromBeginning();
    }

    public void HideOptionsPanel()
    {
        optionsPanel.PlayReverse_FromBeginning();
    }

    public void ToggleSound()
    {
        // Flips only the stored value; PauseMusic calls this and then UpdateIconAndVolume so the
        // listener volume and icon follow.
        if(PlayerPrefs.GetInt("Muted", 0) == 0)
        {
            PlayerPrefs.SetInt("Muted", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Muted", 0);
        }
    }

    public void PauseMusic()
    {
        ToggleSound();
        UpdateIconAndVolume();
    }

    void UpdateIconAndVolume()
    {
        //Returns current setting
        //0 is Sound ON
        //1 is Sound OFF
        if(PlayerPrefs.GetInt("Muted", 0) == 0)
        {
            // Sets the global listener volume, so muting covers every sound, not just music.
            AudioListener.volume = 1;
            audioIcon.sprite = soundOn;
        }
        else
        {
            AudioListener.volume = 0;
            audioIcon.sprite = soundOff;
        }
    }
}
