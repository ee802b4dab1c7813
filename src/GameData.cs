/*
 * Sends GameAnalytics design events for level progress, stickers, battery, power-ups, ads,
 * purchases, chapter unlocks and skipped story parts. Awake initializes the SDK. The level-based
 * methods first call CheckMonument, which writes world, monument and level names into three shared
 * fields, and then join those names with colons into the event id. Because the fields are shared,
 * each event uses whatever CheckMonument or CheckChapter wrote last.
 */
using UnityEngine;
using GameAnalyticsSDK;
public class GameData : MonoBehaviour {
    /// <summary>
    /// Shared values written by CheckMonument and CheckChapter and read right afterwards by the
    /// event builders.
    /// </summary>
    string worldID;
    string monumentID;
    string levelID;
    #region "Singleton"
    private static GameData gameData;

    public static GameData instance
    {
        get
        {
            if (gameData == null)
            {
                gameData = FindObjectOfType<GameData>();
            }

            return gameData;
        }
    }
    #endregion

    private void Awake()
    {
        // Each event method below assumes this initialization has already run.
        GameAnalytics.Initialize();
    }

    /// <summary>
    /// Maps a level to names: for example, level 42 gives WorldI, GreatWall and Level42. Level 0,
    /// negative levels and levels above 150 write nothing, so the fields keep their previous
    /// values.
    /// </summary>
    void CheckMonument(int level)
    {
        if (level < 0)
        {
           
        }
        else 
        {
                if (level > 0 && level <= 10)
                {
                    worldID = "WorldI";
                    monumentID = "House";
                    levelID = "Level" + level.ToString();
                }
                else if (level > 10 && level <= 24)
                {
                    worldID = "WorldI";
                    monumentID = "ToriiGate";
                    levelID = "Level" + level.ToString();
                }
                else if (level > 24 && level <= 40)
                {
                    worldID = "WorldI";
                    monumentID = "Pyramid";
                    levelID = "Level" + level.ToString();
                }
                else if (level > 40 && level <= 60)
                {
                    worldID = "WorldI";
                    monumentID = "GreatWall";
                    levelID = "Level" + level.ToString();
                }
                else if (level > 60 && level <= 90)
                {
                    worldID = "WorldI";
                    monumentID = "BigBen";
                    levelID = "Level" + level.ToString();
                }
                else if (level > 90 && level <= 120)
                {
                    worldID = "WorldI";
                    monumentID = "TajMahal";
                    levelID = "Level" + level.ToString();
                }
                else if (level > 120 && level <= 150)
                {
                    worldID = "WorldI";
                    monumentID = "SOL";
                    levelID = "Level" + level.ToString();
                }
        }
        
    }
    public void RetryPerLevel(int level)
    {
        CheckMonument(level);
        // For level 12 this sends LevelAttempts:WorldI:ToriiGate:Level12.
        GameAnalytics.NewDesignEvent("LevelAttempts:" + worldID + ":" + monumentID + ":" + levelID);
    }

    public void CheckSticker(int level)
    {
        CheckMonument(level);
        // Here the suffix comes last: level 5 gives WorldI:House:Level5:StickerCollected.
        GameAnalytics.NewDesignEvent(worldID + ":" + monumentID + ":" + levelID + ":" + "StickerCollected");
    }

    public void BatteryDrainOut()
    {
        GameAnalytics.NewDesignEvent("Battery:" + "Drained");
    }

    public void BatteryRechargedFully()
    {
        GameAnalytics.NewDesignEvent("Battery:" + "Recharged:Full");
    }

    public void BatteryAds(string status)
    {
        // status is appended unchanged; AdManager passes either Watched or Failed.
        GameAnalytics.NewDesignEvent("Battery:Ads:" + status);
    }

    public void PowerUpUsed(string powerUp)
    {
        GameAnalytics.NewDesignEvent("Powerup:Used:" + powerUp);
    }

    /// <summary>
    /// Sends two events: a per-level one first, then the general Powerup:Used one.
    /// </summary>
    public void PowerupUsedInLevel(int level, string powerUp)
    {
        CheckMonument(level);
        GameAnalytics.NewDesignEvent(worldID + ":" + monumentID + ":" + levelID + ":" + powerUp);
        PowerUpUsed(powerUp);
    }

