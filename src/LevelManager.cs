using UnityEngine;

/// <summary>
/// Holds the level being played and the one after it, and loads the scene that plays them. Kept
/// across scene loads.
/// </summary>
public class LevelManager : MonoBehaviour
{
    private static LevelManager levelManager;

    public int currentLevel;
    public int nextLevel;

    public static LevelManager instance
    {
        get
        {
            if (levelManager == null)
            {
                levelManager = FindObjectOfType<LevelManager>();
            }

            return levelManager;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void GenerateLevel(int level)
    {
        currentLevel = level;
        nextLevel = level + 1;
        GameData.instance.LevelProgressionStart(level);
        LoadLevel();
    }

    public void GenerateNextLevel()
    {
        GenerateLevel(nextLevel);
    }

    /// <summary>
    /// Plays the current level again; the retry analytics are sent by the callers.
    /// </summary>
    public void ReloadLevel(bool isWin)
    {
        LoadLevel();
    }

    /// <summary>
    /// LevelsUnlocked counts the levels won: the map opens the level after it, and plays the
    /// progression when it equals the level just played. Winning level n unlocks n + 1, so n is
    /// recorded; a replayed old level leaves it as it is.
    /// </summary>
    public void Unlock(int level)
    {
        if (level - 1 > PlayerManager.Instance.LevelsUnlocked)
        {
            PlayerManager.Instance.LevelsUnlocked = level - 1;
        }
    }

    /// <summary>
    /// Tutorial levels -1 and 0 have their own scene, as has level 25's character tutorial until
    /// level 25 is won; the other levels up to 150 play in GamePlay, and 151 is the ending, which
    /// Story plays. Entering play clears the pause left by the last game over.
    /// </summary>
    void LoadLevel()
    {
        if (currentLevel <= 0 || currentLevel == 25 && PlayerManager.Instance.LevelsUnlocked < 25)
        {
            MainManager.SwitchScene("Tutorial");
        }
        else if (currentLevel <= 150)
        {
            MainManager.SwitchScene("GamePlay");
        }
        else
        {
            MainManager.SwitchScene("Story");
        }

        GameManager.instance.SetGameState(GameManager.GameState.GamePlay);
    }
}
