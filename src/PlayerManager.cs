/*
 * Holds the player's persistent progress and settings, and awards per-level stars and stickers.
 * Most properties read straight from PlayerPrefs and, when set, write the same key both to
 * PlayerPrefs and to NPBinding.CloudServices. A few settings and IDs go to PlayerPrefs only, while
 * the three reward fields and the cube color live only in memory. CheckXP loads the current level
 * and its saved rewards and must run before CheckLevelXP, which saves newly earned rewards.
 * CheckLevelXP then calls CheckStickers, which adds one region sticker the first time all three
 * rewards are earned.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    private static PlayerManager playerManager;

    /// <summary>
    /// In-memory copies of the current level's reward flags, loaded by CheckXP; the LevelReward,
    /// MoveReward and TimeReward setters change only these fields, not PlayerPrefs.
    /// </summary>
    private int levelReward;
    private int moveReward;
    private int timeReward;
    /// <summary>
    /// Copied from LevelManager by CheckXP. The key builders in CheckLevelXP and CheckStickers and
    /// the ranges in SetStickerCount all read it, so it stays 0 until CheckXP has run.
    /// </summary>
    private int currentLevel;
    private Color32 currentCubeColor;
    /// <summary>
    /// Plain public fields; nothing in this class reads or writes them.
    /// </summary>
    public int gameTurn, retryCount;

    public bool isStory;

    public int LevelReward
    {
        get { return levelReward; }
        set { levelReward = value; }
    }

    public int MoveReward
    {
        get { return moveReward; }
        set { moveReward = value; }
    }

    public int TimeReward
    {
        get { return timeReward; }
        set { timeReward = value; }
    }

    /// <summary>
    /// Local only. PlayerPrefs.GetInt returns 0 for a key never written, so this and every int
    /// property below reads as 0 on a fresh install.
    /// </summary>
    public int GameStart
    {
        get { return PlayerPrefs.GetInt("GameStart"); }
        set { PlayerPrefs.SetInt("GameStart", value); }
    }

    /// <summary>
    /// The getters read PlayerPrefs only; the cloud copy written by this setter and the similar
    /// ones below is never read back in this class.
    /// </summary>
    public int LevelsUnlocked
    {
        get { return PlayerPrefs.GetInt("Levels"); }
        set
        {
            PlayerPrefs.SetInt("Levels", value);
            NPBinding.CloudServices.SetLong("Levels", value);
        }
    }

    public int LevelAnim
    {
        get { return PlayerPrefs.GetInt("LevelAnim"); }
        set
        {
            PlayerPrefs.SetInt("LevelAnim", value);
            NPBinding.CloudServices.SetLong("LevelAnim", value);
        }
    }

    /// <summary>
    /// Power-up counts are stored exactly as given; unlike BatteryLife, no range is applied before
    /// saving.
    /// </summary>
    public int ReverseCount
    {
        get { return PlayerPrefs.GetInt("ReverseCount"); }
        set
        {
            PlayerPrefs.SetInt("ReverseCount", value);
            NPBinding.CloudServices.SetLong("ReverseCount", value);
        }
    }

    public int HintCount
    {
        get { return PlayerPrefs.GetInt("HintCount"); }
        set
        {
            PlayerPrefs.SetInt("HintCount", value);
            NPBinding.CloudServices.SetLong("HintCount", value);
        }
    }
    public int WrathCount
    {
        get { return PlayerPrefs.GetInt("WrathCount"); }
        set
        {
            PlayerPrefs.SetInt("WrathCount", value);
            NPBinding.CloudServices.SetLong("WrathCount", value);
        }
    }

    /// <summary>
    /// Unlock flags use one key each and are mirrored to the cloud like the counts above.
    /// </summary>
    public int UnlockReverse
    {
        get { return PlayerPrefs.GetInt("UnlockReverse"); }
        set
        {
            PlayerPrefs.SetInt("UnlockReverse", value);
            NPBinding.CloudServices.SetLong("UnlockReverse", value);
        }
    }

    public int UnlockHint
    {
        get { return PlayerPrefs.GetInt("UnlockHint"); }
        set
        {
            PlayerPrefs.SetInt("UnlockHint", value);
            NPBinding.CloudServices.SetLong("UnlockHint", value);
        }
    }

    public int UnlockWrath
    {
        get { return PlayerPrefs.GetInt("UnlockWrath"); }
        set
        {
            PlayerPrefs.SetInt("UnlockWrath", value);
            NPBinding.CloudServices.SetLong("UnlockWrath", value);
        }
    }

    /// <summary>
    /// Per-region sticker totals. SetStickerCount raises one of them by 1 through its setter, so
    /// the new total reaches both PlayerPrefs and the cloud.
    /// </summary>
    public int HouseStickerCount
    {
        get { return PlayerPrefs.GetInt("HouseStickerCount"); }
        set
        {
            PlayerPrefs.SetInt("HouseStickerCount", value);
            NPBinding.CloudServices.SetLong("HouseStickerCount", value);
        }
    }

    public int JapanStickerCount
    {
        get { return PlayerPrefs.GetInt("JapanStickerCount"); }
        set
        {
            PlayerPrefs.SetInt("JapanStickerCount", value);
            NPBinding.CloudServices.SetLong("JapanStickerCount", value);
        }
    }

    public int PyramidStickerCount
    {
        get { return PlayerPrefs.GetInt("PyramidStickerCount"); }
        set
        {
            PlayerPrefs.SetInt("PyramidStickerCount", value);
            NPBinding.CloudServices.SetLong("PyramidStickerCount", value);
        }
    }

    public int GreatWallStickerCount
    {
        get { return PlayerPrefs.GetInt("GreatWallStickerCount"); }
        set
        {
            PlayerPrefs.SetInt("GreatWallStickerCount", value);
            NPBinding.CloudServices.SetLong("GreatWallStickerCount", value);
        }
    }

    public int BigBenStickerCount
    {
        get { return PlayerPrefs.GetInt("BigBenStickerCount"); }
        set
        {
            PlayerPrefs.SetInt("BigBenStickerCount", value);
            NPBinding.CloudServices.SetLong("BigBenStickerCount", value);
        }
    }

    public int TajMahalStickerCount
    {
        get { return PlayerPrefs.GetInt("TajMahalStickerCount"); }
        set
        {
            PlayerPrefs.SetInt("TajMahalStickerCount", value);
            NPBinding.CloudServices.SetLong("TajMahalStickerCount", value);
        }
    }

    public int SOLStickerCount
    {
        get { return PlayerPrefs.GetInt("SOLStickerCount"); }
        set
        {
            PlayerPrefs.SetInt("SOLStickerCount", value);
            NPBinding.CloudServices.SetLong("SOLStickerCount", value);
        }
    }

    /// <summary>
    /// Tutorial flags, each under its own key and mirrored to the cloud.
    /// </summary>
    public int StickerTutorial
    {
        get { return PlayerPrefs.GetInt("StickerTutorial"); }
        set
        {
            PlayerPrefs.SetInt("StickerTutorial", value);
            NPBinding.CloudServices.SetLong("StickerTutorial", value);
        }
    }

    public int ShopTutorial
    {
        get { return PlayerPrefs.GetInt("ShopTutorial"); }
        set
        {
            PlayerPrefs.SetInt("ShopTutorial", value);
            NPBinding.CloudServices.SetLong("ShopTutorial", value);
        }
    }

    public int BatteryTutorial
    {
        get { return PlayerPrefs.GetInt("BatteryTutorial"); }
        set
        {
            PlayerPrefs.SetInt("BatteryTutorial", value);
            NPBinding.CloudServices.SetLong("BatteryTutorial", value);
        }
    }

    /// <summary>
    /// BatteryID and PowerUpID are kept in PlayerPrefs only and never sent to the cloud.
    /// </summary>
    public string BatteryID
    {
        get { return PlayerPrefs.GetString("BatteryID"); }
        set { PlayerPrefs.SetString("BatteryID", value); }
    }

    public string PowerUpID
    {
        get { return PlayerPrefs.GetString("PowerUpID"); }
        set { PlayerPrefs.SetString("PowerUpID", value); }
    }

    /// <summary>
    /// Per-region show values under keys separate from the StickerCount keys; nothing in this class
    /// links the two sets.
    /// </summary>
    public int HouseStickersShow
    {
        get { return PlayerPrefs.GetInt("HouseStickersShow"); }
        set
        {
            PlayerPrefs.SetInt("HouseStickersShow", value);
            NPBinding.CloudServices.SetLong("HouseStickersShow", value);
        }
    }

    public int JapanStickersShow
    {
        get { return PlayerPrefs.GetInt("JapanStickersShow"); }
        set
        {
            PlayerPrefs.SetInt("JapanStickersShow", value);
            NPBinding.CloudServices.SetLong("JapanStickersShow", value);
        }
    }

    public int PyramidStickersShow
    {
        get { return PlayerPrefs.GetInt("PyramidStickersShow"); }
        set
        {
            PlayerPrefs.SetInt("PyramidStickersShow", value);
            NPBinding.CloudServices.SetLong("PyramidStickersShow", value);
        }
    }

    public int GreatWallStickersShow
    {
        get { return PlayerPrefs.GetInt("GreatWallStickersShow"); }
        set
        {
            PlayerPrefs.SetInt("GreatWallStickersShow", value);
            NPBinding.CloudServices.SetLong("GreatWallStickersShow", value);
        }
    }

    public int BigBenStickersShow
    {
        get { return PlayerPrefs.GetInt("BigBenStickersShow"); }
        set
        {
            PlayerPrefs.SetInt("BigBenStickersShow", value);
            NPBinding.CloudServices.SetLong("BigBenStickersShow", value);
        }
    }

    public int TajMahalStickersShow
    {
        get { return PlayerPrefs.GetInt("TajMahalStickersShow"); }
        set
        {
            PlayerPrefs.SetInt("TajMahalStickersShow", value);
            NPBinding.CloudServices.SetLong("TajMahalStickersShow", value);
        }
    }

    public int SOLStickersShow
    {
        get { return PlayerPrefs.GetInt("SOLStickersShow"); }
        set
        {
            PlayerPrefs.SetInt("SOLStickersShow", value);
            NPBinding.CloudServices.SetLong("SOLStickersShow", value);
        }
    }

    /// <summary>
    /// The setter clamps to 0 to 100 before saving, so 130 is stored as 100 and -5 as 0, and the
    /// cloud gets the same clamped value as a double. The getter does not clamp, so it returns
    /// whatever PlayerPrefs holds.
    /// </summary>
    public float BatteryLife
    {
        get { return PlayerPrefs.GetFloat("BatteryLife"); }
        set
        {
            if (value > 100)
            {
                value = 100;
            }
            if (value < 0)
            {
                value = 0;
            }
            PlayerPrefs.SetFloat("BatteryLife", value);
            NPBinding.CloudServices.SetDouble("BatteryLife", value);
        }
    }

    /// <summary>
    /// Times are stored as the strings callers pass in; nothing here parses or checks them.
    /// </summary>
    public string StartTime
    {
        get { return PlayerPrefs.GetString("StartTime"); }
        set
        {
            PlayerPrefs.SetString("StartTime", value);
            NPBinding.CloudServices.SetString("StartTime", value);
        }
    }

    public string EndTime
    {
        get { return PlayerPrefs.GetString("EndTime"); }
        set
        {
            PlayerPrefs.SetString("EndTime", value);
            NPBinding.CloudServices.SetString("EndTime", value);
        }
    }

    /// <summary>
    /// Int companion to the start and end time strings, mirrored to the cloud.
    /// </summary>
    public int TimeNoted
    {
        get { return PlayerPrefs.GetInt("TimeNoted"); }
        set
        {
            PlayerPrefs.SetInt("TimeNoted", value);
            NPBinding.CloudServices.SetLong("TimeNoted", value);
        }
    }

    /// <summary>
    /// Cooldown pair: an int plus start and end strings, all mirrored to the cloud under their own
    /// keys.
    /// </summary>
    public int CoolDownTimeNoted
    {
        get { return PlayerPrefs.GetInt("CoolDownTimeNoted"); }
        set
        {
            PlayerPrefs.SetInt("CoolDownTimeNoted", value);
            NPBinding.CloudServices.SetLong("CoolDownTimeNoted", value);
        }
    }

    public string CoolDownStartTime
    {
        get { return PlayerPrefs.GetString("CoolDownStartTime"); }
        set
        {
            PlayerPrefs.SetString("CoolDownStartTime", value);
            NPBinding.CloudServices.SetString("CoolDownStartTime", value);
        }
    }

    public string CoolDownEndTime
    {
        get { return PlayerPrefs.GetString("CoolDownEndTime"); }
        set
        {
            PlayerPrefs.SetString("CoolDownEndTime", value);
            NPBinding.CloudServices.SetString("CoolDownEndTime", value);
        }
    }

    /// <summary>
    /// Gift timing uses the same start, end and int pattern as the cooldown values.
    /// </summary>
    public string GiftStartTime
    {
        get { return PlayerPrefs.GetString("GiftStartTime"); }
        set
        {
            PlayerPrefs.SetString("GiftStartTime", value);
            NPBinding.CloudServices.SetString("GiftStartTime", value);
        }
    }

    public string GiftEndTime
    {
        get { return PlayerPrefs.GetString("GiftEndTime"); }
        set
        {
            PlayerPrefs.SetString("GiftEndTime", value);
            NPBinding.CloudServices.SetString("GiftEndTime", value);
        }
    }

    public int GiftTimeNoted
    {
        get { return PlayerPrefs.GetInt("GiftTimeNoted"); }
        set
        {
            PlayerPrefs.SetInt("GiftTimeNoted", value);
            NPBinding.CloudServices.SetLong("GiftTimeNoted", value);
        }
    }

    /// <summary>
    /// Story flags, each under its own key and mirrored to the cloud.
    /// </summary>
    public int EndStory
    {
        get { return PlayerPrefs.GetInt("EndStory"); }
        set
        {
            PlayerPrefs.SetInt("EndStory", value);
            NPBinding.CloudServices.SetLong("EndStory", value);
        }
    }

    /// <summary>
    /// Uses the key "InfiniteCharge"; InifiniteCharge further down uses a different key, so a value
    /// set through one is not seen through the other.
    /// </summary>
    public int InfiniteCharge
    {
        get { return PlayerPrefs.GetInt("InfiniteCharge"); }
        set
        {
            PlayerPrefs.SetInt("InfiniteCharge", value);
            NPBinding.CloudServices.SetLong("InfiniteCharge", value);
        }
    }

    /// <summary>
    /// StorySkip1 through StorySkip8 each keep a separate key, so setting one leaves the others
    /// untouched.
    /// </summary>
    public int StorySkip1
    {
        get { return PlayerPrefs.GetInt("StorySkip1"); }
        set
        {
            PlayerPrefs.SetInt("StorySkip1", value);
            NPBinding.CloudServices.SetLong("StorySkip1", value);
        }
    }

    public int StorySkip2
    {
        get { return PlayerPrefs.GetInt("StorySkip2"); }
        set
        {
            PlayerPrefs.SetInt("StorySkip2", value);
            NPBinding.CloudServices.SetLong("StorySkip2", value);
        }
    }

    public int StorySkip3
    {
        get { return PlayerPrefs.GetInt("StorySkip3"); }
        set
        {
            PlayerPrefs.SetInt("StorySkip3", value);
            NPBinding.CloudServices.SetLong("StorySkip3", value);
        }
    }

    public int StorySkip4
    {
        get { return PlayerPrefs.GetInt("StorySkip4"); }
        set
        {
            PlayerPrefs.SetInt("StorySkip4", value);
            NPBinding.CloudServices.SetLong("StorySkip4", value);
        }
    }

    public int StorySkip5
    {
        get { return PlayerPrefs.GetInt("StorySkip5"); }
        set
        {
            PlayerPrefs.SetInt("StorySkip5", value);
            NPBinding.CloudServices.SetLong("StorySkip5", value);
        }
    }

    public int StorySkip6
    {
        get { return PlayerPrefs.GetInt("StorySkip6"); }
        set
        {
            PlayerPrefs.SetInt("StorySkip6", value);
            NPBinding.CloudServices.SetLong("StorySkip6", value);
        }
    }

    public int StorySkip7
    {
        get { return PlayerPrefs.GetInt("StorySkip7"); }
        set
        {
            PlayerPrefs.SetInt("StorySkip7", value);
            NPBinding.CloudServices.SetLong("StorySkip7", value);
        }
    }

    public int StorySkip8
    {
        get { return PlayerPrefs.GetInt("StorySkip8"); }
        set
        {
            PlayerPrefs.SetInt("StorySkip8", value);
            NPBinding.CloudServices.SetLong("StorySkip8", value);
        }
    }

    /// <summary>
    /// Mirrored to the cloud, unlike NotificationSettings below, which stays local.
    /// </summary>
    public int NotificationPermission
    {
        get { return PlayerPrefs.GetInt("NotificationPermission"); }
        set
        {
            PlayerPrefs.SetInt("NotificationPermission", value);
            NPBinding.CloudServices.SetLong("NotificationPermission", value);
        }
    }

    /// <summary>
    /// Memory only, so it is lost when the app closes and is not saved to PlayerPrefs or the cloud.
    /// </summary>
    public Color32 CurrentCubeColor
    {
        get { return currentCubeColor; }
        set { currentCubeColor = value; }
    }

    /// <summary>
    /// Sound, music, vibration, iCloud and notification settings are written to PlayerPrefs only,
    /// so they stay on the device.
    /// </summary>
    public int SoundSettings
    {
        get { return PlayerPrefs.GetInt("SoundSettings"); }
        set { PlayerPrefs.SetInt("SoundSettings", value); }
    }

    public int MusicSettings
    {
        get { return PlayerPrefs.GetInt("MusicSettings"); }
        set { PlayerPrefs.SetInt("MusicSettings", value); }
    }

    public int VibrationSettings
    {
        get { return PlayerPrefs.GetInt("VibrationSettings"); }
        set { PlayerPrefs.SetInt("VibrationSettings", value); }
    }

    public int IcloudSettings
    {
        get { return PlayerPrefs.GetInt("IcloudSettings"); }
        set { PlayerPrefs.SetInt("IcloudSettings", value); }
    }

    public int NotificationSettings
    {
        get { return PlayerPrefs.GetInt("NotificationSettings"); }
        set { PlayerPrefs.SetInt("NotificationSettings", value); }
    }

    /// <summary>
    /// RemoveAds and EnableAds are independent keys; neither setter changes the other.
    /// </summary>
    public int RemoveAds
    {
        get { return PlayerPrefs.GetInt("RemoveAds"); }
        set
        {
            PlayerPrefs.SetInt("RemoveAds", value);
            NPBinding.CloudServices.SetLong("RemoveAds", value);
        }
    }

    public int EnableAds
    {
        get { return PlayerPrefs.GetInt("EnableAds"); }
        set
        {
            PlayerPrefs.SetInt("EnableAds", value);
            NPBinding.CloudServices.SetLong("EnableAds", value);
        }
    }

    /// <summary>
    /// Local only, not mirrored to the cloud.
    /// </summary>
    public int Rate
    {
        get { return PlayerPrefs.GetInt("Rate"); }
        set { PlayerPrefs.SetInt("Rate", value); }
    }

    /// <summary>
    /// Separate key from InfiniteCharge above.
    /// </summary>
    public int InifiniteCharge
    {
        get { return PlayerPrefs.GetInt("InifiniteCharge"); }
        set
        {
            PlayerPrefs.SetInt("InifiniteCharge", value);
            NPBinding.CloudServices.SetLong("InifiniteCharge", value);
        }
    }

    /// <summary>
    /// Mirrored to the cloud like the other flags.
    /// </summary>
    public int iMessagePopup
    {
        get { return PlayerPrefs.GetInt("iMessagePopup"); }
        set
        {
            PlayerPrefs.SetInt("iMessagePopup", value);
            NPBinding.CloudServices.SetLong("iMessagePopup", value);
        }
    }

    // Singleton
    public static PlayerManager Instance
    {
        get
        {
            if (playerManager == null)
            {
                // Finds the scene's PlayerManager on first use and caches it.
                playerManager = FindObjectOfType<PlayerManager>();
            }
            return playerManager;
        }
    }

    private void Awake()
    {
        // Keeps this object across scene loads, so Instance keeps returning the same component
        // after a level loads.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Keys are built as "Level" plus the number plus a suffix, so level 12 reads
    /// "Level12LevelReward", "Level12MoveReward" and "Level12TimeReward". Keys never written give
    /// 0.
    /// </summary>
    public void CheckXP()
    {
        currentLevel = LevelManager.instance.currentLevel;
        levelReward = PlayerPrefs.GetInt("Level" + currentLevel + "LevelReward");
        moveReward = PlayerPrefs.GetInt("Level" + currentLevel + "MoveReward");
        timeReward = PlayerPrefs.GetInt("Level" + currentLevel + "TimeReward");
    }

    public void CheckLevelXP()
    {
        // The level reward is set to 1 on every call, before the moves and time checks run.
        StarManager.Instance.LevelReward = 1;
        MovesManager.Instance.CheckMoves();
        TimeManager.Instance.CheckTime();

        // Only values of 1 are written; a 0 never overwrites a saved key, so a star earned once
        // stays saved when a later run misses it.
        if (StarManager.Instance.LevelReward == 1)
        {
            PlayerPrefs.SetInt("Level" + currentLevel + "LevelReward", 1);
            NPBinding.CloudServices.SetLong("Level" + currentLevel + "LevelReward", 1);
        }

        if (StarManager.Instance.MoveReward == 1)
        {
            PlayerPrefs.SetInt("Level" + currentLevel + "MoveReward", 1);
            NPBinding.CloudServices.SetLong("Level" + currentLevel + "MoveReward", 1);
        }

        if (StarManager.Instance.TimeReward == 1)
        {
            PlayerPrefs.SetInt("Level" + currentLevel + "TimeReward", 1);
            NPBinding.CloudServices.SetLong("Level" + currentLevel + "TimeReward", 1);
        }

        CheckStickers();
    }

    /// <summary>
    /// Requires all three rewards from the current run. The per-level "Sticker" key limits the
    /// award to once per level; replaying level 5 with three stars after the first time adds
    /// nothing.
    /// </summary>
    private void CheckStickers()
    {
        if (StarManager.Instance.LevelReward == 1 && StarManager.Instance.MoveReward == 1 && StarManager.Instance.TimeReward == 1)
        {
            int levelSticker = PlayerPrefs.GetInt("Level" + currentLevel + "Sticker");

            if (levelSticker == 0)
            {
                // The region total is raised and GamePlay's UpdateStickers is called before the
                // level is marked as awarded.
                SetStickerCount();

                GamePlay._instance.UpdateStickers();

                PlayerPrefs.SetInt("Level" + currentLevel + "Sticker", 1);
                NPBinding.CloudServices.SetLong("Level" + currentLevel + "Sticker", 1);
            }
        }
    }

    /// <summary>
    /// Picks a region by inclusive upper bounds: 1 to 10, 11 to 24, 25 to 40, 41 to 60, 61 to 90,
    /// 91 to 120 and 121 to 150. For example, level 24 adds a Japan sticker and level 25 a Pyramid
    /// one. A level of 0, below 0 or above 150 adds none, though CheckStickers still marks that
    /// level.
    /// </summary>
    private void SetStickerCount()
    {
        if (currentLevel > 0 && currentLevel <= 10)
        {
            HouseStickerCount = HouseStickerCount + 1;
        }
        else if (currentLevel > 10 && currentLevel <= 24)
        {
            JapanStickerCount = JapanStickerCount + 1;
        }
        else if (currentLevel > 24 && currentLevel <= 40)
        {
            PyramidStickerCount = PyramidStickerCount + 1;
        }
        else if (currentLevel > 40 && currentLevel <= 60)
        {
            GreatWallStickerCount = GreatWallStickerCount + 1;
        }
        else if (currentLevel > 60 && currentLevel <= 90)
        {
            BigBenStickerCount = BigBenStickerCount + 1;
        }
        else if (currentLevel > 90 && currentLevel <= 120)
        {
            TajMahalStickerCount = TajMahalStickerCount + 1;
        }
        else if (currentLevel > 120 && currentLevel <= 150)
        {
            SOLStickerCount = SOLStickerCount + 1;
        }
    }
}
