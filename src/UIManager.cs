/*
 * Switches a level's screen between instructions, play and score. Awake flags screens at least 1.8
 * times as wide as they are tall. On those screens, the left and right objects are shown with the
 * instruction or score panel and hidden during play. OnLetsGo starts play by enabling the
 * joysticks and done button, and OnDone hides them, writes the elapsed time and shows the score
 * panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject leftJoystick;
    public GameObject rightJoystick;
    public GameObject doneButton;
    public GameObject instructionPanel;
    public GameObject scorePanel;
    public Timer timer;
    public GenerateDirtGrid dirt;
    public Text percentageText;
    public Text timeText;

    float aspectRatio;
    bool is18by9 = false;
    public GameObject left, right;
    void Awake()
    {
        // The float cast avoids integer division: 2160/1080 gives 2.0 and sets the flag, while
        // 1920/1080 gives about 1.78 and does not.
        aspectRatio = (float)Screen.width / Screen.height;

        if (aspectRatio >= 1.8f)
            is18by9 = true;
    }
    void Start()
    {
        SetUIState(false);
        scorePanel.SetActive(false);

        if (is18by9)
        {
            left.SetActive(true);
            right.SetActive(true);
        }
    }

    void SetUIState(bool isActive)
    {
        leftJoystick.SetActive(isActive);
        rightJoystick.SetActive(isActive);
        doneButton.SetActive(isActive);
    }

    public void OnLetsGo()
    {
        instructionPanel.SetActive(false);

        left.SetActive(false);
        right.SetActive(false);
        
        SetUIState(true);
    }

    public void OnDone()
    {
        SetUIState(false);
        // Only the TimeSpan Minutes and Seconds parts are used, so hours drop out; 75 seconds
        // shows as "01:15".
        timeText.text = timer.stopWatch.Elapsed.Minutes.ToString("D2") + ":" + timer.stopWatch.Elapsed.Seconds.ToString("D2");
        scorePanel.SetActive(true);
        if (is18by9)
        {
            left.SetActive(true);
            right.SetActive(true);
        }
    }

    public void SetScore(string score)
    {
        percentageText.text = score + "%";
    }

    public void Restart()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
