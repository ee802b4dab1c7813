/*
 * Tracks the battery value kept in PlayerManager.BatteryLife on a 0 to 100 scale and mirrors it in
 * two fill bars and two text labels. DecreaseLife and IncreaseLife change the value and start a
 * short animation in Update that eases both bars toward the new level, then snaps bars and text
 * into place. OpenCloseBatteryShop opens or closes the shop, and its behaviour depends on the
 * current scene name and on whether BatteryTutorial is 0 or 1. Other scripts reach the scene's
 * instance through Instance.
 */
using UnityEngine.UI;
using UnityEngine;

public class LifeSystem : MonoBehaviour
{
    private static LifeSystem lifeSystemManager;
    public Image batteryBar;
    public Image batteryShopBar;
    public Text batteryText;
    public Text batteryShopBarText;
    public GameObject BatteryShop, BatteryGesture;
    private float currentTime;
    private bool moving;
    /// <summary>
    /// Length in seconds of the bar animation run by Update.
    /// </summary>
    private float timeToMove = 0.1f;
    /// <summary>
    /// Amount removed by each DecreaseLife call.
    /// </summary>
    private float decreaseRate = 5;

    void Start()
    {
        // A player with no unlocked levels starts with a full battery.
        if (PlayerManager.Instance.LevelsUnlocked == 0)
        {
            PlayerManager.Instance.BatteryLife = 100;
        }

        UpdateBattreyUI();
        // Invoke finds CheckBattery by name, so renaming that method requires changing this string
        // too.
        Invoke("CheckBattery",0.5f);
    }

    public void CheckBattery()
    {
        if (PlayerManager.Instance.BatteryLife <= 0 && MainManager.instance.currentSceneName == "GamePlay")
        {
            // Before the battery tutorial, OpenCloseBatteryShop records the drain itself.
            if (PlayerManager.Instance.BatteryTutorial == 1)
                GameData.instance.BatteryDrainOut();
            OpenCloseBatteryShop(true);
        }
    }
    private void Update()
    {
        if (moving)
        {
            // Lerp eases from the current fill toward BatteryLife/100 with t = currentTime /
            // timeToMove. Once currentTime passes 0.1 s, UpdateBattreyUI snaps both bars to the
            // exact value and updates the text, which does not change during the animation.
            // Example: going from 100 to 95 settles both bars at 0.95 and the text at "95".
            if (currentTime <= timeToMove)
            {
                currentTime += Time.deltaTime;
                batteryBar.fillAmount = Mathf.Lerp(batteryBar.fillAmount, (PlayerManager.Instance.BatteryLife / 100), currentTime / timeToMove);
                batteryShopBar.fillAmount = batteryBar.fillAmount;
            }
            else
            {
                UpdateBattreyUI();
                currentTime = 0;
                moving = false;
            }
        }
    }

    public void UpdateBattreyUI()
    {
        batteryBar.fillAmount = PlayerManager.Instance.BatteryLife / 100f;
        batteryShopBar.fillAmount = batteryBar.fillAmount;
        batteryText.text = PlayerManager.Instance.BatteryLife.ToString();
        batteryShopBarText.text = batteryText.text;
    }

    public void DecreaseLife()
    {
        // Nothing is removed while InfiniteCharge is non-zero or the battery is already at 0 or
        // below. A value below 5 goes negative, so 3 becomes -2, which the <= 0 checks elsewhere
        // treat as empty.
        if (PlayerManager.Instance.InfiniteCharge == 0 && PlayerManager.Instance.BatteryLife > 0)
        {
             PlayerManager.Instance.BatteryLife -= decreaseRate;
            moving = true;

            if (PlayerManager.Instance.TimeNoted == 1)
            {
                BatteryManager.Instance.SetEndTime();
            }
        }
    }

    public void IncreaseLife(float increaseRate)
    {
        // No upper limit is applied here; QuickCharge checks for 100 or more afterwards.
        PlayerManager.Instance.BatteryLife += increaseRate;
        moving = true;
    }

    public void OpenCloseBatteryShop(bool isOpen)
    {
        if (isOpen)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1);

            // Before the tutorial, a battery above 0 and at most 50 opens the shop only in the
            // Level scene, while an empty battery opens it in any scene and records the drain. A
            // BatteryTutorial other than 0 or 1 plays the click and shows nothing.
            if (PlayerManager.Instance.BatteryTutorial == 0)
            {
                if (PlayerManager.Instance.BatteryLife <= 50 && PlayerManager.Instance.BatteryLife > 0)
                {
                    if (MainManager.instance.currentSceneName == "Level")
                    {
                        LevelSelection.Instance.BatteryGesture.SetActive(false);
                        LevelSelection.Instance.StopPanel.SetActive(false);
                        BatteryShop.SetActive(true);
                        BatteryGesture.SetActive(true);
                    }
                }
                else if (PlayerManager.Instance.BatteryLife <= 0)
                {
                    BatteryShop.SetActive(true);
                    BatteryGesture.SetActive(true);
                    GameData.instance.BatteryDrainOut();
                }
            }
            else if (PlayerManager.Instance.BatteryTutorial == 1)
            {
                if (MainManager.instance.currentSceneName == "GamePlay")
                {
                    InputManager.Instance.inputDisable = true;
                }
                BatteryShop.SetActive(true);
                BatteryManager.Instance.EnableRefill();
            }
        }
        else
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click1, 1);

            if (MainManager.instance.currentSceneName == "Level")
            {
                LevelSelection.Instance.CheckTutorial(50);
            }
            // Closing in GamePlay gives input back, and with an empty battery the player is sent
            // to the Level scene.
            if (MainManager.instance.currentSceneName == "GamePlay")
            {
                InputManager.Instance.inputDisable = false;
                if (PlayerManager.Instance.BatteryLife <= 0)
                {
                    MainManager.SwitchScene("Level");
                }
            }

            BatteryShop.SetActive(false);
        }
    }

    public void CheckLife()
    {
        if (PlayerManager.Instance.BatteryLife <= 0)
        {
            MainManager.instance.LoadingScreen(true);
            GamePlay._instance.Home();
        }
    }

    public void FreeCharge()
    {
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1);
        GameData.instance.BatteryAds("Clicked");
        AdManager.Instance.showRewardedVideoAd(true);
    }

    public void QuickCharge()
    {
        // The first use, while BatteryTutorial is 0, restores the battery fully and ends the
        // tutorial; later uses add 20. Example: 85 becomes 105, which passes the 100 check and
        // triggers refill and restore.
        BatteryManager.Instance.CheckCoolDownTime();
        if (PlayerManager.Instance.BatteryTutorial == 0)
        {
            SocialManager.instance.ReportAchievement("YOUR_BATTERY_ACHIEVEMENT_ID");
            BatteryManager.Instance.RestoreBatteryLife();
            PlayerManager.Instance.BatteryTutorial = 1;
            BatteryGesture.SetActive(false);
        }
        else
        {
            IncreaseLife(20);
        }

        if (PlayerManager.Instance.BatteryLife >= 100)
        {
            BatteryManager.Instance.EnableRefill();
            BatteryManager.Instance.RestoreBatteryLife();
        }
    }

    public static LifeSystem Instance
    {
        get
        {
            // Looked up once with FindObjectOfType and cached. It returns null when no LifeSystem
            // is in the scene, and Unity's null check on a destroyed object makes it search again.
            if (lifeSystemManager == null)
            {
                lifeSystemManager = FindObjectOfType<LifeSystem>();
            }

            return lifeSystemManager;
        }
    }
}
