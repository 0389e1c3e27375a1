/*
 * Handles the in-game pause panel: pausing stops game time and the level's stopwatch and slides
 * the panel in, while continuing reverses both. Leaving or retrying restores time first, because
 * SceneChanger waits on scaled time before loading. A "Muted" PlayerPrefs flag of 0 or 1 sets the
 * global listener volume and the speaker icon, applied at Start and after each toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanelController : MonoBehaviour
{
    TweenPosition pauseTween;
    Timer timer;

    [SerializeField] Image audioIcon;
    [SerializeField] Sprite soundOff;
    [SerializeField] Sprite soundOn;

    /// <summary>
    /// Both references come from this object or the scene, so the panel needs a TweenPosition
    /// beside it and one Timer somewhere in the scene.
    /// </summary>
    void Awake()
    {
        pauseTween = GetComponent<TweenPosition>();
        timer = FindObjectOfType<Timer>();
    }

    void Start()
    {
        // Applies the saved mute setting when the scene opens, so the volume and icon match before
        // the player touches the button.
        UpdateIconAndVolume();
    }

    public void Pause()
    {
        unityAds.showVideo();
        AudioManager.instance.Play("Pause Slide");
        // A time scale of 0 freezes physics, animation and scaled waits while paused; the
        // stopwatch runs on real time, so it is stopped separately.
        Time.timeScale = 0;
        timer.stopWatch.Stop();
        pauseTween.PlayForward_FromBeginning();
    }

    public void Continue()
    {
        AudioManager.instance.Play("Pause Slide");

        pauseTween.PlayReverse_FromBeginning();
        Time.timeScale = 1;
        timer.stopWatch.Start();

    }

    public void GoToScene(string scene)
    {
        AudioManager.instance.Play("Button Press");

        // SceneChanger waits with WaitForSeconds, which runs on scaled time, so the load would
        // never happen if the time scale stayed at 0.
        Time.timeScale = 1;
        SceneChanger.instance.LoadScene(scene);
    }

    public void Retry()
    {
        AudioManager.instance.Play("Button Press");

        Time.timeScale = 1;
        // Reloads the current scene by name through the fade.
        SceneChanger.instance.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Only flips the stored flag between 0 and 1; volume and icon are not touched here, so callers
    /// must follow it with UpdateIconAndVolume as PauseMusic does.
    /// </summary>
    public void ToggleSound()
    {
        if (PlayerPrefs.GetInt("Muted", 0) == 0)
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

    /// <summary>
    /// A flag of 0, which is also the default when nothing is saved, means sound on at full volume;
    /// any other value silences the AudioListener.
    /// </summary>
    void UpdateIconAndVolume()
    {
        if (PlayerPrefs.GetInt("Muted", 0) == 0)
        {
            AudioListener.volume = 1f;
            audioIcon.sprite = soundOn;

        }

        else
        {
            AudioListener.volume = 0f;
            audioIcon.sprite = soundOff;
        }

    }
}
