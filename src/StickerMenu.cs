/*
 * Runs the sticker album: a horizontally scrolled strip with one button per level, grouped into
 * seven chapters (levels 1–10, 11–24, 25–40, 41–60, 61–90, 91–120, 121 and up), plus a row of
 * seven chapter icons. Start reads the unlocked level count once, clamps the scroll, enables the
 * earned sticker buttons and highlights an icon. Opening and closing the menu, and
 * SetBuildingState calls, scroll to a chapter's first sticker and highlight its icon.
 * ShowStickersCollected plays at most one chapter summary; CheckStickersCount then grants rewards
 * through SetRewardCount and reports an achievement through SocialManager when a chapter is
 * complete. Progress counters and one-time flags are held in PlayerManager.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StickerMenu : MonoBehaviour
{
    private static StickerMenu StickerMenuManager;

    /// <summary>
    /// Declared in chapter order, so each value's position (House 0 through SOL 6) equals the
    /// chapter index that SetBuildingState passes to CheckIcons.
    /// </summary>
    public enum BuildingState
    {
        House,
        Windmill,
        Pyramid,
        GreatWall,
        BigBen,
        TajMahal,
        SOL
    }

    /// <summary>
    /// Root of the album; its child 1 is the scrolling strip, whose children are indexed by level,
    /// and most methods below reach it through transform.GetChild(1).
    /// </summary>
    public GameObject stickerMenu;
    /// <summary>
    /// Holds seven chapter icons; each has the icon itself at child 0 and a lock at child 1.
    /// </summary>
    public GameObject stickerIcon;
    public GameObject Intro;
    public GameObject CollectedAll;
    public GameObject CollectAll;
    public GameObject StickerPanel;
    public GameObject StickerIntro;
    public GameObject StopPanel;
    public GameObject RewardsPanel;
    public GameObject RewardType1;
    public GameObject RewardType2;
    public GameObject RewardType3;
    public GameObject RewardType4;
    public GameObject iMessagePopUp;

    /// <summary>
    /// Copy of PlayerManager.LevelsUnlocked taken in Start; ClampScroll and UnlockStickers use this
    /// copy, not the live value.
    /// </summary>
    int unlockedLevels;
    /// <summary>
    /// Sticker panel animator; the triggers set here are Intro, IntroClose, Chapter1 to Chapter7,
    /// CollectAll, CollectedAll and Nothing.
    /// </summary>
    public Animator StickerPanelAnims;

    Color newColor;
    public Text TotalStickers;
    public Text undoText1;
    public Text undoText2;
    public Text undoText3;
    public Text eyeText1;
    public Text eyeText2;
    public Text eyeText3;
    public Text thunderText1;
    public Text thunderText2;
    public Text thunderText3;

    /// <summary>
    /// Chapter last chosen by SetBuildingState.
    /// </summary>
    public BuildingState currentBuilding;

    private static Dictionary<string, int> dd;

    public static StickerMenu Instance
    {
        get
        {
            // The component is found with FindObjectOfType and cached in the static field; if the
            // scene has none, this returns null.
            if (StickerMenuManager == null)
            {
                StickerMenuManager = FindObjectOfType<StickerMenu>();
            }

            return StickerMenuManager;
        }
    }

    void Start()
    {
        // Order matters: the count must be read before ClampScroll and UnlockStickers use it, and
        // the scroll must be clamped before CheckPanelColor reads the strip position to pick the
        // highlighted icon.
        unlockedLevels = PlayerManager.Instance.LevelsUnlocked;
        ClampScroll();
        UnlockStickers();
        CheckPanelColor();
    }

    /*Open Closing StickerMenu */
    public void OpenCloseStickerMenu(bool open)
    {
        if (open)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1f);
            // This branch covers the first opening, when only level 1 is unlocked and the tutorial
            // is not done: the intro popups are hidden, the Intro animation plays, and setting the
            // flag to 1 stops this branch from running again.
            if (PlayerManager.Instance.LevelsUnlocked == 1 && PlayerManager.Instance.StickerTutorial == 0)
            {
                StickerIntro.SetActive(false);
                StopPanel.SetActive(false);
                stickerMenu.SetActive(true);
                StickerPanelAnims.SetTrigger("Intro");
                PlayerManager.Instance.StickerTutorial = 1;

            }
            else
            {
                // On a normal opening, the animator is turned off before the strip scrolls to the
                // focused level's chapter; closing the menu turns it back on.
                StickerPanelAnims.enabled = false;
                CheckCurrentStickerPlace();
                stickerMenu.SetActive(true);

            }
        }
        else
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click1, 1f);
            StickerPanelAnims.enabled = true;
            CheckCurrentStickerPlace();
            stickerMenu.SetActive(false);
            // Milestone prompts fire only when the unlocked count is exactly 10, 40 or 60. The
            // iMessage popup sets its own flag, so it shows once. The notification and review
            // requests leave NotificationPermission and Rate unchanged here, so they repeat on
            // each close while those stay 0.
            if (PlayerManager.Instance.LevelsUnlocked == 10 && PlayerManager.Instance.NotificationPermission == 0)
            {
                NotificationManager.Instance.RequestPermission();
            }
            if (PlayerManager.Instance.LevelsUnlocked == 40 && PlayerManager.Instance.iMessagePopup == 0)
            {
                iMessagePopUp.SetActive(true);
                PlayerManager.Instance.iMessagePopup = 1;
            }
            if (PlayerManager.Instance.LevelsUnlocked == 60 && PlayerManager.Instance.Rate == 0)
            {
                NotificationManager.Instance.RequestReview();
            }
        }
    }

    public void CloseiMessagePopUp()
    {
        iMessagePopUp.SetActive(false);
    }


    /* Sticker Collect Checks */

    public void ShowStickersCollected()
    {
        CheckCurrentStickerPlace();
        // The branches are else-if, so one call shows at most one thing. That is the tutorial, or
        // else the first chapter whose last level is both the highest unlocked and the level being
        // played, or whose stickers are all collected but whose completion has not yet been shown.
        // Example: LevelsUnlocked 24 with currentLevel 24 sets Chapter2 and checks chapter 2.
        if (PlayerManager.Instance.LevelsUnlocked == 1 && PlayerManager.Instance.StickerTutorial == 0)
        {
            // Waits half a second, then shows the intro popups that OpenCloseStickerMenu hides on
            // the first opening.
            StartCoroutine(StickerTutorial());

        }
        else if ((PlayerManager.Instance.LevelsUnlocked == 10 && LevelManager.instance.currentLevel == 10) || (PlayerManager.Instance.HouseStickerCount == 10 && PlayerManager.Instance.HouseStickersShow == 0))
        {

            stickerMenu.SetActive(true);
            StickerPanelAnims.SetTrigger("Chapter1");
            CheckStickersCount(1);
        }
        else if ((PlayerManager.Instance.LevelsUnlocked == 24 && LevelManager.instance.currentLevel == 24) || (PlayerManager.Instance.JapanStickerCount == 14 && PlayerManager.Instance.JapanStickersShow == 0))
        {
            stickerMenu.SetActive(true);
            StickerPanelAnims.SetTrigger("Chapter2");
            CheckStickersCount(2);
        }
        else if ((PlayerManager.Instance.LevelsUnlocked == 40 && LevelManager.instance.currentLevel == 40) || (PlayerManager.Instance.PyramidStickerCount == 16 && PlayerManager.Instance.PyramidStickersShow == 0))
        {
            stickerMenu.SetActive(true);
            StickerPanelAnims.SetTrigger("Chapter3");
            CheckStickersCount(3);
        }

        else if ((PlayerManager.Instance.LevelsUnlocked == 60 && LevelManager.instance.currentLevel == 60) || (PlayerManager.Instance.GreatWallStickerCount == 20 && PlayerManager.Instance.GreatWallStickersShow == 0))
        {
            stickerMenu.SetActive(true);
            StickerPanelAnims.SetTrigger("Chapter4");
            CheckStickersCount(4);
        }
        else if ((PlayerManager.Instance.LevelsUnlocked == 90 && LevelManager.instance.currentLevel == 90) || (PlayerManager.Instance.BigBenStickerCount == 30 && PlayerManager.Instance.BigBenStickersShow == 0))
        {
            stickerMenu.SetActive(true);
            StickerPanelAnims.SetTrigger("Chapter5");
            CheckStickersCount(5);
        }

        else if ((PlayerManager.Instance.LevelsUnlocked == 120 && LevelManager.instance.currentLevel == 120) || (PlayerManager.Instance.TajMahalStickerCount == 30 && PlayerManager.Instance.TajMahalStickersShow == 0))
        {
            stickerMenu.SetActive(true);
            StickerPanelAnims.SetTrigger("Chapter6");
            CheckStickersCount(6);
        }

        else if ((PlayerManager.Instance.LevelsUnlocked == 150 && LevelManager.instance.currentLevel == 150) || (PlayerManager.Instance.SOLStickerCount == 30 && PlayerManager.Instance.SOLStickersShow == 0))
        {
            stickerMenu.SetActive(true);
            StickerPanelAnims.SetTrigger("Chapter7");
            CheckStickersCount(7);
        }
    }

    private void CheckStickersCount(int Chapter)
    {
        // Each case compares the chapter's collected count with its size, which equals its level
        // count (10, 14, 16, 20, 30, 30, 30); the label shows for example 12/14 for chapter 2.
        // When the chapter is complete, rewards are granted, CollectedAll plays, the achievement
        // is reported, and the Show flag is set to 1, so the collected-all test in
        // ShowStickersCollected no longer matches. Otherwise CollectAll plays.
        switch (Chapter)
        {
            case 1:
                int houseTotal = 10;
                TotalStickers.text = PlayerManager.Instance.HouseStickerCount.ToString() + "/" + houseTotal.ToString();
                if (houseTotal == PlayerManager.Instance.HouseStickerCount)
                {
                    // Chapter 1 reward: 3 undo, 3 hint, no thunder, reward panel 1; chapter 3
                    // gives the same.
                    SetRewardCount(3, 3, 0, 1);
                    StickerPanelAnims.SetTrigger("CollectedAll");
                    SocialManager.instance.ReportAchievement("HOUSE_ACHIEVEMENT_ID");
                    PlayerManager.Instance.HouseStickersShow = 1;
                }
                else
                {
                    StickerPanelAnims.SetTrigger("CollectAll");
                }
                break;
            case 2:
                int japanTotal = 14;
                TotalStickers.text = PlayerManager.Instance.JapanStickerCount.ToString() + "/" + japanTotal.ToString();
                if (japanTotal == PlayerManager.Instance.JapanStickerCount)
                {
                    // Chapter 2 gives thunder instead of hints and uses reward panel 2.
                    SetRewardCount(3, 0, 3, 2);
                    StickerPanelAnims.SetTrigger("CollectedAll");
                    SocialManager.instance.ReportAchievement("WINDMILL_ACHIEVEMENT_ID");
                    PlayerManager.Instance.JapanStickersShow = 1;
                }
                else
                {
                    StickerPanelAnims.SetTrigger("CollectAll");
                }
                break;
            case 3:
                int pyramidTotal = 16;
                TotalStickers.text = PlayerManager.Instance.PyramidStickerCount.ToString() + "/" + pyramidTotal.ToString();
                if (pyramidTotal == PlayerManager.Instance.PyramidStickerCount)
                {
                    SetRewardCount(3, 3, 0, 1);
                    StickerPanelAnims.SetTrigger("CollectedAll");
                    SocialManager.instance.ReportAchievement("PYRAMID_ACHIEVEMENT_ID");
                    PlayerManager.Instance.PyramidStickersShow = 1;
                }
                else
                {
                    StickerPanelAnims.SetTrigger("CollectAll");
                }
                break;
            case 4:
                int greatWallTotal = 20;
                TotalStickers.text = PlayerManager.Instance.GreatWallStickerCount.ToString() + "/" + greatWallTotal.ToString();
                if (greatWallTotal == PlayerManager.Instance.GreatWallStickerCount)
                {
                    // Chapters 4 to 6 give 5 of each and use panel 4; chapter 7 gives 10 of each,
                    // also with panel 4.
                    SetRewardCount(5, 5, 5, 4);
                    StickerPanelAnims.SetTrigger("CollectedAll");
                    SocialManager.instance.ReportAchievement("GREATWALL_ACHIEVEMENT_ID");
                    PlayerManager.Instance.GreatWallStickersShow = 1;
                }
                else
                {
                    StickerPanelAnims.SetTrigger("CollectAll");
                }
                break;
            case 5:
                int bigBenTotal = 30;
                TotalStickers.text = PlayerManager.Instance.BigBenStickerCount.ToString() + "/" + bigBenTotal.ToString();
                if (bigBenTotal == PlayerManager.Instance.BigBenStickerCount)
                {
                    SetRewardCount(5, 5, 5, 4);
                    StickerPanelAnims.SetTrigger("CollectedAll");
                    SocialManager.instance.ReportAchievement("BIGBEN_ACHIEVEMENT_ID");
                    PlayerManager.Instance.BigBenStickersShow = 1;
                }
                else
                {
                    StickerPanelAnims.SetTrigger("CollectAll");
                }
                break;
            case 6:
                int tajMahalTotal = 30;
                TotalStickers.text = PlayerManager.Instance.TajMahalStickerCount.ToString() + "/" + tajMahalTotal.ToString();
                if (tajMahalTotal == PlayerManager.Instance.TajMahalStickerCount)
                {
                    SetRewardCount(5, 5, 5, 4);
                    StickerPanelAnims.SetTrigger("CollectedAll");
                    SocialManager.instance.ReportAchievement("TAJMAHAL_ACHIEVEMENT_ID");
                    PlayerManager.Instance.TajMahalStickersShow = 1;
                }
                else
                {
                    StickerPanelAnims.SetTrigger("CollectAll");
                }
                break;
            case 7:
                int solTotal = 30;
                TotalStickers.text = PlayerManager.Instance.SOLStickerCount.ToString() + "/" + solTotal.ToString();
                if (solTotal == PlayerManager.Instance.SOLStickerCount)
                {
                    SetRewardCount(10, 10, 10, 4);
                    StickerPanelAnims.SetTrigger("CollectedAll");
                    SocialManager.instance.ReportAchievement("SOL_ACHIEVEMENT_ID");
                    PlayerManager.Instance.SOLStickersShow = 1;
                }
                else
                {
                    StickerPanelAnims.SetTrigger("CollectAll");
                }
                break;
        }
    }

    /* used to the prepare final reward and do reward type */

    public void SetRewardCount(int undo, int hint, int thunder, int Type)
    {
        // Each nonzero amount is written to its three labels and added to the matching
        // PlayerManager counter. A zero amount skips both steps, so its labels keep whatever they
        // showed before.
        if (undo > 0)
        {
            undoText1.text = undo.ToString();
            undoText2.text = undo.ToString();
            undoText3.text = undo.ToString();
            PlayerManager.Instance.ReverseCount = PlayerManager.Instance.ReverseCount + undo;

        }
        if (hint > 0)
        {
            eyeText1.text = hint.ToString();
            eyeText2.text = hint.ToString();
            eyeText3.text = hint.ToString();
            PlayerManager.Instance.HintCount = PlayerManager.Instance.HintCount + hint;

        }
        if (thunder > 0)
        {
            thunderText1.text = thunder.ToString();
            thunderText2.text = thunder.ToString();
            thunderText3.text = thunder.ToString();
            PlayerManager.Instance.WrathCount = PlayerManager.Instance.WrathCount + thunder;
        }
        // Only the chosen panel is activated, and no other panel is deactivated; a Type outside
        // 1–4 activates none.
        switch (Type)
        {

            case 1:
                RewardType1.SetActive(true);
                break;
            case 2:
                RewardType2.SetActive(true);
                break;
            case 3:
                RewardType3.SetActive(true);
                break;
            case 4:
                RewardType4.SetActive(true);
                break;
        }
    }

    /*buttons used for tutorial skip */
    public void SkipTutorial(string tutorial)
    {
        // The string picks the step being dismissed; a string that matches no branch does nothing.
        if (tutorial == "Intro")
        {
            StickerPanelAnims.SetTrigger("IntroClose");
        }
        else if (tutorial == "CollectAll")
        {
            // The Nothing trigger is set before the animator is disabled, and the animator stays
            // off until the menu is closed.
            StickerPanelAnims.SetTrigger("Nothing");
            CollectAll.SetActive(false);
            StickerPanelAnims.enabled = false;
        }
        else if (tutorial == "CollectedAll")
        {
            StickerPanelAnims.SetTrigger("Nothing");
            CollectedAll.SetActive(false);
            StickerPanelAnims.enabled = false;
            // Dismissing the completion animation opens the rewards panel that SetRewardCount
            // filled in and plays its sound.
            RewardsPanel.SetActive(true);
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.reward2, 1f);
        }

        else if (tutorial == "Reward")
        {
            RewardsPanel.SetActive(false);
        }
    }


    private IEnumerator TimeDelayTutorial()
    {
        // Waits half a second, then scrolls to the focused chapter, swaps the intro for the
        // sticker panel and shows the chapter icons.
        yield return new WaitForSeconds(0.5f);
        CheckCurrentStickerPlace();
        Intro.SetActive(false);
        StickerPanel.SetActive(true);
        stickerIcon.SetActive(true);
    }

    private IEnumerator StickerTutorial()
    {
        yield return new WaitForSeconds(0.5f);

        StickerIntro.SetActive(true);
        StopPanel.SetActive(true);
    }

    /// <summary>
    /// Finds the current sticker place and set the icons and highlights
    /// </summary>
    private void CheckCurrentStickerPlace()
    {
        // Maps the focused level to its chapter using inclusive upper bounds: 0–10 House, 11–24
        // Windmill, 25–40 Pyramid, 41–60 GreatWall, 61–90 BigBen, 91–120 TajMahal, 121–151 SOL.
        // Example: 25 selects Pyramid. A value outside 0–151 leaves the scroll where it was.
        if (LevelSelection.levelFocused >= 0 && LevelSelection.levelFocused <= 10)
        {
            SetBuildingState("House");
        }
        else if (LevelSelection.levelFocused > 10 && LevelSelection.levelFocused <= 24)
        {
            SetBuildingState("Windmill");
        }
        else if (LevelSelection.levelFocused > 24 && LevelSelection.levelFocused <= 40)
        {
            SetBuildingState("Pyramid");
        }
        else if (LevelSelection.levelFocused > 40 && LevelSelection.levelFocused <= 60)
        {
            SetBuildingState("GreatWall");
        }
        else if (LevelSelection.levelFocused > 60 && LevelSelection.levelFocused <= 90)
        {
            SetBuildingState("BigBen");
        }
        else if (LevelSelection.levelFocused > 90 && LevelSelection.levelFocused <= 120)
        {
            SetBuildingState("TajMahal");
        }
        else if (LevelSelection.levelFocused > 120 && LevelSelection.levelFocused <= 151)
        {
            SetBuildingState("SOL");
        }
        // Recomputes the icon highlight from the strip position that results.
        CheckPanelColor();
    }

    /// <summary>
    /// View clamp check
    /// </summary>
    public void ClampScroll()
    {
        // Child i of the strip is level i's sticker. The branch is the last chapter the unlocked
        // count reaches, and the strip's x is kept no lower than 150 minus the x of that chapter's
        // last sticker, so scrolling stops near it. Example: unlockedLevels 10 fails < 10 and
        // passes < 24, so it clamps at child 24 and unlocks icons 0 and 1.
        if (unlockedLevels < 10)

        {
            if (stickerMenu.transform.GetChild(1).localPosition.x <= -(((stickerMenu.transform.GetChild(1).GetChild(10)).localPosition.x) - 150))
            {
                // The two-argument Vector3 sets z to 0, and y is set to 0 as well; only x comes
                // from the computed value.
                stickerMenu.transform.GetChild(1).localPosition = new Vector3(-(((stickerMenu.transform.GetChild(1).GetChild(10)).localPosition.x) - 150), 0);
            }
            CheckIconLock(0);
        }
        else if (unlockedLevels < 24)
        {
            if (stickerMenu.transform.GetChild(1).localPosition.x <= -(((stickerMenu.transform.GetChild(1).GetChild(24)).localPosition.x) - 150))
            {
                stickerMenu.transform.GetChild(1).localPosition = new Vector3(-(((stickerMenu.transform.GetChild(1).GetChild(24)).localPosition.x) - 150), 0);
            }
            CheckIconLock(1);
        }
        else if (unlockedLevels < 40)
        {
            if (stickerMenu.transform.GetChild(1).localPosition.x <= -(((stickerMenu.transform.GetChild(1).GetChild(40)).localPosition.x) - 150))
            {
                stickerMenu.transform.GetChild(1).localPosition = new Vector3(-(((stickerMenu.transform.GetChild(1).GetChild(40)).localPosition.x) - 150), 0);
            }
            CheckIconLock(2);
        }
        else if (unlockedLevels < 60)
        {
            if (stickerMenu.transform.GetChild(1).localPosition.x <= -(((stickerMenu.transform.GetChild(1).GetChild(60)).localPosition.x) - 150))
            {
                stickerMenu.transform.GetChild(1).localPosition = new Vector3(-(((stickerMenu.transform.GetChild(1).GetChild(60)).localPosition.x) - 150), 0);
            }
            CheckIconLock(3);
        }
        else if (unlockedLevels < 90)
        {
            if (stickerMenu.transform.GetChild(1).localPosition.x <= -(((stickerMenu.transform.GetChild(1).GetChild(90)).localPosition.x) - 150))
            {
                stickerMenu.transform.GetChild(1).localPosition = new Vector3(-(((stickerMenu.transform.GetChild(1).GetChild(90)).localPosition.x) - 150), 0);
            }
            CheckIconLock(4);
        }
        else if (unlockedLevels < 120)
        {
            if (stickerMenu.transform.GetChild(1).localPosition.x <= -(((stickerMenu.transform.GetChild(1).GetChild(120)).localPosition.x) - 150))
            {
                stickerMenu.transform.GetChild(1).localPosition = new Vector3(-(((stickerMenu.transform.GetChild(1).GetChild(120)).localPosition.x) - 150), 0);
            }
            CheckIconLock(5);
        }
        else if (unlockedLevels <= 150)
        {
            // This last branch includes 150 itself; above 150, no branch runs and neither the
            // clamp nor the icon locks change.
            if (stickerMenu.transform.GetChild(1).localPosition.x <= -(((stickerMenu.transform.GetChild(1).GetChild(150)).localPosition.x) - 150))
            {
                stickerMenu.transform.GetChild(1).localPosition = new Vector3(-(((stickerMenu.transform.GetChild(1).GetChild(150)).localPosition.x) - 150), 0);
            }
            CheckIconLock(6);
        }
    }
    //Assigns the current state of building and moves the scrollview to the current place
    public void SetBuildingState(string building)
    {
        // The click sound plays only while the menu is visible, so calls made while it is hidden
        // stay silent.
        if (stickerMenu.activeSelf)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1f);
        }

        // Each case scrolls so that the chapter's first sticker (child 1, 11, 25, 41, 61, 91 or
        // 121) sits at a fixed offset. x becomes minus that child's x, minus 130 for the first
        // three chapters and minus 170 for the rest. A string that matches no case changes nothing
        // except possibly playing the click.
        switch (building)
        {
            case "House":
                currentBuilding = BuildingState.House;
                stickerMenu.transform.GetChild(1).localPosition = new Vector3(-(((stickerMenu.transform.GetChild(1).GetChild(1)).localPosition.x) + 130), 0);
                CheckIcons(0);
                break;
            case "Windmill":
                currentBuilding = BuildingState.Windmill;
                stickerMenu.transform.GetChild(1).localPosition = new Vector3(-(((stickerMenu.transform.GetChild(1).GetChild(11)).localPosition.x) + 130), 0);
                CheckIcons(1);
                break;
            case "Pyramid":
                currentBuilding = BuildingState.Pyramid;
                stickerMenu.transform.GetChild(1).localPosition = new Vector3(-(((stickerMenu.transform.GetChild(1).GetChild(25)).localPosition.x) + 130), 0);
                CheckIcons(2);
                break;

            case "GreatWall":
                currentBuilding = BuildingState.GreatWall;
                stickerMenu.transform.GetChild(1).localPosition = new Vector3(-(((stickerMenu.transform.GetChild(1).GetChild(41)).localPosition.x) + 170), 0);
                CheckIcons(3);
                break;
            case "BigBen":
                currentBuilding = BuildingState.BigBen;
                stickerMenu.transform.GetChild(1).localPosition = new Vector3(-(((stickerMenu.transform.GetChild(1).GetChild(61)).localPosition.x) + 170), 0);
                CheckIcons(4);
                break;
            case "TajMahal":
                currentBuilding = BuildingState.TajMahal;
                stickerMenu.transform.GetChild(1).localPosition = new Vector3(-(((stickerMenu.transform.GetChild(1).GetChild(91)).localPosition.x) + 170), 0);
                CheckIcons(5);
                break;

            case "SOL":
                currentBuilding = BuildingState.SOL;
                stickerMenu.transform.GetChild(1).localPosition = new Vector3(-(((stickerMenu.transform.GetChild(1).GetChild(121)).localPosition.x) + 170), 0);
                CheckIcons(6);
                break;
        }

    }

    //Checks the building icons' highlight color
    private void CheckIcons(int currentBuilding)
    {
        // The int parameter is a chapter index 0–6, not the enum field with the same name. It
        // expects seven icon children, each with a Button and Image on child 0. The current
        // chapter's button is disabled and drawn opaque black (alpha 255); the others stay
        // clickable at alpha 100.
        for (int i = 0; i < 7; i++)
        {
            if (i == currentBuilding)
            {
                stickerIcon.transform.GetChild(i).GetChild(0).GetComponent<Button>().interactable = false;
                stickerIcon.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = new Color32(
                0,
                0,
                0,
                255
                );
            }
            else
            {
                stickerIcon.transform.GetChild(i).GetChild(0).GetComponent<Button>().interactable = true;
                stickerIcon.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = new Color32(
                0,
                0,
                0,
                100
                );
            }

        }
    }

    private void CheckIconLock(int lastUnlockedBuilding)
    {
        // Example: lastUnlockedBuilding 6 shows every icon, while 0 shows only the first and locks
        // the other six.
        for (int i = 0; i < 7; i++)
        {
            // Chapters up to and including lastUnlockedBuilding show their icon; later chapters show
            // the lock child instead.
            if (i <= lastUnlockedBuilding)
            {
                stickerIcon.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                stickerIcon.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                stickerIcon.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                stickerIcon.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }

        }
    }

    //Sets the current place as active to place
    private void UnlockStickers()
    {

        // Starts at 1 and includes unlockedLevels, matching child i to level i; for example, 12
        // unlocked enables children 1 to 12. Buttons are only switched on here, never off, and
        // child 0 is not touched.
        for (int i = 1; i <= unlockedLevels; i++)
        {
            stickerMenu.transform.GetChild(1).GetChild(i).GetComponent<Button>().interactable = true;
        }
    }

    /*Colors*/
    public void CheckPanelColor()
    {
        // Picks the highlighted icon from the strip's current x by testing chapters in order; the
        // first threshold the position still reaches wins. The first two thresholds are minus the
        // boundary sticker's x minus 150; the later ones are minus its x plus 150. If x is below
        // every threshold, the highlight is left unchanged.
        if (stickerMenu.transform.GetChild(1).localPosition.x >= -(((stickerMenu.transform.GetChild(1).GetChild(10)).localPosition.x) + 150))
        {
            CheckIcons(0);

        }
        else if (stickerMenu.transform.GetChild(1).localPosition.x >= -(((stickerMenu.transform.GetChild(1).GetChild(24)).localPosition.x) + 150))
        {
            CheckIcons(1);

        }
        else if (stickerMenu.transform.GetChild(1).localPosition.x >= -(((stickerMenu.transform.GetChild(1).GetChild(40)).localPosition.x) - 150))
        {
            CheckIcons(2);
        }
        else if (stickerMenu.transform.GetChild(1).localPosition.x >= -(((stickerMenu.transform.GetChild(1).GetChild(60)).localPosition.x) - 150))
        {
            CheckIcons(3);

        }
        else if (stickerMenu.transform.GetChild(1).localPosition.x >= -(((stickerMenu.transform.GetChild(1).GetChild(90)).localPosition.x) - 150))
        {
            CheckIcons(4);

        }
        else if (stickerMenu.transform.GetChild(1).localPosition.x >= -(((stickerMenu.transform.GetChild(1).GetChild(120)).localPosition.x) - 150))
        {
            CheckIcons(5);

        }
        else if (stickerMenu.transform.GetChild(1).localPosition.x >= -(((stickerMenu.transform.GetChild(1).GetChild(150)).localPosition.x) - 150))
        {
            CheckIcons(6);
        }
    }

    private void SetPanelColor(byte r, byte g, byte b, byte a)
    {
        newColor = new Color32(r, g, b, a);
        stickerMenu.GetComponent<Image>().color = Color32.Lerp(stickerMenu.GetComponent<Image>().color, newColor, 10);
    }
}
