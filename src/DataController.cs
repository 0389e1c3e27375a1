/*
 * Keeps per-level progress (lock state, stars, played flag) in one persistent singleton and stores
 * it as JSON under the persistent data path. A logged-in player uses a file named with
 * CurrentSkiller.GetSkid() prefixed to gameDataFileName, and anyone else uses the plain file;
 * login and logout events switch which file is loaded. When the needed file is absent,
 * InitializeJSON builds the default level list, saves it and reads it back.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Calnoro.Net;
using Calnoro.SkillArcade;

public class DataController : MonoBehaviour
{
    public static DataController instance;
    /// <summary>
    /// Each LoadGameData call replaces this object whole, so LevelData references taken from
    /// GetLevel before a load still point at the old list.
    /// </summary>
    private Levels gameData = new Levels();
    public string gameDataFileName = "data.json";

    private void Awake()
    {
        // Only the first instance survives scene loads, and any later copy destroys its own
        // object.
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if(instance != this)
        {
            Destroy(gameObject);
        }
    }

    internal bool ShouldShowGetPaid()
    {
        var dirt1 = GetLevel("Dirt1");
        var dirt2 = GetLevel("Dirt2");

        var allStars = GetAllStars();

        // For example, Dirt1 and Dirt2 both played with 5 stars summed over all levels returns
        // true, while 4 stars returns false.
        if(dirt1.playedOnce && dirt2.playedOnce && allStars >= 5)
        {
            return true;
        }

        return false;
    }

    public void HandleLogoutEvent()
    {
        // Logout returns to the shared file, or to fresh defaults if that file is missing.
        if (File.Exists(Path.Combine(Application.persistentDataPath, gameDataFileName)))
        {
            LoadGameData(gameDataFileName);
        }
        else
        {
            InitializeJSON();
        }

        SceneChanger.instance.LoadScene("MainMenu");
    }

    public void HandleLoginEvent()
    {
        if (File.Exists(Path.Combine(Application.persistentDataPath, CurrentSkiller.GetSkid() + gameDataFileName)))
        {
            LoadGameData(CurrentSkiller.GetSkid() + gameDataFileName);
        }
        else
        {
            // Without a per-player file, this loads the shared file's progress, or builds defaults
            // if that file is missing too.
            InitialLoad();
        }

        // TaskSelect is reloaded only when it is already active, so that scene starts again with
        // the newly loaded data.
        if(SceneManager.GetActiveScene().name == "TaskSelect")
        {
            SceneChanger.instance.LoadScene("TaskSelect");
        }
    }

    private void Start()
    {
        InitialLoad();
    }

    private void InitialLoad()
    {
        Debug.Log("Data path: " + Application.persistentDataPath);
        if (File.Exists(Path.Combine(Application.persistentDataPath, gameDataFileName)))
        {
            LoadGameData(gameDataFileName);
        }
        else
        {
            InitializeJSON();
        }
    }

    public void InitializeJSON()
    {
        // The list is cleared first so every default below is added, since UpdateCurrentLevelData
        // only replaces an existing entry when the new record has more stars.
        gameData.levels.Clear();

        LevelData p1 = new LevelData();
        p1.levelName = "Park1";
        p1.isLocked = true;

        LevelData p2 = new LevelData();
        p2.levelName = "Park2";
        p2.isLocked = true;

        LevelData p3 = new LevelData();
        p3.levelName = "Park3";
        p3.isLocked = true;

        LevelData bonusP = new LevelData();
        bonusP.levelName = "ParkBonus";
        bonusP.isLocked = true;

        // Dirt1, Tutorial1 and Tutorial2 are the only levels that start unlocked.
        LevelData d1 = new LevelData();
        d1.levelName = "Dirt1";
        d1.isLocked = false;

        LevelData d2 = new LevelData();
        d2.levelName = "Dirt2";
        d2.isLocked = true;

        LevelData bonusD = new LevelData();
        bonusD.levelName = "DirtBonus";
        bonusD.isLocked = true;

        LevelData c1 = new LevelData();
        c1.levelName = "City1";
        c1.isLocked = true;

        LevelData c2 = new LevelData();
        c2.levelName = "City2";
        c2.isLocked = true;

        LevelData c3 = new LevelData();
        c3.levelName = "City3";
        c3.isLocked = true;

        LevelData bonusC = new LevelData();
        bonusC.levelName = "CityBonus";
        bonusC.isLocked = true;

        LevelData t1 = new LevelData();
        t1.levelName = "Tutorial1";
        t1.isLocked = false;

        LevelData t2 = new LevelData();
        t2.levelName = "Tutorial2";
        t2.isLocked = false;

        UpdateCurrentLevelData(p1);
        UpdateCurrentLevelData(p2);
        UpdateCurrentLevelData(p3);
        UpdateCurrentLevelData(bonusP);
        UpdateCurrentLevelData(d1);
        UpdateCurrentLevelData(d2);
        UpdateCurrentLevelData(bonusD);
        UpdateCurrentLevelData(c1);
        UpdateCurrentLevelData(c2);
        UpdateCurrentLevelData(c3);
        UpdateCurrentLevelData(bonusC);
        UpdateCurrentLevelData(t1);
        UpdateCurrentLevelData(t2);

        SaveGameData();
        LoadGameData(WebComms.LoggedIn() ? CurrentSkiller.GetSkid() + gameDataFileName : gameDataFileName);
    }

    public void UpdateCurrentLevelData(LevelData levelData)
    {
        // Levels are matched by name, and an incoming record with the same or fewer stars is
        // dropped whole. For example, a stored level with 2 stars is replaced by an incoming
        // record with 3, but an incoming record with 2 changes nothing.
        LevelData level = gameData.levels.Find(x => x.levelName == levelData.levelName);

        if(level == null)
        {
            gameData.levels.Add(levelData);
        }
        else if(levelData.numberOfStars > level.numberOfStars)
        {
            gameData.levels.Remove(level);
            gameData.levels.Add(levelData);
        }
    }

    public LevelData GetLevel(string key)
    {
        // Returns null when no level has that name.
        return gameData.levels.Find(x => x.levelName == key);
    }

    public void UnlockLevel(string key)
    {
        // Expects key to name a stored level; the change stays only in memory until SaveGameData
        // writes it.
        LevelData level = gameData.levels.Find(x => x.levelName == key);
        level.isLocked = false;
    }

    public int GetStarsForALevel(string key)
    {
        LevelData level = gameData.levels.Find(x => x.levelName == key);
        return level.numberOfStars;
    }

    public int GetAllStars()
    {
        int numberOfStars = 0;

        foreach (var item in gameData.levels)
        {
            numberOfStars += item.numberOfStars;
        }

        return numberOfStars;
    }

    public void LoadGameData(string fileName)
    {
        string filePath = Path.Combine(Application.persistentDataPath, fileName);
        string dataAsJson = File.ReadAllText(filePath);
        // Replaces the whole in-memory list with the file's contents, so the file must exist.
        gameData = JsonUtility.FromJson<Levels>(dataAsJson);
    }

    public void SaveGameData()
    {
        if (WebComms.LoggedIn())
        {
            string dataAsJson = JsonUtility.ToJson(gameData, true);
            string filePath = Path.Combine(Application.persistentDataPath, CurrentSkiller.GetSkid() + gameDataFileName);
            File.WriteAllText(filePath, dataAsJson);
        }
        else
        {
            string dataAsJson = JsonUtility.ToJson(gameData, true);
            string filePath = Path.Combine(Application.persistentDataPath, gameDataFileName);
            File.WriteAllText(filePath, dataAsJson);
        }

        
    }
}
