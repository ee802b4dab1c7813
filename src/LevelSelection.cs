/*
 * Drives the level-map scene: it reads saved progress from PlayerManager and PlayerPrefs and
 * redraws which level nodes, bricks, stars, stickers and story buttons are shown. Start picks one
 * of two paths. A fresh start or a return from a story scene redraws everything at once through
 * CheckLock. A return from a level either plays an unlock sequence or falls back to CheckLock.
 * That sequence is chained through a coroutine and Invoke timers: brick animation, optional
 * sticker fly-in, world completion, pointer move, scroll, and finally CheckLock. Update advances
 * two flag-driven lerps (scroll pad and sticker), and taps and scroll callbacks go through Play,
 * MovePointer, ClampScrollPos and FocusLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Levels, Stickers and Highlight are parallel arrays indexed by level number minus one. Each level
/// node's children are: 0 a fill Image, 1 an object shown once the level is reachable, 2 the Button
/// whose child 0's child 0 is the pointer, and 3 holding the three star objects.
/// </summary>
public class LevelSelection : MonoBehaviour
{
    /// <summary>
    /// Cached by Instance on first access; the getter searches the scene only while this is null,
    /// so it returns null when the scene has no LevelSelection.
    /// </summary>
    private static LevelSelection levelSelectionManager;
    public static LevelSelection Instance
    {
        get
        {
            if (levelSelectionManager == null)
            {
                levelSelectionManager = FindObjectOfType<LevelSelection>();
            }
            return levelSelectionManager;
        }
    }

    public GameObject[] Levels;
    /// <summary>
    /// Seven world maps; each one's child 0's child 0 holds one brick per level, in order: levels
    /// 1–10, 11–24, 25–40, 41–60, 61–90, 91–120 and 121–151.
    /// </summary>
    public GameObject[] Worlds;
    public GameObject[] Highlight;
    public GameObject[] Stickers;
    public GameObject[] Story;

    /// <summary>
    /// One animator per world, indexed as Worlds; enabling it marks that world as finished.
    /// </summary>
    public Animator[] PhaseCompleteAnim;

    public GameObject anim;
    public GameObject World;
    public GameObject StickerPanel;
    public GameObject ScrollPad;
    public GameObject MouseEvent;
    public GameObject BackButton;
    public GameObject ShopGesture;
    public GameObject BatteryGesture;
    public GameObject StopPanel;

    /// <summary>
    /// Number of unlocked levels, copied once in Awake; it is also the 1-based number of the newest
    /// level, so Levels[unlockLevels] is the next node. checkAnim is the count whose unlock was
    /// last animated.
    /// </summary>
    private int unlockLevels;
    private int checkAnim;
    /// <summary>
    /// 0-based index of the node the pointer was last moved to by Play or MovePointer(int); Update
    /// scrolls to it while moveScrollToPoint is set.
    /// </summary>
    private int levelToMove;

    /// <summary>
    /// Set by MoveDelay; Update then scrolls to the node after the newest unlocked level, and this
    /// takes priority over moveScrollToPoint.
    /// </summary>
    private bool moveScrollPad;
    private bool moveScrollToPoint;
    /// <summary>
    /// Latches the scroll target so MoveScrollPad computes it only on the first frame of a move.
    /// </summary>
    private bool moveScrollSet;
    private bool animateStickers;

    private float ElapsedScrollTime = 0;
    private float ElapsedPlayTime = 0;
    /// <summary>
    /// Both the scroll and the sticker fly-in last half a second.
    /// </summary>
    private float timeToScroll = 0.5f;
    private float timeToPlay = 0.5f;

    private Animator prevPointerAnim;
    private Animator currentPointerAnim;

    /// <summary>
    /// 1-based number of the focused level; being static, it keeps its value when the scene is
    /// loaded again.
    /// </summary>
    public static int levelFocused;

    /// <summary>
    /// Rest poses of the first 151 stickers, captured in Start; the fly-in lerps back to these, and
    /// FocusLevel restores rotations from them.
    /// </summary>
    private Quaternion[] prevStickerRotation = new Quaternion[151];
    private Vector3[] prevStickerPosition = new Vector3[151];
    private Vector3[] prevStickerScale = new Vector3[151];

    /// <summary>
    /// Fly-in start pose: local origin, unit scale and (set in Start) identity rotation. That
    /// rotation is also used to stand the focused level's sticker upright.
    /// </summary>
    private Vector3 newStickerPosition;
    private Vector3 newStickerScale;

    private Vector3 CurrentScrollPos;
    private Vector3 ScrollPosToMove;

    private Quaternion newStickerRotation;

    void Awake()
    {
        unlockLevels = PlayerManager.Instance.LevelsUnlocked;
        checkAnim = PlayerManager.Instance.LevelAnim;
        // Needs at least one unlocked level, since the index is unlockLevels - 1.
        prevPointerAnim = Levels[unlockLevels - 1].GetComponent<Animator>();

        InitPointers(unlockLevels);

        // With no current level, focus the next playable level: 5 unlocked gives levelFocused 6.
        // Once every level is unlocked this is one past the last node, which CheckLock handles by
        // stepping back one more.
        if (LevelManager.instance.currentLevel == 0)
        {
            levelFocused = unlockLevels + 1;
        }
        else
        {
            levelFocused = LevelManager.instance.currentLevel;
        }

        CheckStory();
    }

    /// <summary>
    /// Each story flag from 2 to 7 that equals 1 reveals its button, Story[0] to Story[5], checked
    /// independently of the others.
    /// </summary>
    void CheckStory()
    {
        if (PlayerManager.Instance.StorySkip2 == 1)
        {
            Story[0].SetActive(true);
        }

        if (PlayerManager.Instance.StorySkip3 == 1)
        {
            Story[1].SetActive(true);
        }

        if (PlayerManager.Instance.StorySkip4 == 1)
        {
            Story[2].SetActive(true);
        }

        if (PlayerManager.Instance.StorySkip5 == 1)
        {
            Story[3].SetActive(true);
        }

        if (PlayerManager.Instance.StorySkip6 == 1)
        {
            Story[4].SetActive(true);
        }

        if (PlayerManager.Instance.StorySkip7 == 1)
        {
            Story[5].SetActive(true);
        }
    }

    void Start()
    {
        newStickerRotation = new Quaternion(0, 0, 0, 1);
        newStickerPosition = new Vector3(0, 0, 0);
        newStickerScale = new Vector3(1, 1, 1);
        // These loops run over the 151-slot snapshot arrays, so Stickers must hold at least 151
        // entries.
        for (int i = 0; i < prevStickerPosition.Length; i++)
        {
            prevStickerPosition[i] = Stickers[i].transform.localPosition;
        }

        for (int i = 0; i < prevStickerRotation.Length; i++)
        {
            prevStickerRotation[i] = Stickers[i].transform.localRotation;
        }

        for (int i = 0; i < prevStickerScale.Length; i++)
        {
            prevStickerScale[i] = Stickers[i].transform.localScale;
        }

        // A fresh start and a return from a story both redraw through CheckLock. Returning from a
        // level instead disables map input while CheckLevelProgression decides whether to animate
        // a new unlock.
        if (GameManager.instance.isStart)
        {
            MouseEvent.SetActive(true);
            CheckLock();
        }
        else if (!PlayerManager.Instance.isStory)
        {
            StartCoroutine(ReduceBattery());
            MouseEvent.SetActive(false);
            CheckLevelProgression();
        }
        else
        {
            MouseEvent.SetActive(true);
            CheckLock();
        }

        // A setting of 1 mutes audio on entering the map.
        if (PlayerManager.Instance.SoundSettings == 1)
        {
            AudioManager.Instance.SetAudioMute();
        }
    }

    /// <summary>
    /// Runs only on return from a level: after one second it takes a life, then has BatteryManager
    /// check its timer.
    /// </summary>
    IEnumerator ReduceBattery()
    {
        yield return new WaitForSeconds(1);
        LifeSystem.Instance.DecreaseLife();
        BatteryManager.Instance.CheckTime();
    }

    /// <summary>
    /// The battery tutorial wins when both apply: it starts once battery is at or below the given
    /// threshold and its flag is 0. The shop tutorial starts only with exactly 12 levels unlocked
    /// and its flag 0.
    /// </summary>
    public void CheckTutorial(int battery)
    {
        if (PlayerManager.Instance.BatteryLife <= battery && PlayerManager.Instance.BatteryTutorial == 0)
        {
            StartCoroutine(BatteryTutorial());
        }
        else if (PlayerManager.Instance.LevelsUnlocked == 12 && PlayerManager.Instance.ShopTutorial == 0)
        {
            StartCoroutine(ShopTutorial());
        }
    }

    /// <summary>
    /// Both tutorials wait half a second, then show their gesture along with StopPanel.
    /// </summary>
    IEnumerator ShopTutorial()
    {
        yield return new WaitForSeconds(0.5f);
        ShopGesture.SetActive(true);
        StopPanel.SetActive(true);
    }

    IEnumerator BatteryTutorial()
    {
        yield return new WaitForSeconds(0.5f);
        BatteryGesture.SetActive(true);
        StopPanel.SetActive(true);
    }

    /// <summary>
    /// Chooses the animator of the next node, or of the last node when every level is unlocked;
    /// FocusLevel, Play and MovePointer(int) disable it.
    /// </summary>
    void InitPointers(int Level)
    {
        if (Level < Levels.Length)
        {
            currentPointerAnim = Levels[Level].GetComponent<Animator>();
        }
        else
        {
            currentPointerAnim = Levels[Level - 1].GetComponent<Animator>();
        }
    }

    /// <summary>
    /// MoveScrollPad and PlayStickerAnimation each clear their own flag when their half-second run
    /// ends.
    /// </summary>
    void Update()
    {
        if (moveScrollPad)
        {
            MoveScrollPad(unlockLevels);
        }
        else if (moveScrollToPoint)
        {
            MoveScrollPad(levelToMove);
        }

        if (animateStickers)
        {
            PlayStickerAnimation();
        }
    }

    /// <summary>
    /// Redraws the whole map state for the current unlock count and re-enables input; it is also
    /// invoked by name as the last step of the unlock sequence.
    /// </summary>
    void CheckLock()
    {
        // Only a fresh start or a story return jumps the pad to the next node. After a level
        // return, CheckLevelProgression has already placed it.
        if (GameManager.instance.isStart || PlayerManager.Instance.isStory)
        {
            SetScrollPosition(unlockLevels);
        }

        // Cleared here so that the next map load after a level goes through CheckLevelProgression
        // instead of this branch.
        PlayerManager.Instance.isStory = false;

        // When levelFocused is one past the last node (all levels unlocked), the last node, index
        // levelFocused - 2, is used instead.
        if (levelFocused <= Levels.Length)
        {
            // If the focused node's pointer is hidden, its sticker is stood upright and the
            // pointer shown.
            if (!Levels[levelFocused - 1].transform.GetChild(2).GetChild(0).GetChild(0).gameObject.activeSelf)
            {
                Stickers[levelFocused - 1].transform.rotation = newStickerRotation;
                Levels[levelFocused - 1].transform.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(true);
            }
        }
        else
        {
            if (!Levels[levelFocused - 2].transform.GetChild(2).GetChild(0).GetChild(0).gameObject.activeSelf)
            {
                Stickers[levelFocused - 2].transform.rotation = newStickerRotation;
                Levels[levelFocused - 2].transform.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(true);
            }
        }

        GameManager.instance.isStart = false;

        prevPointerAnim.enabled = false;

        // With 3 unlocked, i runs 0–3: fills 0–2 become full, buttons 0–3 (including the next
        // level) become playable, bricks for levels 1–3 are hidden, and stars are set for indices
        // 0–2.
        for (int i = 0; i <= unlockLevels; i++)
        {
            if (i != 0)
            {
                Levels[i - 1].transform.GetChild(0).GetComponent<Image>().fillAmount = 1;
            }

            // At i == Levels.Length (every level unlocked) there is no next node, so the last node
            // is set again.
            if (i != Levels.Length)
            {
                Levels[i].transform.GetChild(2).GetComponent<Button>().interactable = true;
                Levels[i].transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                Levels[i - 1].transform.GetChild(2).GetComponent<Button>().interactable = true;
                Levels[i - 1].transform.GetChild(1).gameObject.SetActive(true);
            }

            BrickReplace(i);

            // Saved flags per level number; a missing key reads as 0, so its star stays hidden.
            int LevelReward = PlayerPrefs.GetInt("Level" + i + "LevelReward");
            int MoveReward = PlayerPrefs.GetInt("Level" + i + "MoveReward");
            int TimeReward = PlayerPrefs.GetInt("Level" + i + "TimeReward");

            if (i != 0)
            {
                CheckStars(i - 1, LevelReward, MoveReward, TimeReward);
            }
        }

        WorldAnimation();
        CheckStickers(unlockLevels);
        MouseEvent.SetActive(true);
        // isStart was cleared above, so only having 15 or more unlocked levels decides this call.
        if (!GameManager.instance.isStart && PlayerManager.Instance.LevelsUnlocked >= 15)
        {
            AdManager.Instance.OnGameEnd();
        }
    }

    /// <summary>
    /// Hides the brick of a 1-based level in its world; level 0 or numbers above 151 match no range
    /// and change nothing. Example: level 30 falls in 25–40, so slot 5 of Worlds[2] is hidden.
    /// </summary>
    void BrickReplace(int Level)
    {
        if (Level > 0 && Level < 11)
            Worlds[0].transform.GetChild(0).GetChild(0).GetChild(Level - 1).GetComponent<SpriteRenderer>().enabled = false;

        if (Level > 10 && Level < 25)
            Worlds[1].transform.GetChild(0).GetChild(0).GetChild(Level - 11).GetComponent<SpriteRenderer>().enabled = false;

        if (Level > 24 && Level < 41)
            Worlds[2].transform.GetChild(0).GetChild(0).GetChild(Level - 25).GetComponent<SpriteRenderer>().enabled = false;

        if (Level > 40 && Level < 61)
            Worlds[3].transform.GetChild(0).GetChild(0).GetChild(Level - 41).GetComponent<SpriteRenderer>().enabled = false;

        if (Level > 60 && Level < 91)
            Worlds[4].transform.GetChild(0).GetChild(0).GetChild(Level - 61).GetComponent<SpriteRenderer>().enabled = false;

        if (Level > 90 && Level < 121)
            Worlds[5].transform.GetChild(0).GetChild(0).GetChild(Level - 91).GetComponent<SpriteRenderer>().enabled = false;

        if (Level > 120 && Level < 152)
            Worlds[6].transform.GetChild(0).GetChild(0).GetChild(Level - 121).GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// For levels 1 to the given number, a saved sticker flag of 1 shows the sticker and whitens
    /// the panel entry at child index equal to the level number; any other value hides the sticker.
    /// Panel child 0 is never touched.
    /// </summary>
    void CheckStickers(int level)
    {
        for (int i = 0; i <= level; i++)
        {
            if (i != 0)
            {
                int getSticker = PlayerPrefs.GetInt("Level" + i + "Sticker");
                if (getSticker == 1)
                {
                    Stickers[i - 1].SetActive(true);
                    StickerPanel.transform.GetChild(i).GetComponent<Image>().color = Color.white;
                }
                else
                {
                    Stickers[i - 1].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Entered on return from a level. It first centres the pad on the node of the level just
    /// played (currentLevel is 1-based).
    /// </summary>
    void CheckLevelProgression()
    {
        SetScrollPosition(LevelManager.instance.currentLevel - 1);

        // The unlock sequence runs only when the level just played is the newest unlocked one and
        // its unlock has not been animated yet (LevelAnim differs); otherwise the map is drawn
        // directly.
        if (unlockLevels == LevelManager.instance.currentLevel && unlockLevels != 0 && checkAnim != unlockLevels)
        {
            Levels[unlockLevels - 1].transform.GetChild(2).GetChild(0).GetChild(0).gameObject.SetActive(true);
            for (int i = 0; i <= unlockLevels; i++)
            {
                // Hides bricks only below the newest level; that level's brick is hidden by Unlock
                // during the animation.
                if (i < unlockLevels && i > 0)
                {
                    if (i > 0 && i < 11)
                    {
                        Worlds[0].transform.GetChild(0).GetChild(0).GetChild(i - 1).GetComponent<SpriteRenderer>().enabled = false;
                    }
                    else if (i > 10 && i < 25)
                    {
                        Worlds[1].transform.GetChild(0).GetChild(0).GetChild(i - 11).GetComponent<SpriteRenderer>().enabled = false;
                    }
                    else if (i > 24 && i < 41)
                    {
                        Worlds[2].transform.GetChild(0).GetChild(0).GetChild(i - 25).GetComponent<SpriteRenderer>().enabled = false;
                    }
                    else if (i > 40 && i < 61)
                    {
                        Worlds[3].transform.GetChild(0).GetChild(0).GetChild(i - 41).GetComponent<SpriteRenderer>().enabled = false;
                    }
                    else if (i > 60 && i < 91)
                    {
                        Worlds[4].transform.GetChild(0).GetChild(0).GetChild(i - 61).GetComponent<SpriteRenderer>().enabled = false;
                    }
                    else if (i > 90 && i < 121)
                    {
                        Worlds[5].transform.GetChild(0).GetChild(0).GetChild(i - 91).GetComponent<SpriteRenderer>().enabled = false;
                    }
                    else if (i > 120 && i < 152)
                    {
                        Worlds[6].transform.GetChild(0).GetChild(0).GetChild(i - 121).GetComponent<SpriteRenderer>().enabled = false;
                    }
                }

                // With 5 unlocked: nodes 0–4 are shown and playable, fills 0–3 are full while node
                // 4's waits for the animation, and stars are set for indices 0–3.
                if (i != unlockLevels)
                {
                    Levels[i].transform.GetChild(1).gameObject.SetActive(true);
                    Levels[i].transform.GetChild(2).GetComponent<Button>().interactable = true;

                    if (i != unlockLevels - 1)
                    {
                        Levels[i].transform.GetChild(0).GetComponent<Image>().fillAmount = 1;
                    }

                    if (i != 0)
                    {
                        int LevelReward = PlayerPrefs.GetInt("Level" + i + "LevelReward");
                        int MoveReward = PlayerPrefs.GetInt("Level" + i + "MoveReward");
                        int TimeReward = PlayerPrefs.GetInt("Level" + i + "TimeReward");

                        CheckStars(i - 1, LevelReward, MoveReward, TimeReward);
                    }
                }
            }
            // Places the unlock animation on the newest brick, starts it, and shows stickers only
            // up to the previous level, leaving the newest one to the fly-in.
            SetPosition();
            StartCoroutine("AnimateLevelProgression");
            CheckStickers(unlockLevels - 1);
        }
        else
        {
            // No new unlock: draw the map, refresh the sticker menu, and check tutorials at the 55
            // battery threshold.
            CheckLock();
            StickerMenu.Instance.ShowStickersCollected();
            CheckTutorial(55);
        }
    }

    /// <summary>
    /// Tints the four parts of the animation with the current cube color, waits 0.5 s, shows it,
    /// and waits 0.6 s more. It then plays the completion sound and hides the newest brick.
    /// </summary>
    IEnumerator AnimateLevelProgression()
    {
        for (int i = 0; i < 4; i++)
        {
            anim.transform.GetChild(i).GetComponent<SpriteRenderer>().color = (Color)PlayerManager.Instance.CurrentCubeColor;
        }

        yield return new WaitForSeconds(0.5f);

        anim.SetActive(true);
        yield return new WaitForSeconds(0.6f);

        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.Completion, 1);
        Unlock();
        // Records that this level's unlock has been animated, so later returns to the map skip it.
        PlayerManager.Instance.LevelAnim = unlockLevels;

        // A sticker earned on the newest level gets its fly-in one second later; that path reaches
        // CheckWorldCompletion with true, and this one with false.
        int stickers = PlayerPrefs.GetInt("Level" + unlockLevels + "Sticker");
        if (stickers == 1)
        {
            Invoke("AnimateStickers", 1);
        }
        else
        {
            CheckWorldCompletion(false);
        }
    }

    /// <summary>
    /// Shows the newest sticker at the fly-in start pose, then half a second later lets Update
    /// animate it back to its saved pose.
    /// </summary>
    void AnimateStickers()
    {
        Stickers[unlockLevels - 1].SetActive(true);
        Stickers[unlockLevels - 1].transform.localPosition = newStickerPosition;
        Stickers[unlockLevels - 1].transform.localRotation = newStickerRotation;
        Stickers[unlockLevels - 1].transform.localScale = newStickerScale;

        Invoke("TriggerStickerAnimation", 0.5f);
    }

    void TriggerStickerAnimation()
    {
        animateStickers = true;
    }

    /// <summary>
    /// Each frame lerps position, rotation and scale by elapsed/0.5 from the start pose toward the
    /// saved pose; at 0.25 s it is halfway. It is drawn at sorting order 1000 during the flight and
    /// 10 once snapped into place.
    /// </summary>
    void PlayStickerAnimation()
    {
        if (ElapsedPlayTime < timeToPlay)
        {
            ElapsedPlayTime += Time.deltaTime;

            Vector3 CurrentPos = Vector3.Lerp(newStickerPosition, prevStickerPosition[unlockLevels - 1], ElapsedPlayTime / timeToPlay);
            Quaternion currentRotation = Quaternion.Lerp(newStickerRotation, prevStickerRotation[unlockLevels - 1], ElapsedPlayTime / timeToPlay);
            Vector3 currentScale = Vector3.Lerp(newStickerScale, prevStickerScale[unlockLevels - 1], ElapsedPlayTime / timeToPlay);

            Stickers[unlockLevels - 1].transform.localPosition = CurrentPos;
            Stickers[unlockLevels - 1].transform.localScale = currentScale;
            Stickers[unlockLevels - 1].transform.localRotation = currentRotation;

            Stickers[unlockLevels - 1].GetComponent<SpriteRenderer>().sortingOrder = 1000;
        }
        else
        {
            Stickers[unlockLevels - 1].transform.localPosition = prevStickerPosition[unlockLevels - 1];
            Stickers[unlockLevels - 1].transform.localRotation = prevStickerRotation[unlockLevels - 1];
            Stickers[unlockLevels - 1].transform.localScale = prevStickerScale[unlockLevels - 1];
            Stickers[unlockLevels - 1].GetComponent<SpriteRenderer>().sortingOrder = 10;
            animateStickers = false;

            CheckWorldCompletion(true);
        }
    }

    /// <summary>
    /// A newest-level count that ends a world (10, 24, 40, 60, 90, 120 or 150) enables that world's
    /// animator, reports its achievement and waits 1.5 s before moving the pointer. Other counts
    /// wait 0.5 s after a sticker fly-in and 0.8 s otherwise.
    /// </summary>
    void CheckWorldCompletion(bool isStickerAnim)
    {
        if (unlockLevels == 10)
        {
            PhaseCompleteAnim[0].enabled = true;
            SocialManager.instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_WORLD_1");
            Invoke("MovePointer", 1.5f);
        }
        else if (unlockLevels == 24)
        {
            PhaseCompleteAnim[1].enabled = true;
            SocialManager.instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_WORLD_2");
            Invoke("MovePointer", 1.5f);
        }
        else if (unlockLevels == 40)
        {
            PhaseCompleteAnim[2].enabled = true;
            SocialManager.instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_WORLD_3");
            Invoke("MovePointer", 1.5f);
        }
        else if (unlockLevels == 60)
        {
            PhaseCompleteAnim[3].enabled = true;
            SocialManager.instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_WORLD_4");
            Invoke("MovePointer", 1.5f);
        }
        else if (unlockLevels == 90)
        {
            PhaseCompleteAnim[4].enabled = true;
            SocialManager.instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_WORLD_5");
            Invoke("MovePointer", 1.5f);
        }
        else if (unlockLevels == 120)
        {
            PhaseCompleteAnim[5].enabled = true;
            SocialManager.instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_WORLD_6");
            Invoke("MovePointer", 1.5f);
        }
        else if (unlockLevels == 150)
        {
            PhaseCompleteAnim[6].enabled = true;
            SocialManager.instance.ReportAchievement("YOUR_ACHIEVEMENT_ID_WORLD_7");
            Invoke("MovePointer", 1.5f);
        }
        else
        {
            if (isStickerAnim)
            {
                Invoke("MovePointer", 0.5f);
            }
            else if (!isStickerAnim)
            {
                Invoke("MovePointer", 0.8f);
            }
        }
    }

    /// <summary>
    /// Plays the "Pointer In" state on the newest node, shows stickers through the newest level,
    /// starts the scroll to the next node after 0.6 s, and redraws everything through CheckLock
    /// after 1 s. The pointer and scroll steps are skipped when no next node exists.
    /// </summary>
    void MovePointer()
    {
        if (unlockLevels < Levels.Length)
        {
            prevPointerAnim.SetBool("Pointer In", true);
            prevPointerAnim.enabled = true;
        }
        CheckStickers(unlockLevels);

        if (unlockLevels < Levels.Length)
        {
            Invoke("MoveDelay", 0.6f);
        }

        Invoke("CheckLock", 1);

        GameData.instance.CheckChapter(unlockLevels);
    }

    /// <summary>
    /// Puts the pad at the negated local x of a node, so a node at x 400 gives pad x -400. A level
    /// at or past Levels.Length uses the last node.
    /// </summary>
    void SetScrollPosition(int level)
    {
        if (level < Levels.Length)
        {
            ScrollPad.transform.localPosition = new Vector2(-Levels[level].transform.localPosition.x, ScrollPad.transform.localPosition.y);
        }
        else
        {
            ScrollPad.transform.localPosition = new Vector2(-Levels[level - 1].transform.localPosition.x, ScrollPad.transform.localPosition.y);
        }
    }

    /// <summary>
    /// Starts the scroll to the next node, refreshes the sticker menu and checks tutorials at the
    /// 50 battery threshold.
    /// </summary>
    void MoveDelay()
    {
        moveScrollPad = true;
        StickerMenu.Instance.ShowStickersCollected();
        CheckTutorial(50);
    }

    /// <summary>
    /// Computes the target once per move, then each frame lerps from the pad's current position,
    /// not its starting one, by elapsed/0.5. At 0.1 s the pad covers 20% of what remains. After 0.5
    /// s it snaps through SetScrollPosition and clears every scroll flag.
    /// </summary>
    void MoveScrollPad(int level)
    {
        if (!moveScrollSet)
        {
            ScrollPosToMove = new Vector2(-Levels[level].transform.localPosition.x, ScrollPad.transform.localPosition.y); ;
            moveScrollSet = true;
        }

        if (ElapsedScrollTime < timeToScroll)
        {
            ElapsedScrollTime += Time.deltaTime;
            CurrentScrollPos = Vector2.Lerp(ScrollPad.transform.localPosition, ScrollPosToMove, ElapsedScrollTime / timeToScroll);
            ScrollPad.transform.localPosition = CurrentScrollPos;
        }
        else
        {
            SetScrollPosition(level);
            ElapsedScrollTime = 0;
            moveScrollPad = false;
            moveScrollSet = false;
            moveScrollToPoint = false;
        }
    }

    void Continue()
    {
        LevelManager.instance.GenerateLevel(LevelManager.instance.nextLevel);
    }

    /// <summary>
    /// Hides the newest level's brick, using the same world ranges as BrickReplace.
    /// </summary>
    void Unlock()
    {
        if (unlockLevels <= 10)
        {
            Worlds[0].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 1).GetComponent<SpriteRenderer>().enabled = false;
        }
        else if (unlockLevels <= 24)
        {
            Worlds[1].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 11).GetComponent<SpriteRenderer>().enabled = false;
        }
        else if (unlockLevels <= 40)
        {
            Worlds[2].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 25).GetComponent<SpriteRenderer>().enabled = false;
        }
        else if (unlockLevels <= 60)
        {
            Worlds[3].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 41).GetComponent<SpriteRenderer>().enabled = false;
        }
        else if (unlockLevels <= 90)
        {
            Worlds[4].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 61).GetComponent<SpriteRenderer>().enabled = false;
        }
        else if (unlockLevels <= 120)
        {
            Worlds[5].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 91).GetComponent<SpriteRenderer>().enabled = false;
        }
        else if (unlockLevels <= 151)
        {
            Worlds[6].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 121).GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    /// <summary>
    /// Moves the unlock animation onto the newest level's brick and sets World's first child to a
    /// fixed position for the world that level belongs to.
    /// </summary>
    void SetPosition()
    {
        if (unlockLevels <= 10)
        {
            anim.transform.position = Worlds[0].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 1).position;
            World.transform.GetChild(0).position = new Vector2(0, 0);
        }
        else if (unlockLevels <= 24)
        {
            anim.transform.position = Worlds[1].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 11).position;
            World.transform.GetChild(0).position = new Vector2(-20, 0);
        }
        else if (unlockLevels <= 40)
        {
            anim.transform.position = Worlds[2].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 25).position;
            World.transform.GetChild(0).position = new Vector2(-42f, 0);
        }
        else if (unlockLevels <= 60)
        {
            anim.transform.position = Worlds[3].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 41).position;
            World.transform.GetChild(0).position = new Vector2(-54.6f, -2f);
        }
        else if (unlockLevels <= 90)
        {
            anim.transform.position = Worlds[4].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 61).position;
            World.transform.GetChild(0).position = new Vector2(-79f, -2f);
        }
        else if (unlockLevels <= 120)
        {
            anim.transform.position = Worlds[5].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 91).position;
            World.transform.GetChild(0).position = new Vector2(-105f, -1f);
        }
        else if (unlockLevels <= 151)
        {
            anim.transform.position = Worlds[6].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 121).position;
            World.transform.GetChild(0).position = new Vector2(-163f, 0.8f);
        }
    }

    /// <summary>
    /// Called while scrolling. If the pad has moved past the next playable node (x at or below its
    /// negated position), it snaps back there, or to the last node when all are unlocked. It then
    /// updates focus.
    /// </summary>
    public void ClampScrollPos()
    {
        if (unlockLevels < Levels.Length)
        {
            if (ScrollPad.transform.localPosition.x <= -Levels[unlockLevels].transform.localPosition.x)
            {
                SetScrollPosition(unlockLevels);
            }
        }
        else
        {
            if (ScrollPad.transform.localPosition.x <= -Levels[unlockLevels - 1].transform.localPosition.x)
            {
                SetScrollPosition(unlockLevels - 1);
            }
        }
        FocusLevel();
    }

    /// <summary>
    /// A node counts as focused while the pad's x is within 70 units of its negated x: a node at x
    /// 300 is focused for pad x between -370 and -230. That node shows its pointer, shows its
    /// highlight if no sticker was earned, sets levelFocused and stands its sticker upright unless
    /// an unlock scroll is running. Every other checked node is reset.
    /// </summary>
    public void FocusLevel()
    {
        currentPointerAnim.enabled = false;
        Vector3 ScrollPos = ScrollPad.transform.localPosition;

        for (int i = 0; i <= unlockLevels && i < Levels.Length; i++)
        {
            Vector3 levelPos = Levels[i].transform.localPosition;
            GameObject pointer = Levels[i].transform.GetChild(2).GetChild(0).GetChild(0).gameObject;
            if (i != Levels.Length)
            {
                if (ScrollPos.x <= -(levelPos.x - 70) && ScrollPos.x >= -(levelPos.x + 70))
                {
                    pointer.SetActive(true);
                    int sticker = PlayerPrefs.GetInt("Level" + (i + 1) + "Sticker");
                    if (sticker == 0)
                    {
                        Highlight[i].gameObject.SetActive(true);
                    }
                    levelFocused = i + 1;
                    CameraManager.instance.SetCameraPos(false);
                    if (!moveScrollPad)
                    {
                        Stickers[i].transform.rotation = newStickerRotation;
                    }
                }
                else
                {
                    pointer.gameObject.SetActive(false);
                    Highlight[i].gameObject.SetActive(false);
                    Stickers[i].transform.rotation = prevStickerRotation[i];
                }
            }
        }
    }

    /// <summary>
    /// Marks the next level's slot in the current world by showing its child 0, and enables the
    /// animators of every finished world. Example: 30 unlocked falls in 24–39, so slot 6 of
    /// Worlds[2] (level 31) is shown and animators 0 and 1 are enabled.
    /// </summary>
    void WorldAnimation()
    {
        if (unlockLevels < 10)
        {
            Worlds[0].transform.GetChild(0).GetChild(0).GetChild(unlockLevels).GetChild(0).gameObject.SetActive(true);
        }
        else if (unlockLevels < 24)
        {
            Worlds[1].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 10).GetChild(0).gameObject.SetActive(true);
            PhaseCompleteAnim[0].enabled = true;
        }
        else if (unlockLevels < 40)
        {
            Worlds[2].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 24).GetChild(0).gameObject.SetActive(true);
            PhaseCompleteAnim[0].enabled = true;
            PhaseCompleteAnim[1].enabled = true;
        }
        else if (unlockLevels < 60)
        {
            Worlds[3].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 40).GetChild(0).gameObject.SetActive(true);
            PhaseCompleteAnim[0].enabled = true;
            PhaseCompleteAnim[1].enabled = true;
            PhaseCompleteAnim[2].enabled = true;
        }
        else if (unlockLevels < 90)
        {
            Worlds[4].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 60).GetChild(0).gameObject.SetActive(true);
            PhaseCompleteAnim[0].enabled = true;
            PhaseCompleteAnim[1].enabled = true;
            PhaseCompleteAnim[2].enabled = true;
            PhaseCompleteAnim[3].enabled = true;
        }
        else if (unlockLevels < 120)
        {
            Worlds[5].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 90).GetChild(0).gameObject.SetActive(true);
            PhaseCompleteAnim[0].enabled = true;
            PhaseCompleteAnim[1].enabled = true;
            PhaseCompleteAnim[2].enabled = true;
            PhaseCompleteAnim[3].enabled = true;
            PhaseCompleteAnim[4].enabled = true;
        }
        else if (unlockLevels < 150)
        {
            Worlds[6].transform.GetChild(0).GetChild(0).GetChild(unlockLevels - 120).GetChild(0).gameObject.SetActive(true);
            PhaseCompleteAnim[0].enabled = true;
            PhaseCompleteAnim[1].enabled = true;
            PhaseCompleteAnim[2].enabled = true;
            PhaseCompleteAnim[3].enabled = true;
            PhaseCompleteAnim[4].enabled = true;
            PhaseCompleteAnim[5].enabled = true;
        }
        else if (unlockLevels >= 150)
        {
            PhaseCompleteAnim[0].enabled = true;
            PhaseCompleteAnim[1].enabled = true;
            PhaseCompleteAnim[2].enabled = true;
            PhaseCompleteAnim[3].enabled = true;
            PhaseCompleteAnim[4].enabled = true;
            PhaseCompleteAnim[5].enabled = true;
            PhaseCompleteAnim[6].enabled = true;
        }
    }

    /// <summary>
    /// Takes a 1-based level number. The level starts only if its node is focused (the same ±70
    /// window as FocusLevel) and the shop menu is closed; otherwise the tap just moves the pointer
    /// and scrolls there.
    /// </summary>
    public void Play(int level)
    {
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1);
        levelFocused = level;

        if (ScrollPad.transform.localPosition.x <= -(Levels[level - 1].transform.localPosition.x - 70) && ScrollPad.transform.localPosition.x >= -(Levels[level - 1].transform.localPosition.x + 70) && !ShopMenu.Instance.shopMenu.activeSelf)
        {
            // An empty battery opens the battery shop instead of starting the level.
            if (PlayerManager.Instance.BatteryLife > 0)
            {
                PlayerManager.Instance.gameTurn++;

                MainManager.instance.LoadingScreen(true);
                // The first level of worlds 2–7 (11, 25, 41, 61, 91, 121) goes to the Story scene
                // while its story flag is 0. currentLevel and nextLevel are stored first, so they
                // are set before the scene changes.
                if ((level == 11 && PlayerManager.Instance.StorySkip2 == 0) || (level == 25 && PlayerManager.Instance.StorySkip3 == 0) || (level == 41 && PlayerManager.Instance.StorySkip4 == 0) || (level == 61 && PlayerManager.Instance.StorySkip5 == 0) || (level == 91 && PlayerManager.Instance.StorySkip6 == 0) || (level == 121 && PlayerManager.Instance.StorySkip7 == 0))
                {
                    LevelManager.instance.currentLevel = level;
                    LevelManager.instance.nextLevel = level + 1;
                    MainManager.SwitchScene("Story");
                }
                else
                {
                    LevelManager.instance.GenerateLevel(level);
                }
            }
            else
            {
                LifeSystem.Instance.OpenCloseBatteryShop(true);
            }
        }
        else
        {
            // Hides the pointer of the previously targeted node, moves the target to the tapped
            // level, shows its pointer and lets Update scroll there.
            GameObject lastPointer = Levels[levelToMove].transform.GetChild(2).GetChild(0).GetChild(0).gameObject;
            lastPointer.SetActive(false);
            Stickers[levelToMove].transform.rotation = newStickerRotation;
            currentPointerAnim.enabled = false;
            if (unlockLevels < Levels.Length)
            {
                lastPointer.SetActive(false);
            }
            else
            {
                lastPointer.gameObject.SetActive(false);
            }

            levelToMove = level - 1;

            lastPointer = Levels[levelToMove].transform.GetChild(2).GetChild(0).GetChild(0).gameObject;
            lastPointer.gameObject.SetActive(true);
            Stickers[levelToMove].transform.rotation = prevStickerRotation[levelToMove];
            moveScrollToPoint = true;
        }
    }

    /// <summary>
    /// Same pointer move and scroll as the unfocused branch of Play, but without its checks or
    /// sound.
    /// </summary>
    public void MovePointer(int level)
    {
        GameObject lastPointer = Levels[levelToMove].transform.GetChild(2).GetChild(0).GetChild(0).gameObject;
        lastPointer.SetActive(false);
        Stickers[levelToMove].transform.rotation = newStickerRotation;
        currentPointerAnim.enabled = false;
        if (unlockLevels < Levels.Length)
        {
            lastPointer.SetActive(false);
        }
        else
        {
            lastPointer.gameObject.SetActive(false);
        }

        levelToMove = level - 1;

        lastPointer = Levels[levelToMove].transform.GetChild(2).GetChild(0).GetChild(0).gameObject;
        lastPointer.gameObject.SetActive(true);
        Stickers[levelToMove].transform.rotation = prevStickerRotation[levelToMove];
        moveScrollToPoint = true;
    }

    /// <summary>
    /// Marks a story visit so that the next map load takes the CheckLock path in Start unless
    /// isStart is set. It then loads the Story scene with a chapter-specific currentLevel: 0 for
    /// chapter 1, 152–157 for chapters 2–7, and 151 for chapter 8.
    /// </summary>
    public void PlayStory(int chapter)
    {
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1);

        PlayerManager.Instance.isStory = true;

        switch (chapter)
        {
            case 1:
                StoryManager.instance.CurrentStory = StoryManager.StoryState.Nothing;
                LevelManager.instance.currentLevel = 0;
                MainManager.instance.LoadingScreen(true);
                MainManager.SwitchScene("Story");
                AudioManager.Instance.PlayBgm(AudioManager.Instance.mainTheme);
                break;
            case 2:
                LevelManager.instance.currentLevel = 152;
                MainManager.instance.LoadingScreen(true);
                MainManager.SwitchScene("Story");
                AudioManager.Instance.PlayBgm(AudioManager.Instance.windmill);
                break;
            case 3:
                LevelManager.instance.currentLevel = 153;
                MainManager.instance.LoadingScreen(true);
                MainManager.SwitchScene("Story");
                AudioManager.Instance.PlayBgm(AudioManager.Instance.egypt);
                break;
            case 4:
                LevelManager.instance.currentLevel = 154;
                MainManager.instance.LoadingScreen(true);
                MainManager.SwitchScene("Story");
                AudioManager.Instance.PlayBgm(AudioManager.Instance.greatwall);
                break;
            case 5:
                LevelManager.instance.currentLevel = 155;
                MainManager.instance.LoadingScreen(true);
                MainManager.SwitchScene("Story");
                AudioManager.Instance.PlayBgm(AudioManager.Instance.bigBen);
                break;
            case 6:
                LevelManager.instance.currentLevel = 156;
                MainManager.instance.LoadingScreen(true);
                MainManager.SwitchScene("Story");
                AudioManager.Instance.PlayBgm(AudioManager.Instance.tajMahal);
                break;
            case 7:
                LevelManager.instance.currentLevel = 157;
                MainManager.instance.LoadingScreen(true);
                MainManager.SwitchScene("Story");
                AudioManager.Instance.PlayBgm(AudioManager.Instance.sol);
                break;
            case 8:
                // Chapter 8 does anything only when exactly 150 levels are unlocked.
                if (PlayerManager.Instance.LevelsUnlocked == 150)
                {
                    LevelManager.instance.currentLevel = 151;
                    MainManager.instance.LoadingScreen(true);
                    MainManager.SwitchScene("Story");
                }
                break;
        }
    }

    /// <summary>
    /// Level is a 0-based node index; each reward flag equal to 1 shows the matching star under
    /// child 3 (level, moves, time).
    /// </summary>
    void CheckStars(int Level, int LevelReward, int MoveReward, int TimeReward)
    {
        if (LevelReward == 1)
        {
            Levels[Level].transform.GetChild(3).GetChild(0).gameObject.SetActive(true);
        }

        if (MoveReward == 1)
        {
            Levels[Level].transform.GetChild(3).GetChild(1).gameObject.SetActive(true);
        }

        if (TimeReward == 1)
        {
            Levels[Level].transform.GetChild(3).GetChild(2).gameObject.SetActive(true);
        }
    }
}