    public void PowerUpAds(string status)
    {
        GameAnalytics.NewDesignEvent("Powerup:Ads:" + status);
    }

    public void PurchaseAttempts( string inapp, string status)
    {
        GameAnalytics.NewDesignEvent("Purchase:" + status + ":" + inapp);
    }

    public void LevelProgressionStart(int level)
    {
        CheckMonument(level);
        // Tutorial start is reported for level -1, while LevelProgressionEnd reports tutorial
        // completion for level 0. Other non-positive levels send nothing.
        if (level > 0)
        {
            GameAnalytics.NewDesignEvent(worldID + ":" + monumentID + ":" + levelID + ":" + "Start");
        }
        else if (level == -1)
        {
            GameAnalytics.NewDesignEvent("Tutorial:Start");
        }
    }

    public void LevelProgressionEnd(int level)
    {
        CheckMonument(level);
        if (level > 0)
        {
            GameAnalytics.NewDesignEvent(worldID + ":" + monumentID + ":" + levelID + ":" + "Complete");
        }
        else if (level == 0)
        {
            GameAnalytics.NewDesignEvent("Tutorial:" + "Complete");
        }
    }

    /// <summary>
    /// Fires only on the exact boundary levels 1, 10, 24, 40, 60, 90 and 120, leaving levelID
    /// untouched. For example, 24 sends WorldI:Pyramid:Unlocked, and any other level sends nothing.
    /// </summary>
    public void CheckChapter(int level)
    {
        if (level == 1)
        {
            worldID = "WorldI";
            monumentID = "House";
            GameAnalytics.NewDesignEvent(worldID + ":" + monumentID + ":" + "Unlocked");
        }
        else if (level == 10)
        {
            worldID = "WorldI";
            monumentID = "ToriiGate";
            GameAnalytics.NewDesignEvent(worldID + ":" + monumentID + ":" + "Unlocked");
        }
        else if (level == 24)
        {
            worldID = "WorldI";
            monumentID = "Pyramid";
            GameAnalytics.NewDesignEvent(worldID + ":" + monumentID + ":" + "Unlocked");
        }
        else if (level == 40)
        {
            worldID = "WorldI";
            monumentID = "GreatWall";
            GameAnalytics.NewDesignEvent(worldID + ":" + monumentID + ":" + "Unlocked");
        }
        else if (level == 60)
        {
            worldID = "WorldI";
            monumentID = "BigBen";
            GameAnalytics.NewDesignEvent(worldID + ":" + monumentID + ":" + "Unlocked");
        }
        else if (level == 90)
        {
            worldID = "WorldI";
            monumentID = "TajMahal";
            GameAnalytics.NewDesignEvent(worldID + ":" + monumentID + ":" + "Unlocked");
        }
        else if (level == 120)
        {
            worldID = "WorldI";
            monumentID = "SOL";
            GameAnalytics.NewDesignEvent(worldID + ":" + monumentID + ":" + "Unlocked");
        }
    }

    public void CheckStorySkipped()
    {
        // Story states outside the listed cases send no event.
        switch (StoryManager.instance.CurrentStory)
        {
            case StoryManager.StoryState.Intro1:
                GameAnalytics.NewDesignEvent("Story:Intro1:Skipped");
                break;
            case StoryManager.StoryState.Intro2:
                GameAnalytics.NewDesignEvent("Story:Intro2:Skipped");
                break;
            case StoryManager.StoryState.Chapter2:
                GameAnalytics.NewDesignEvent("Story:Chapter2:Skipped");
                break;
            case StoryManager.StoryState.Chapter3:
                GameAnalytics.NewDesignEvent("Story:Chapter3:Skipped");
                break;
            case StoryManager.StoryState.Chapter4:
                GameAnalytics.NewDesignEvent("Story:Chapter4:Skipped");
                break;
            case StoryManager.StoryState.Chapter5:
                GameAnalytics.NewDesignEvent("Story:Chapter5:Skipped");
                break;
            case StoryManager.StoryState.Chapter6:
                GameAnalytics.NewDesignEvent("Story:Chapter6:Skipped");
                break;
            case StoryManager.StoryState.Chapter7:
                GameAnalytics.NewDesignEvent("Story:Chapter7:Skipped");
                break;
            case StoryManager.StoryState.End:
                GameAnalytics.NewDesignEvent("Story:End:Skipped");
                break;
        }
    }
}
