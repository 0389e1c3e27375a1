using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Shows one level-select button as locked or open from DataController's saved level data, fills in
/// its earned stars, and loads its scene when pressed.
/// </summary>
public class TaskSelect : MonoBehaviour
{
    private LevelData levelData;
    public string levelIdentifier;
    public Sprite emptyStar;
    public Sprite filledStar;

    public Text levelNumber;
    public Image[] stars;
    public Image lockImage;

    public string sceneName;

    private void Awake()
    {
        // Lock state is applied in Awake, and the stars are filled later in Start.
        levelData = DataController.instance.GetLevel(levelIdentifier);
        CheckLocked();
    }

    private void Start()
    {
        CheckStars();
    }

    private void CheckLocked()
    {
        // A locked button can't be clicked, hides its number and stars, and is drawn at half
        // alpha. The lock icon gets the same half-alpha color.
        if (levelData.isLocked)
        {
            GetComponent<Button>().interactable = false;

            levelNumber.gameObject.SetActive(false);
            foreach (Image i in stars)
            {
                i.gameObject.SetActive(false);
            }

            var buttonColor = GetComponent<Image>().color;
            buttonColor.a = .5f;
            GetComponent<Image>().color = buttonColor;
            lockImage.color = buttonColor;

            lockImage.gameObject.SetActive(true);
        }
        else
        {
            GetComponent<Button>().interactable = true;

            var buttonColor = GetComponent<Image>().color;
            // Alpha is reset to full, since the same button may have been dimmed earlier.
            buttonColor.a = 1;
            GetComponent<Image>().color = buttonColor;

            levelNumber.gameObject.SetActive(true);
            foreach (Image i in stars)
            {
                i.gameObject.SetActive(true);
            }

            lockImage.gameObject.SetActive(false);
        }
    }

    private void CheckStars()
    {
        int numberOfStars = DataController.instance.GetStarsForALevel(levelIdentifier);
        SetStars(numberOfStars);
    }

    private void SetStars(int count)
    {
        if (count == 0)
        {
            return;
        }

        // Fills the first count star images. For example, 2 fills stars[0] and stars[1], and the
        // rest keep whatever sprite they already had.
        for (int i = 0; i < count; i++)
        {
            stars[i].sprite = filledStar;
        }
    }

    public void LoadLevel()
    {
        AudioManager.instance.Play("Button Press");
        SceneChanger.instance.LoadScene(sceneName);
    }
}
