/*
 * Plays a timed story sequence when the Story scene loads, then moves on to gameplay. Awake runs
 * CheckLevel, which picks one sequence from the current level number, the shared StoryManager
 * state and the per-chapter StorySkip flags. That sequence's object is shown, its sound started
 * and a countdown set. Update counts the countdown down and, once it reaches zero, calls
 * CheckStory a single time. CheckStory reads back the StoryManager state recorded earlier to load
 * the next level or scene. Skip takes the same CheckStory exit without waiting.
 */
using UnityEngine;

public class Story : MonoBehaviour
{
	/// <summary>
	/// Gates the countdown in Update. Only the CheckLevel branches turn it on, so when no branch
	/// matches, the scene stays on the story until Skip is pressed.
	/// </summary>
	private bool timer;
	float timeRemaining = 2f;

	public GameObject Story1;
    public GameObject Story2;
    public GameObject HouseDestruction;
    public GameObject StoryEnd;

    public GameObject skipButton;

    public Animator storyTransition;

    private void Awake()
	{
        timer = false;
		CheckLevel();
	}

	private void Update()
	{
        if (timer)
            timeRemaining -= Time.deltaTime;

		// Testing timer again keeps CheckStory from running on later frames, after timer is off
		// while timeRemaining is still at or below zero.
		if (timeRemaining <= 0f && timer)
		{
			CheckStory();
			timer = false;
		}
	}

    /// <summary>
    /// Shows the skip button only for players with at least one level unlocked, so a first run with
    /// LevelsUnlocked at 0 must watch the intro through.
    /// </summary>
    public void EnableSkip()
    {
        if (PlayerManager.Instance.LevelsUnlocked >= 1)
            skipButton.SetActive(true);
    }

    /// <summary>
    /// Ends the current sequence early through the same CheckStory exit the countdown uses, then
    /// stops the sound effect CheckLevel started.
    /// </summary>
    public void Skip()
    {
        GameData.instance.CheckStorySkipped();
        skipButton.SetActive(false);
        CheckStory();
        AudioManager.Instance.StopSoundefx();
    }

