/*
 * Sets up one bonus-level button. The level is unlocked and saved once every level in jobLevels
 * has been played at least once. The button then shows either a dimmed lock or the required
 * reputation with a star. A click compares the player's total stars against
 * reputationPointsRequired and loads one of two intro scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusLevelUI : MonoBehaviour
{
	private LevelData levelData;
	public string levelIdentifier;
	public string[] jobLevels;
	public int reputationPointsRequired;
	public Text repNumber;
	public Image star;
	public Image lockImage;
	public string yesSceneIntro;
	public string noSceneIntro;

	[SerializeField] private Sprite filledStar;

	void Start()
	{
		levelData = DataController.instance.GetLevel(levelIdentifier);
		repNumber.text = reputationPointsRequired.ToString();
		SetBonusLevelStatus();
		CheckLocked();
	}

	private void SetBonusLevelStatus ()
	{
		// Any single unplayed job level stops the unlock; an empty jobLevels array unlocks at
		// once.
		if (levelData.isLocked)
		{
			foreach (string item in jobLevels)
			{
				LevelData thisLevelData = DataController.instance.GetLevel(item);
				if (!thisLevelData.playedOnce)
				{
					return;
				}
			}
			levelData.isLocked = false;
			DataController.instance.UpdateCurrentLevelData(levelData);
			DataController.instance.SaveGameData();
			// The level is read again so the later checks use the stored copy.
			levelData = DataController.instance.GetLevel(levelIdentifier);
		}
	}

	private void CheckLocked ()
	{
		if (levelData.isLocked)
		{
			GetComponent<Button>().interactable = false;
			repNumber.gameObject.SetActive(false);
			star.gameObject.SetActive(false);
			lockImage.gameObject.SetActive(true);
			// Half alpha dims both the button image and the lock icon.
			Color thiscol = GetComponent<Image>().color;
			thiscol.a = 0.5f;
			GetComponent<Image>().color = thiscol;
			lockImage.color = thiscol;
		}
		else
		{
			GetComponent<Button>().interactable = true;
			repNumber.gameObject.SetActive(true);
			star.gameObject.SetActive(true);
			lockImage.gameObject.SetActive(false);
			Color thiscol = GetComponent<Image>().color;
			thiscol.a = 1f;
			GetComponent<Image>().color = thiscol;
			// The filled sprite appears only once at least one star is earned; otherwise the
			// scene's sprite stays.
			if (DataController.instance.GetStarsForALevel(levelIdentifier) > 0)
			{
				star.sprite = filledStar;
			}
		}
	}

	public void OnBonusLevelClick ()
	{
		int allStars = DataController.instance.GetAllStars();
		// Equal counts pass, so 12 stars against 12 required loads yesSceneIntro.
		if (allStars >= reputationPointsRequired)
		{
			LoadLevel(yesSceneIntro);
		}
		else
		{
			LoadLevel(noSceneIntro);
		}
	}

	private void LoadLevel (string sceneName)
	{
		AudioManager.instance.Play("Button Press");
		SceneChanger.instance.LoadScene(sceneName);
	}
}
