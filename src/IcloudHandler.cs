/*
 * Mirrors player progress between the cloud key-value store and PlayerManager in both directions.
 * Start initialises the store when IcloudSettings is 0, and the OnEnable subscriptions route two
 * store events into this component. A successful initialisation only raises cloudSynced. An
 * external change passes each changed key to WriteData, which copies the cloud value into the
 * matching PlayerManager property or, for per-level keys, straight into PlayerPrefs. ClearData
 * runs the other way, zeroing PlayerManager and writing zero to every per-level cloud key.
 */
using System.Collections.Generic;
using VoxelBusters.NativePlugins;
using UnityEngine;

public class ICloudHandler : MonoBehaviour
{
     /// <summary>
     /// Set true by a successful store initialisation or by an applied external change; no code
     /// here sets it back to false, so once true it stays true.
     /// </summary>
     public static bool cloudSynced = false;
    public static bool cloudInit = false;
    private static Dictionary<string, int> ch;

    private void Start()
    {
        // Initialise is called only when IcloudSettings is 0, the same value
        // OnKeyValueStoreChanged requires before it applies anything.
        if (PlayerManager.Instance.IcloudSettings == 0)
        {
            NPBinding.CloudServices.Initialise();
        }
        // DontDestroyOnLoad keeps this object, and with it the event subscriptions made in
        // OnEnable, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }
    private void OnEnable()
    {
        // These subscriptions are paired with the removals in OnDisable, so a disabled or
        // destroyed handler receives no more store events.
        CloudServices.KeyValueStoreDidInitialiseEvent += OnKeyValueStoreInitialised;
        CloudServices.KeyValueStoreDidChangeExternallyEvent += OnKeyValueStoreChanged;
    }
    private void OnDisable()
    {
        CloudServices.KeyValueStoreDidInitialiseEvent -= OnKeyValueStoreInitialised;
        CloudServices.KeyValueStoreDidChangeExternallyEvent -= OnKeyValueStoreChanged;
    }
    private void OnKeyValueStoreInitialised(bool _success)
    {
        // A failed initialisation leaves cloudSynced unchanged rather than setting it false.
        if (_success == true)
        {
            cloudSynced = true;
        }
    }

    private void OnKeyValueStoreChanged(eCloudDataStoreValueChangeReason _reason, string[] _changedKeys)
    {
        // _reason is not read, so every reported key is handled the same way. A null key list, or
        // an IcloudSettings other than 0, returns before any write and leaves cloudSynced
        // unchanged. An empty array skips the loop but still sets cloudSynced true.
        if (_changedKeys == null || PlayerManager.Instance.IcloudSettings != 0)
        {
            return;
        }

        // Keys are applied in the order the store reports them, and each one is read fresh from
        // the store inside WriteData.
        foreach (string _key in _changedKeys)
        {
            // Write a data to player pref
            WriteData(_key);
        }

        // Mark sync status as true
        cloudSynced = true;
    }
    // Write a data to player pref
    private void WriteData(string _changedKey)
    {
        // Named keys map one-to-one onto PlayerManager properties. A key that matches no case does
        // nothing in the switch and is then tested against the per-level patterns below.
        switch (_changedKey)
        {
            case "Levels":
                // GetLong returns a long; under C#'s default unchecked context the int cast keeps
                // only the low 32 bits instead of throwing.
                PlayerManager.Instance.LevelsUnlocked = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "LevelAnim":
                PlayerManager.Instance.LevelAnim = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "ReverseCount":
                PlayerManager.Instance.ReverseCount = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "HintCount":
                PlayerManager.Instance.HintCount = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "WrathCount":
                PlayerManager.Instance.WrathCount = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "UnlockReverse":
                PlayerManager.Instance.UnlockReverse = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "UnlockHint":
                PlayerManager.Instance.UnlockHint = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "UnlockWrath":
                PlayerManager.Instance.UnlockWrath = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "HouseStickerCount":
                PlayerManager.Instance.HouseStickerCount = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "JapanStickerCount":
                PlayerManager.Instance.JapanStickerCount = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "PyramidStickerCount":
                PlayerManager.Instance.PyramidStickerCount = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "GreatWallStickerCount":
                PlayerManager.Instance.GreatWallStickerCount = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "BigBenStickerCount":
                PlayerManager.Instance.BigBenStickerCount = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "TajMahalStickerCount":
                PlayerManager.Instance.TajMahalStickerCount = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "SOLStickerCount":
                PlayerManager.Instance.SOLStickerCount = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "StickerTutorial":
                PlayerManager.Instance.StickerTutorial = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "ShopTutorial":
                PlayerManager.Instance.ShopTutorial = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "BatteryTutorial":
                PlayerManager.Instance.BatteryTutorial = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "HouseStickersShow":
                PlayerManager.Instance.HouseStickersShow = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "JapanStickersShow":
                PlayerManager.Instance.JapanStickersShow = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "PyramidStickersShow":
                PlayerManager.Instance.PyramidStickersShow = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "GreatWallStickersShow":
                PlayerManager.Instance.GreatWallStickersShow = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "BigBenStickersShow":
                PlayerManager.Instance.BigBenStickersShow = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "TajMahalStickersShow":
                PlayerManager.Instance.TajMahalStickersShow = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "SOLStickersShow":
                PlayerManager.Instance.SOLStickersShow = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "BatteryLife":
                // BatteryLife is the only value read as a double, and it is narrowed to float to
                // fit the PlayerManager property.
                PlayerManager.Instance.BatteryLife = (float)NPBinding.CloudServices.GetDouble(_changedKey);
                break;
            case "StartTime":
                // StartTime, EndTime, GiftStartTime and GiftEndTime are read as strings and copied
                // unchanged.
                PlayerManager.Instance.StartTime = NPBinding.CloudServices.GetString(_changedKey);
                break;
            case "EndTime":
                PlayerManager.Instance.EndTime = NPBinding.CloudServices.GetString(_changedKey);
                break;
            case "TimeNoted":
                PlayerManager.Instance.TimeNoted = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "GiftStartTime":
                PlayerManager.Instance.GiftStartTime = NPBinding.CloudServices.GetString(_changedKey);
                break;
            case "GiftEndTime":
                PlayerManager.Instance.GiftEndTime = NPBinding.CloudServices.GetString(_changedKey);
                break;
            case "GiftTimeNoted":
                PlayerManager.Instance.GiftTimeNoted = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "EndStory":
                PlayerManager.Instance.EndStory = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "InfiniteCharge":
                PlayerManager.Instance.InfiniteCharge = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "StorySkip1":
                PlayerManager.Instance.StorySkip1 = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "StorySkip2":
                PlayerManager.Instance.StorySkip2 = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "StorySkip3":
                PlayerManager.Instance.StorySkip3 = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "StorySkip4":
                PlayerManager.Instance.StorySkip4 = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "StorySkip5":
                PlayerManager.Instance.StorySkip5 = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "StorySkip6":
                PlayerManager.Instance.StorySkip6 = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "StorySkip7":
                PlayerManager.Instance.StorySkip7 = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "StorySkip8":
                PlayerManager.Instance.StorySkip8 = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "NotificationPermission":
                PlayerManager.Instance.NotificationPermission = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "RemoveAds":
                PlayerManager.Instance.RemoveAds = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "EnableAds":
                PlayerManager.Instance.EnableAds = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            case "iMessagePopup":
                PlayerManager.Instance.iMessagePopup = (int)NPBinding.CloudServices.GetLong(_changedKey);
                break;
            
        }

        // Each of these four loops builds one per-level key for levels 0 to 150 inclusive, 151
        // names per loop, and writes a matching value straight to PlayerPrefs rather than through
        // PlayerManager. For example, "Level12MoveReward" matches only when the second loop
        // reaches i = 12. Numbers are built without padding, so "Level012MoveReward", or any level
        // above 150, matches nothing. All four loops run for every key, including the named keys
        // the switch handled; those never take the "Level<number>..." form, so they fall through
        // unmatched.
        for (int i = 0; i <= 150; i++)
        {
            string LevelReward = "Level" + i.ToString() + "LevelReward";
            if (_changedKey == LevelReward)
            {
                // The value is cast from long to int the same way as the named keys.
                PlayerPrefs.SetInt(_changedKey, (int)NPBinding.CloudServices.GetLong(_changedKey));     
            }
        }

        for (int i = 0; i <= 150; i++)
        {
            string MoveReward = "Level" + i.ToString() + "MoveReward";
            if (_changedKey == MoveReward)
            {
                PlayerPrefs.SetInt(_changedKey, (int)NPBinding.CloudServices.GetLong(_changedKey));
            }
        }

        for (int i = 0; i <= 150; i++)
        {
            string TimeReward = "Level" + i.ToString() + "TimeReward";
            if (_changedKey == TimeReward)
            {
                PlayerPrefs.SetInt(_changedKey, (int)NPBinding.CloudServices.GetLong(_changedKey));
            }
        }

        for (int i = 0; i <= 150; i++)
        {
            string Sticker = "Level" + i.ToString() + "Sticker";
            if (_changedKey == Sticker)
            {
                PlayerPrefs.SetInt(_changedKey, (int)NPBinding.CloudServices.GetLong(_changedKey));
            }
        }
    }

    // Reset player data and clear level data in the cloud
    public static void ClearData()
    {
        // ClearData is static and reads PlayerManager.Instance, so it can be called without any
        // ICloudHandler in the scene. Integer properties go to 0, BatteryLife to 0f, and the four
        // time strings to empty rather than null.
        PlayerManager.Instance.LevelsUnlocked = 0;
        PlayerManager.Instance.LevelAnim = 0;
        PlayerManager.Instance.ReverseCount = 0;
        PlayerManager.Instance.HintCount = 0;
        PlayerManager.Instance.WrathCount = 0;
        PlayerManager.Instance.UnlockReverse = 0;
        PlayerManager.Instance.UnlockHint = 0;
        PlayerManager.Instance.UnlockWrath = 0;
        PlayerManager.Instance.HouseStickerCount = 0;
        PlayerManager.Instance.JapanStickerCount = 0;
        PlayerManager.Instance.PyramidStickerCount = 0;
        PlayerManager.Instance.GreatWallStickerCount = 0;
        PlayerManager.Instance.BigBenStickerCount = 0;
        PlayerManager.Instance.TajMahalStickerCount = 0;
        PlayerManager.Instance.SOLStickerCount = 0;
        PlayerManager.Instance.StickerTutorial = 0;
        PlayerManager.Instance.ShopTutorial = 0;
        PlayerManager.Instance.BatteryTutorial = 0;
        PlayerManager.Instance.HouseStickersShow = 0;
        PlayerManager.Instance.JapanStickersShow = 0;
        PlayerManager.Instance.PyramidStickersShow = 0;
        PlayerManager.Instance.GreatWallStickersShow = 0;
        PlayerManager.Instance.BigBenStickersShow = 0;
        PlayerManager.Instance.TajMahalStickersShow = 0;
        PlayerManager.Instance.SOLStickersShow = 0;
        PlayerManager.Instance.BatteryLife = 0f;
        PlayerManager.Instance.StartTime = string.Empty;
        PlayerManager.Instance.EndTime = string.Empty;
        PlayerManager.Instance.TimeNoted = 0;
        PlayerManager.Instance.GiftStartTime = string.Empty;
        PlayerManager.Instance.GiftEndTime = string.Empty;
        PlayerManager.Instance.GiftTimeNoted = 0;
        PlayerManager.Instance.EndStory = 0;
        PlayerManager.Instance.InfiniteCharge = 0;
        PlayerManager.Instance.StorySkip1 = 0;
        PlayerManager.Instance.StorySkip2 = 0;
        PlayerManager.Instance.StorySkip3 = 0;
        PlayerManager.Instance.StorySkip4 = 0;
        PlayerManager.Instance.StorySkip5 = 0;
        PlayerManager.Instance.StorySkip6 = 0;
        PlayerManager.Instance.StorySkip7 = 0;
        PlayerManager.Instance.StorySkip8 = 0;
        PlayerManager.Instance.NotificationPermission = 0;
        PlayerManager.Instance.RemoveAds = 0;
        PlayerManager.Instance.EnableAds = 0;
        PlayerManager.Instance.iMessagePopup = 0;

        // Only the per-level keys are written to the cloud directly, each as 0 for levels 0 to
        // 150. The named properties above change only through PlayerManager, and the PlayerPrefs
        // copies of the per-level keys are not touched here.
        for (int i = 0; i <= 150; i++)
        {
            string LevelReward = "Level" + i.ToString() + "LevelReward";
            NPBinding.CloudServices.SetLong(LevelReward, 0);
        }

        for (int i = 0; i <= 150; i++)
        {
            string MoveReward = "Level" + i.ToString() + "MoveReward";
            NPBinding.CloudServices.SetLong(MoveReward, 0);
        }

        for (int i = 0; i <= 150; i++)
        {
            string TimeReward = "Level" + i.ToString() + "TimeReward";
            NPBinding.CloudServices.SetLong(TimeReward, 0);
        }

        for (int i = 0; i <= 150; i++)
        {
            string Sticker = "Level" + i.ToString() + "Sticker";
            NPBinding.CloudServices.SetLong(Sticker, 0);
        }
    }
}