    /// <summary>
    /// Chooses a sequence from the current level. In each chapter test &amp;&amp; binds tighter
    /// than ||, so level 11 plays chapter 2 only while StorySkip2 is 0, but level 152 plays it
    /// whatever the flag holds. Levels 153 to 157 replay chapters 3 to 7 the same way. Level 11
    /// with StorySkip2 already 1 matches no branch.
    /// </summary>
    void CheckLevel()
    {
        // Level 0 runs the intro in two passes. The first visit, with state Nothing as TitleScreen
        // sets it for a new player, shows Story1 for 30 seconds and records Intro1. A later visit
        // at level 0 while the state is still Intro1 shows HouseDestruction for 6 seconds and
        // records Intro2.
        if (LevelManager.instance.currentLevel == 0)
        {
            if (StoryManager.instance.CurrentStory == StoryManager.StoryState.Nothing)
            {
                timeRemaining = 30f;
                timer = true;
                Story1.SetActive(true);
                AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.IntroSfx);
                StoryManager.instance.CurrentStory = StoryManager.StoryState.Intro1;
                
            }
            else if (StoryManager.instance.CurrentStory == StoryManager.StoryState.Intro1)
            {
                HouseDestruction.SetActive(true);
                timeRemaining = 6f;
                timer = true;
                AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.Intro2Sfx);
                StoryManager.instance.CurrentStory = StoryManager.StoryState.Intro2;
            }
        }
        else if(LevelManager.instance.currentLevel == 11 && PlayerManager.Instance.StorySkip2 == 0 || LevelManager.instance.currentLevel == 152)
        {
            timeRemaining = 11f;
            timer = true;
            // Chapters 2 to 7 all reuse the Story2 object. The animator trigger picks which
            // chapter's animation plays, and the sound and countdown differ per chapter.
            Story2.SetActive(true);
            storyTransition.SetTrigger("Story2");
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.JapanSfx);
            StoryManager.instance.CurrentStory = StoryManager.StoryState.Chapter2;

        }
        else if (LevelManager.instance.currentLevel == 25 && PlayerManager.Instance.StorySkip3 == 0 || LevelManager.instance.currentLevel == 153)
        {
            timeRemaining = 15f;
            timer = true;
            Story2.SetActive(true);
            storyTransition.SetTrigger("Story3");
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.EgyptSfx);
            StoryManager.instance.CurrentStory = StoryManager.StoryState.Chapter3;
        }
        else if (LevelManager.instance.currentLevel == 41 && PlayerManager.Instance.StorySkip4 == 0 || LevelManager.instance.currentLevel == 154)
        {
            timeRemaining = 12f;
            timer = true;
            Story2.SetActive(true);
            storyTransition.SetTrigger("Story4");
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.ChinaSfx);
            StoryManager.instance.CurrentStory = StoryManager.StoryState.Chapter4;
        }
        else if (LevelManager.instance.currentLevel == 61 && PlayerManager.Instance.StorySkip5 == 0 || LevelManager.instance.currentLevel == 155)
        {
            timeRemaining = 8.5f;
            timer = true;
            Story2.SetActive(true);
            storyTransition.SetTrigger("Story5");
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.LondonSfx);
            StoryManager.instance.CurrentStory = StoryManager.StoryState.Chapter5;
        }
        else if (LevelManager.instance.currentLevel == 91 && PlayerManager.Instance.StorySkip6 == 0 || LevelManager.instance.currentLevel == 156)
        {
            timeRemaining = 9f;
            timer = true;
            Story2.SetActive(true);
            storyTransition.SetTrigger("Story6");
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.IndiaSfx);
            StoryManager.instance.CurrentStory = StoryManager.StoryState.Chapter6;
        }
        else if (LevelManager.instance.currentLevel == 121 && PlayerManager.Instance.StorySkip7 == 0 || LevelManager.instance.currentLevel == 157)
        {
            timeRemaining = 16f;
            timer = true;
            Story2.SetActive(true);
            storyTransition.SetTrigger("Story7");
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.USAsfx);
            StoryManager.instance.CurrentStory = StoryManager.StoryState.Chapter7;
        
        }
        else if (LevelManager.instance.currentLevel == 151)
        {
            timeRemaining = 37f;
            timer = true;
            StoryEnd.SetActive(true);
            AudioManager.Instance.StopBgm();
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.EndStory);
            StoryManager.instance.CurrentStory = StoryManager.StoryState.End;
        }
    }
    /// <summary>
    /// Acts on the state CheckLevel recorded, not on the level number. For Intro2 and chapters 2 to
    /// 7, a StorySkip flag of 0 means a first viewing: the flag is set to 1 and the level is
    /// generated directly, so CheckLevel will not pick that chapter again at its normal level. A
    /// flag of 1 means a replay: the Level scene is loaded and currentLevel is set to the chapter's
    /// first level, so level 152 with StorySkip2 at 1 ends with currentLevel 11.
    /// </summary>
    void CheckStory()
    {
        switch (StoryManager.instance.CurrentStory)
        {
            // Intro1 leads into level -1, which Tutorial treats as the first tutorial. The intro's
            // second part is picked by CheckLevel when the level is 0 and the state is still
            // Intro1.
            case StoryManager.StoryState.Intro1:
                MainManager.instance.LoadingScreen(true);
                LevelManager.instance.GenerateLevel(-1);
                break;
            case StoryManager.StoryState.Intro2:
                // Only the first viewing clears GameManager.isStart. The replay path leaves it as
                // it was.
                if (PlayerManager.Instance.StorySkip1 == 0)
                {
                    MainManager.instance.LoadingScreen(true);
                    PlayerManager.Instance.StorySkip1 = 1;
                    LevelManager.instance.GenerateLevel(1);
                    GameManager.instance.isStart = false;
                }
                else
                {
                    MainManager.instance.LoadingScreen(true);
                    MainManager.SwitchScene("Level");
                    LevelManager.instance.currentLevel = 1;
                }
                break;
            case StoryManager.StoryState.Chapter2:
                if (PlayerManager.Instance.StorySkip2 == 0)
                {
                    MainManager.instance.LoadingScreen(true);
                    PlayerManager.Instance.StorySkip2 = 1;
                    LevelManager.instance.GenerateLevel(LevelManager.instance.currentLevel);
                }
                else
                {
                    MainManager.instance.LoadingScreen(true);
                    MainManager.SwitchScene("Level");
                    LevelManager.instance.currentLevel = 11;
                }
                break;
            case StoryManager.StoryState.Chapter3:
                if (PlayerManager.Instance.StorySkip3 == 0)
                {
                    MainManager.instance.LoadingScreen(true);
                    PlayerManager.Instance.StorySkip3 = 1;
                    LevelManager.instance.GenerateLevel(LevelManager.instance.currentLevel);
                }
                else
                {
                    MainManager.instance.LoadingScreen(true);
                    MainManager.SwitchScene("Level");
                    LevelManager.instance.currentLevel = 25;
                }
                break;
            case StoryManager.StoryState.Chapter4:
                if (PlayerManager.Instance.StorySkip4 == 0)
                {
                    MainManager.instance.LoadingScreen(true);
                    PlayerManager.Instance.StorySkip4 = 1;
                    LevelManager.instance.GenerateLevel(LevelManager.instance.currentLevel);
                }
                else
                {
                    MainManager.instance.LoadingScreen(true);
                    MainManager.SwitchScene("Level");
                    LevelManager.instance.currentLevel = 41;
                }
                break;
            case StoryManager.StoryState.Chapter5:
                if (PlayerManager.Instance.StorySkip5 == 0)
                {
                    MainManager.instance.LoadingScreen(true);
                    PlayerManager.Instance.StorySkip5 = 1;
                    LevelManager.instance.GenerateLevel(LevelManager.instance.currentLevel);
                }
                else
                {
                    MainManager.instance.LoadingScreen(true);
                    MainManager.SwitchScene("Level");
                    LevelManager.instance.currentLevel = 61;
                }
                break;
            case StoryManager.StoryState.Chapter6:
                if (PlayerManager.Instance.StorySkip6 == 0)
                {
                    MainManager.instance.LoadingScreen(true);
                    PlayerManager.Instance.StorySkip6 = 1;
                    LevelManager.instance.GenerateLevel(LevelManager.instance.currentLevel);
                }
                else
                {
                    MainManager.instance.LoadingScreen(true);
                    MainManager.SwitchScene("Level");
                    LevelManager.instance.currentLevel = 91;
                }
                break;
            case StoryManager.StoryState.Chapter7:
                if (PlayerManager.Instance.StorySkip7 == 0)
                {
                    MainManager.instance.LoadingScreen(true);
                    PlayerManager.Instance.StorySkip7 = 1;
                    LevelManager.instance.GenerateLevel(LevelManager.instance.currentLevel);
                }
                else
                {
                    MainManager.instance.LoadingScreen(true);
                    MainManager.SwitchScene("Level");
                    LevelManager.instance.currentLevel = 121;
                }
                break;
            // The ending sets isStart to true, returns to the Level scene and restores the main
            // theme that CheckLevel stopped.
            case StoryManager.StoryState.End:
                MainManager.instance.LoadingScreen(true);
                GameManager.instance.isStart = true;
                MainManager.SwitchScene("Level");
                AudioManager.Instance.PlayBgm(AudioManager.Instance.mainTheme);
                break;
        }
    }
}
