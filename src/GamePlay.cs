/*
 * Runs the in-level HUD: it shows the moves, time and power-up counts, decides when the undo, hint
 * and wrath buttons can be pressed, runs the scripted tutorials on levels 1, 5, 9 and 12, and
 * handles win, lose, retry, home and next-level transitions. Awake sets the shared static
 * _instance. Start fills the HUD and may start a tutorial, and EnableUI runs 1.2 s later to set
 * the enableUI flag that most handlers need. Tutorials move forward through SkipTutorial, whose
 * coroutines switch Time.timeScale and input; the matching power-up button then ends the tutorial.
 * A win goes GameOver, then GetStar, CheckStar and SetStickers, then RewardOn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePlay : HudManager
{
    /* INSPECTOR REFERENCES */

    public GameObject levelSelect; //Exit canvas
	public GameObject Win; //OverallReward canvas
	public GameObject Lose; //Level lose menu
	public GameObject GameOverScreen; //Gameover panel
	public GameObject gamePlayScreen; //gameplay canvas
	
	public GameObject retry;
	public GameObject board;
	public GameObject powerUpButtons;
	public GameObject MovesBadge;
	public GameObject TimeBadge;
	public GameObject stickerBadge;
	public GameObject Level1Tutorial;
	public GameObject Level5Tutorial;
	public GameObject Level5Gesture;
	public GameObject Level9Tutorial;
	public GameObject Level12Tutorial;
	public GameObject Level12Gesture;
	public GameObject touchPad;
	
	private Animator pauseAnim; //for the exit canvas
	private Animator gameOverAnim; //for the reward canvas
	private Animator playButtonAnim;



	public Text Moves; //to update number of moves done
	public Text time; //to update the time taken
	public Text Stickers;

	public Text undoBadgeText; //to show the no. of undo left
	public Text hintBadgeText; //to show the no. of hint left
	public Text wrathBadgeText; //to show the no. of wrath left

	public GameObject[] Stars; //stars earned
	public Image Sticker;
	public Image boardImage_b;
	public bool isTutorial;
	Scene currentScene;
	
	/// <summary>
	/// Overwritten by each Awake, so it points at the most recently awakened GamePlay; this class
	/// never clears it.
	/// </summary>
	public static GamePlay _instance;

	//variables
	public Button Undo;
	public Button hint;
	public Button wrath;
	public Button retryButton;

	/// <summary>
	/// Only read here, by CheckPowerUpButtons, to decide whether the wrath button is interactable.
	/// </summary>
	public bool isEnenmyactive;
	/// <summary>
	/// Set true by UndoButton and not reset in this class; while true, CheckPowerUpButtons leaves
	/// Undo non-interactable even when moves exist.
	/// </summary>
	public bool isUndo;
	public bool isMoved;
	public bool isUndoTutorial;
	public GameObject undoBagde, hintBadge, wrathBdage;
	public GameObject HintImage, UndoImage, WrathImage;

	public GameObject stickerText;
	public GameObject Level9Gesture;

	
    public GameObject Level12Gesture2;
    /// <summary>
    /// Number of SkipTutorial taps still expected: CheckTutorial sets 2 on level 1 (board intro,
    /// then moves/time) and 1 on levels 5, 9 and 12; once it reaches 0, further taps only play the
    /// click sound.
    /// </summary>
    int tutorialCount = 0;
	public Animator powerUpAnim;
	
    /* INTERNAL VARIABLES */
		bool enableUI = false;

	void Awake()
	{
		_instance = this;
        isUndoTutorial = true;
        GameOverScreen.SetActive(false);
		currentScene = SceneManager.GetActiveScene();
		// Level 0 hides the gameplay canvas; GameOver and GetStar also skip their work for level
		// 0.
		if (LevelManager.instance.currentLevel == 0)
		{
			gamePlayScreen.SetActive(false);
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Only a scene named exactly "GamePlay" generates level items; any other scene name is
		// treated as a tutorial scene.
		if(currentScene.name == "GamePlay")
		{
			DeserializedLevelsLoader Dl = new DeserializedLevelsLoader(); 
			Dl.generateItems(LevelManager.instance.currentLevel);
			isTutorial = false;
		}
		else
		{
			isTutorial = true;
		}
		
		playButtonAnim = gamePlayScreen.GetComponent<Animator>();
		Moves.text = MovesManager.Instance.totalMoves.ToString();  //To set initial value of no. of moves
		time.text = TimeManager.Instance.seconds.ToString(); //To set initial value of time
        // With no levels unlocked, the exit canvas is hidden.
        if (PlayerManager.Instance.LevelsUnlocked == 0)
		{
			levelSelect.SetActive(false);
		}
		UpdateStickers();
		
        // Level 1 always gets its tutorial; levels 5, 9 and 12 only while the matching power-up
        // (reverse, hint, wrath) is still locked (flag 0), so replays after unlocking skip the
        // intro.
        if(LevelManager.instance.currentLevel == 1 || (LevelManager.instance.currentLevel == 9 && PlayerManager.Instance.UnlockHint == 0) || (LevelManager.instance.currentLevel == 5 && PlayerManager.Instance.UnlockReverse == 0) || (LevelManager.instance.currentLevel == 12 && PlayerManager.Instance.UnlockWrath == 0))
        {
            // A coroutine runs synchronously up to its first yield, so all of CheckTutorial's
            // setup happens here inside Start; the 1.5 s wait only delays the coroutine's end.
            StartCoroutine(CheckTutorial(1.5f));
        }

		// Shows the images of power-ups already unlocked; during tutorials UnlockPowerUps reveals
		// them later.
		EnablePowerUpButtons();
		
        // Invoked by method name as a string, so renaming EnableUI breaks this call without a
        // compile error.
        Invoke("EnableUI", 1.2f);

		// SoundSettings value 1 means audio starts muted.
		if(PlayerManager.Instance.SoundSettings == 1)
		AudioManager.Instance.SetAudioMute();
    }

	/// <summary>
	/// Sets the flag first, because CheckPowerUpButtons returns early while enableUI is false.
	/// </summary>
	void EnableUI()
	{
		enableUI = true;
		CheckPowerUpButtons();

	}

	/// <summary>
	/// Shakes the power-up panel once when Totalmoves hits exactly 0, then, while Totalmoves is
	/// negative, on every move count divisible by 3 (for example movesMade 3, 6, 9).
	/// </summary>
	public void CheckPowerUpAnim(int Totalmoves, int movesMade)
	{
		if(Totalmoves == 0)
		powerUpAnim.SetTrigger("Shake");

		if(movesMade % 3 == 0 && Totalmoves < 0)
        powerUpAnim.SetTrigger("Shake");
			
	}

    /// <summary>
    /// Per-level tutorial setup: disables input, shows that level's tutorial panel and the
    /// touchPad, hides the exit canvas and retry, and sets tutorialCount. Level 1 also hides the
    /// badges, the board image and the power-up buttons, which SkipTutorial and MovesTutorial bring
    /// back step by step.
    /// </summary>
    IEnumerator CheckTutorial(float waitTime)
    {
        if (LevelManager.instance.currentLevel == 1)
        {
            InputManager.Instance.inputDisable = true;
            MovesBadge.SetActive(false);
			boardImage_b.enabled = false;
            TimeBadge.SetActive(false);
            stickerBadge.SetActive(false);
			powerUpButtons.SetActive(false);
			levelSelect.SetActive(false);
			
			retry.SetActive(false);
			
            Level1Tutorial.SetActive(true);
            touchPad.SetActive(true);
            tutorialCount = 2;
        }
        if (LevelManager.instance.currentLevel == 5)
        {
            InputManager.Instance.inputDisable = true;
            Level5Tutorial.SetActive(true);
			// Assigns rather than adds, so the player's reverse count becomes exactly 1, which the
			// tutorial tap on the undo button then spends; UpdateStickers makes the badge show it.
			PlayerManager.Instance.ReverseCount = 1;
			UpdateStickers();
			
			touchPad.SetActive(true);
			levelSelect.SetActive(false);
			retry.SetActive(false);
            tutorialCount = 1;
		}
        if (LevelManager.instance.currentLevel == 9)
        {
            InputManager.Instance.inputDisable = true;
            Level9Tutorial.SetActive(true);
			PlayerManager.Instance.HintCount = 1;
			UpdateStickers();

			touchPad.SetActive(true);
			levelSelect.SetActive(false);
			retry.SetActive(false);
            tutorialCount = 1;
        }
        if (LevelManager.instance.currentLevel == 12)
        {
            InputManager.Instance.inputDisable = true;
            Level12Tutorial.SetActive(true);
			PlayerManager.Instance.WrathCount = 1;
			UpdateStickers();

			touchPad.SetActive(true);
			levelSelect.SetActive(false);
			retry.SetActive(false);
            tutorialCount = 1;
        }
        yield return new WaitForSeconds(waitTime);


        StopCoroutine("CheckTutorial");
    }

	/// <summary>
	/// Keyed on LevelsUnlocked, not currentLevel: value 4 unlocks reverse, 8 hint and 11 wrath, and
	/// any other value changes nothing. It is called from the level 5, 9 and 12 tutorial steps, so
	/// a flag is only set when LevelsUnlocked has that exact value at that moment.
	/// </summary>
	public void UnlockPowerUps()
	{
		if(PlayerManager.Instance.LevelsUnlocked == 4)
		{
			PlayerManager.Instance.UnlockReverse = 1;
			UndoImage.SetActive(true);
		}
		else if(PlayerManager.Instance.LevelsUnlocked == 8)
		{
			PlayerManager.Instance.UnlockHint = 1;
			HintImage.SetActive(true);
		}
		else if(PlayerManager.Instance.LevelsUnlocked == 11)
		{
			PlayerManager.Instance.UnlockWrath = 1;
			WrathImage.SetActive(true);
		}
	}

	/// <summary>
	/// Only turns images on, never off, so a power-up shown earlier stays visible.
	/// </summary>
	public void EnablePowerUpButtons()
	{
		if(PlayerManager.Instance.UnlockReverse == 1)
		UndoImage.SetActive(true);

		if(PlayerManager.Instance.UnlockHint == 1)
		HintImage.SetActive(true);

		if(PlayerManager.Instance.UnlockWrath == 1)
		WrathImage.SetActive(true);

	}

	/// <summary>
	/// Recomputes the three buttons' interactable state from the current game state; it is a no-op
	/// until enableUI is set.
	/// </summary>
	public void CheckPowerUpButtons() //FUNCTION TO CHECK PowerUp BUTTONS
	{
		if(enableUI)
		{
			// On level 5, once the first move is made while reverse is still locked, UndoGesture
			// runs 0.4 s later (scaled time) to freeze the game and point at the undo button.
			if (LevelManager.instance.currentLevel == 5 && MovesManager.Instance.movesMade == 1 && PlayerManager.Instance.UnlockReverse == 0)
			{
				Invoke("UndoGesture", 0.4f);
				
				
			}


			// Undo needs at least one move and no undo already spent (isUndo); with zero moves it
			// is always disabled.
			if (MovesManager.Instance.movesMade > 0)
			{
				if(!isUndo)
				Undo.interactable = true; //ENABLES undo BUTTON
			}
			else
			{
				Undo.interactable = false;
			}
			//CHECKS WHETHER OR NOT TO ENABLE HINT BUTTON
			if (!HintController.Instance.ISHINT)
			{
				hint.interactable = true; //ENABLES HINT BUTTON
			}
			else
			{
				hint.interactable = false;
			}

			if (isEnenmyactive)
			{
				wrath.interactable = true; //ENABLES WRATH BUTTON
			}
			else
			{
				wrath.interactable = false;
			}	
		}
	}

	/// <summary>
	/// Shows each badge exactly when its button is interactable, so call it after
	/// CheckPowerUpButtons to keep the two in step.
	/// </summary>
	void CheckPowerUpBadge()
	{
		if (Undo.interactable)
		{
			undoBagde.SetActive(true);
		}
		else
		{
			undoBagde.SetActive(false);
		}
		if (hint.interactable)
		{
			hintBadge.SetActive(true);
		}
		else
		{
			hintBadge.SetActive(false);
		}
		// CHECK ENEMY
		if (wrath.interactable)
		{
			wrathBdage.SetActive(true);
		}
		else
		{
			wrathBdage.SetActive(false);
		}
	}

	public void EnablePowerUps(bool enable)
	{
		powerUpButtons.SetActive(enable);
	}
	
	/// <summary>
	/// Reads the counts from PlayerManager, so call it after any count change, such as the tutorial
	/// setting a count to 1 or a button spending one.
	/// </summary>
	public void UpdateStickers() //FUNCTION TO UPDATE THE UNDO, HINT AND WRATH IN BADGE in UI
	{
		undoBadgeText.text = PlayerManager.Instance.ReverseCount.ToString();
		hintBadgeText.text = PlayerManager.Instance.HintCount.ToString();
		wrathBadgeText.text = PlayerManager.Instance.WrathCount.ToString();
	}


	/// <summary>
	/// Ignored unless the UI is enabled, no shape is moving, the game isn't paused and input is
	/// allowed. With reverse left, it performs UndoSysytem.Undo, disables all three buttons, spends
	/// one and logs "GodsWatch"; with none left, it opens the shop only if ShopTutorial is 1.
	/// </summary>
	public void UndoButton() //FUNCTION FOR UNDO BUTTON
	{
        if(enableUI && !ShapeManager._instance.isMove && !GameManager.instance.isPaused && InputManager.Instance.input)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1.0f);
            if (PlayerManager.Instance.ReverseCount > 0)
            { 
                if (LevelManager.instance.currentLevel == 5)
                {
                    Level5Gesture.SetActive(false);
                    InputManager.Instance.inputDisable = false;
					
					// UndoGesture froze time with timeScale 0; without this reset, level 5 would
					// stay frozen after the tutorial undo.
					Time.timeScale = 1;
					
					levelSelect.SetActive(true);
					retry.SetActive(true);
                }
                UndoSysytem.Instance.Undo();
                Undo.interactable = false;
                hint.interactable = false;
				wrath.interactable = false;
                // Because isUndo is never cleared here, this permanently blocks
                // CheckPowerUpButtons from re-enabling undo for this GamePlay.
                isUndo = true; //disables undo to specific moves
                
				PlayerManager.Instance.ReverseCount --;
                GameData.instance.PowerupUsedInLevel(LevelManager.instance.currentLevel, "GodsWatch");
                UpdateStickers();
            }
            else
            {
                if (PlayerManager.Instance.ShopTutorial == 1)
                {
                    ShopMenu.Instance.shopMenu.SetActive(true);
                }
            }

        }

	}

	/// <summary>
	/// Same guards as undo, plus it is blocked while either level 12 wrath tutorial panel is up, so
	/// a hint cannot be spent during that tutorial. With a hint left, it only disables the buttons,
	/// spends one hint, logs "GodsEye" and refreshes the badges.
	/// </summary>
	public void HintButton()
	{
        if (enableUI && !Level12Gesture2.activeSelf && !Level12Tutorial.activeSelf && !ShapeManager._instance.isMove && !GameManager.instance.isPaused && InputManager.Instance.input)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1.0f);

                if (PlayerManager.Instance.HintCount > 0)
				{
                    // Ends the level 9 tutorial freeze that HintTutorial set (timeScale 0, input
                    // disabled) and brings back the exit canvas and retry.
                    if (LevelManager.instance.currentLevel == 9)
                    {
                        Level9Gesture.SetActive(false);
                        InputManager.Instance.inputDisable = false;
						
						Time.timeScale = 1;
						SocialManager.instance.ReportAchievement("ACHIEVEMENT_ID_HINT_TUTORIAL");
						levelSelect.SetActive(true);
						retry.SetActive(true);
						
                    }

                    Undo.interactable = false;
                    hint.interactable = false;
				    wrath.interactable = false;
					
				

					PlayerManager.Instance.HintCount--;
                    GameData.instance.PowerupUsedInLevel(LevelManager.instance.currentLevel, "GodsEye");
                    UpdateStickers();
            }
            else
            {
                if (PlayerManager.Instance.ShopTutorial == 1)
                {
                    ShopMenu.Instance.shopMenu.SetActive(true);
                }
            }
        }

    }

    /// <summary>
    /// Same guards and shop fallback as undo. With wrath left, it turns on wrath mode and disables
    /// all three buttons; WrathCount is read but not changed in this method.
    /// </summary>
    public void WrathButton()
	{
        if (enableUI && !ShapeManager._instance.isMove && !GameManager.instance.isPaused && InputManager.Instance.input)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1.0f);
            if (PlayerManager.Instance.WrathCount > 0)
			{
                // On level 12, restores time and input frozen by WrathTutorial and swaps the
                // button gesture for Level12Gesture, the next tutorial prompt.
                if (LevelManager.instance.currentLevel == 12)
                {
                    Time.timeScale = 1;
                    Level12Gesture2.SetActive(false);
                    InputManager.Instance.inputDisable = false;

                    Level12Gesture.SetActive(true);
					
					levelSelect.SetActive(true);
					retry.SetActive(true);
                }
                Wrath.Instance.EnableWrathMode(true);
                Undo.interactable = false;
                hint.interactable = false;
                wrath.interactable = false;
			}
            else
            {
                if (PlayerManager.Instance.ShopTutorial == 1)
                {
                    ShopMenu.Instance.shopMenu.SetActive(true);
                }
            }
        }
	}

    /// <summary>
    /// Advances the current tutorial one tap at a time. Level 1 takes two taps: the first triggers
    /// "Moves" and shows the board image; the second shows the moves and time badges, triggers
    /// "Time" and starts MovesTutorial. Levels 5, 9 and 12 take one tap, which closes the intro and
    /// starts that level's coroutine.
    /// </summary>
    public void SkipTutorial()
    {
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click1, 1.0f);

        if (LevelManager.instance.currentLevel == 1)
        {
            if (tutorialCount == 2)
            {
                tutorialCount--;
                Level1Tutorial.GetComponent<Animator>().SetTrigger("Moves");
				boardImage_b.enabled = true;
            }
            else if (tutorialCount == 1)
            {
                tutorialCount--;
				MovesBadge.SetActive(true);
                TimeBadge.SetActive(true);
				
                Level1Tutorial.GetComponent<Animator>().SetTrigger("Time");
				StartCoroutine(MovesTutorial());
               
            }
        }
        else if (LevelManager.instance.currentLevel == 5)
        {
            if (tutorialCount == 1)
            {
                tutorialCount--;
                Level5Tutorial.GetComponent<Animator>().SetTrigger("ClosePowerUpIntro");
                StartCoroutine(UndoTutorial());
            }
        }
        else if (LevelManager.instance.currentLevel == 9)
        {
            if (tutorialCount == 1)
            {
                tutorialCount--;
                Level9Tutorial.GetComponent<Animator>().SetTrigger("ClosePowerUpIntro");
				StartCoroutine(HintTutorial());
            }
        }
        else if (LevelManager.instance.currentLevel == 12)
        {
            if (tutorialCount == 1)
            {
                tutorialCount--;
                Level12Tutorial.GetComponent<Animator>().SetTrigger("ClosePowerUpIntro");
				StartCoroutine(WrathTutorial());
            }
        }


    }

    /// <summary>
    /// When totalMoves goes negative, the moves text keeps its last non-negative value (for example
    /// 0) while the time text keeps updating.
    /// </summary>
    public void UpdateHUD()
	{
		if(MovesManager.Instance.totalMoves >= 0)
		Moves.text = MovesManager.Instance.totalMoves.ToString();

		time.text = TimeManager.Instance.seconds.ToString();
		
	}

    public void PlayHouseAnim()
    {
        // Records the end of level progression before leaving for the story scene.
        GameData.instance.LevelProgressionEnd(LevelManager.instance.currentLevel);
        StartCoroutine(PlayStoryHouse());
    }

    /// <summary>
    /// Shows the loading screen and waits 0.2 s so it can appear before the switch to "Story".
    /// </summary>
    IEnumerator PlayStoryHouse()
    {
        MainManager.instance.LoadingScreen(true);
        yield return new WaitForSeconds(0.2f);
        MainManager.SwitchScene("Story");
    }

    /// <summary>
    /// Disabling retryButton first blocks a second tap from costing another life while the reload
    /// is under way.
    /// </summary>
    public void Reload(bool isWin)
	{
		if(enableUI)
		{
			retryButton.interactable = false;
			AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1.0f);
			LifeSystem.Instance.DecreaseLife();
			LevelManager.instance.ReloadLevel(isWin); //FUNCTION TO RELOAD THE SCENE
			GameData.instance.RetryPerLevel(LevelManager.instance.currentLevel);
			HintController.Instance.HintReset(true);
			PostProcessingController.Instance.CURRENTSTATE = PostProcessingController.PowerUpState.Reset;
		}
	}

	/// <summary>
	/// Switches to the "Level" scene, clears isContinue, and resets the hint and post-processing
	/// state before setting the main-menu game state.
	/// </summary>
	public void Home()
	{
		if(enableUI)
		{
			AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1.0f);
			MainManager.SwitchScene("Level"); 
			GameManager.instance.isContinue = false;
			HintController.Instance.HintReset(true);
			PostProcessingController.Instance.CURRENTSTATE = PostProcessingController.PowerUpState.Reset;
			GameManager.instance.SetGameState(GameManager.GameState.MainMenu);
		}
	}

	/// <summary>
	/// The argument reads inverted: true runs StopPauseOff (closes the menu and resumes), false
	/// runs StopPauseOn (opens it). pauseAnim is only assigned in the false branch, so a
	/// PauseGame(false) must come before the first PauseGame(true).
	/// </summary>
	public void PauseGame (bool isPaused)
	{
		if(isPaused)
		{
			StartCoroutine(StopPauseOff());
			
			
		}
		else
		{
			pauseAnim = levelSelect.GetComponent<Animator>();
			StartCoroutine(StopPauseOn());
			
		}
	}
	
	/// <summary>
	/// Does nothing on level 0. It marks the game paused and shows the game-over panel. A win
	/// records progression and XP, then GetStar runs the reward sequence; a loss records a retry,
	/// takes a life and reloads the level 0.3 s later.
	/// </summary>
	public void GameOver(bool isWin)
	{
		if(LevelManager.instance.currentLevel != 0)
		{
			GameManager.instance.isPaused = true;
			GameOverScreen.SetActive(true);

			// The reward animator sits on a parent of the Win canvas; RewardOn and RewardOff use
			// this reference.
			gameOverAnim = Win.GetComponentInParent<Animator>();
			if(isWin)
			{
				GameData.instance.LevelProgressionEnd(LevelManager.instance.currentLevel);
				PlayerManager.Instance.CheckLevelXP();

				StartCoroutine(GetStar());
			}
			else
			{
				GameData.instance.RetryPerLevel(LevelManager.instance.currentLevel);
				LifeSystem.Instance.DecreaseLife();
				StartCoroutine(GameOverOn());
			}
			
		}
	}
	
	public void Next()
	{
		// NextAnim runs up to its first yield right away, so its beam sound plays just before the
		// click below.
		StartCoroutine(NextAnim());
		AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1.0f);
	}

    /// <summary>
    /// Hides the game-over panel and triggers "Next" only on active cubes, then waits 0.6 s so the
    /// animation can play before the next level is generated with isContinue set.
    /// </summary>
    IEnumerator NextAnim()
    {
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.BeamTakeAway, 1.0f);
        GameOverScreen.SetActive(false);

        foreach (var item in ShapeManager._instance.CUBE_LIST)
        {
            if (item.activeSelf)
            {
                item.GetComponent<Animator>().SetTrigger("Next");
            }
        }
        yield return new WaitForSeconds(0.6f);

        GameManager.instance.isContinue = true;
        LevelManager.instance.GenerateNextLevel();
        HintController.Instance.HintReset(true);
        StopCoroutine(NextAnim());
    }

	/// <summary>
	/// GameManager.isPaused is set before the animation starts, so gameplay stops at once; the
	/// coroutine then waits the length of layer 0's current state.
	/// </summary>
	IEnumerator StopPauseOn()
	{
		
		GameManager.instance.isPaused = true;
		levelSelect.SetActive(true);
		pauseAnim.Play("PauseOn");
		yield return new WaitForSeconds(pauseAnim.GetCurrentAnimatorStateInfo(0).length);
		StopCoroutine(StopPauseOn());
	}

	/// <summary>
	/// Clears the animator's isPaused bool, waits for the state length and hides the menu;
	/// WaitToResume then clears GameManager.isPaused 0.5 s later, so input stays blocked briefly
	/// after the menu has gone.
	/// </summary>
	IEnumerator StopPauseOff()
	{
		pauseAnim.SetBool("isPaused", false);
		yield return new WaitForSeconds(pauseAnim.GetCurrentAnimatorStateInfo(0).length);
		StartCoroutine(WaitToResume());
		levelSelect.SetActive(false);
		StopCoroutine(StopPauseOff());
	}

	/// <summary>
	/// Timeline: beam sound, then 1.5 s later the volume is lowered, the photo sound plays, Win
	/// replaces the gameplay canvas and isReward starts the animation; 2 s after that the volume is
	/// restored, about 3.5 s in all.
	/// </summary>
	IEnumerator RewardOn()
	{
		AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.beamCast, 1.0f);
		yield return new WaitForSeconds(1.5f);
		AudioManager.Instance.MinimizeVolume();
		AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.photo, 1.0f);
		Win.SetActive(true);
		gamePlayScreen.SetActive(false);
		gameOverAnim.SetBool("isReward", true);
		yield return new WaitForSeconds(2);
		AudioManager.Instance.MaximizeVolume();
		StopCoroutine(RewardOn());
	}

	/// <summary>
	/// Reverses RewardOn: clears isReward, waits for the current state's length, then hides Win.
	/// </summary>
	IEnumerator RewardOff()
	{
		gameOverAnim.SetBool("isReward", false);
		yield return new WaitForSeconds(gameOverAnim.GetCurrentAnimatorStateInfo(0).length);
		Win.SetActive(false);
		StopCoroutine(RewardOff());
	}

	/// <summary>
	/// The 0.3 s delay lets the game-over panel show before ReloadLevel(true) runs.
	/// </summary>
	IEnumerator GameOverOn()
	{
		yield return new WaitForSeconds(0.30f);
		LevelManager.instance.ReloadLevel(true);
	}

	IEnumerator WaitToResume()
	{
		yield return new WaitForSeconds(0.5f);
		GameManager.instance.isPaused = false;
		StopCoroutine(WaitToResume());
	}

    /// <summary>
    /// Ends the level 1 tutorial 0.5 s after the last tap: brings back retry, hides the panel and
    /// touchPad, enables TutorialManager's animator and gives input back.
    /// </summary>
    IEnumerator MovesTutorial()
    {

        Time.timeScale = 1f;
        yield return new WaitForSeconds(0.5f);
       retry.SetActive(true);
        Level1Tutorial.SetActive(false);
        TutorialManager.Instance.anim.enabled = true;
		touchPad.SetActive(false);
		Time.timeScale = 1;
        InputManager.Instance.inputDisable = false;
        StopCoroutine(MovesTutorial());
    }

    /// <summary>
    /// Ends the level 5 intro: reveals the undo image, hides the panel and touchPad, restores input
    /// and reports the achievement. The undo prompt itself comes later, through UndoGesture after
    /// the first move.
    /// </summary>
    IEnumerator UndoTutorial()
    {
        Time.timeScale = 1f;
        yield return new WaitForSeconds(0.5f);
        UndoImage.SetActive(true);
        Level5Tutorial.SetActive(false);
		
		touchPad.SetActive(false);
        InputManager.Instance.inputDisable = false;
		SocialManager.instance.ReportAchievement("ACHIEVEMENT_ID_UNDO_TUTORIAL");
		
        StopCoroutine(UndoTutorial());
    }

    /// <summary>
    /// Freezes input and time and shows the gesture over the undo button; UndoButton on level 5
    /// clears this freeze. It also unlocks reverse when LevelsUnlocked is 4.
    /// </summary>
    void UndoGesture()
    {
        InputManager.Instance.inputDisable = true;
		
		UnlockPowerUps();
        Time.timeScale = 0f;
        Level5Gesture.SetActive(true);
    }

    /// <summary>
    /// timeScale is forced to 1 first because WaitForSeconds uses scaled time and would never
    /// finish at 0. After 0.5 s it freezes the game and shows the hint gesture; input stays
    /// disabled from CheckTutorial until HintButton restores it.
    /// </summary>
    IEnumerator HintTutorial()
    {
        Time.timeScale = 1f;
        yield return new WaitForSeconds(0.5f);
        Time.timeScale = 0f;
		
		UnlockPowerUps();
        Level9Tutorial.SetActive(false);
        Level9Gesture.SetActive(true);
		
		touchPad.SetActive(false);
        StopCoroutine(HintTutorial());
    }

    /// <summary>
    /// Same pattern as HintTutorial for wrath: wait 0.5 s at normal speed, freeze, unlock if
    /// LevelsUnlocked is 11, then swap the intro panel for the wrath button gesture.
    /// </summary>
    IEnumerator WrathTutorial()
    {
        Time.timeScale = 1f;
        yield return new WaitForSeconds(0.5f);
        Time.timeScale = 0f;

		UnlockPowerUps();
        Level12Tutorial.SetActive(false);
        Level12Gesture2.SetActive(true);

		touchPad.SetActive(false);
        StopCoroutine(HintTutorial());
    }

    /// <summary>
    /// After a 0.2 s delay, it unlocks nextLevel, moves the game to the GameOver/Idle state, lights
    /// the earned stars and may award a sticker, then starts the reward sequence.
    /// </summary>
    IEnumerator GetStar()
	{
		yield return new WaitForSeconds(0.2f);
		if(LevelManager.instance.currentLevel != 0)
		{
			LevelManager.instance.Unlock(LevelManager.instance.nextLevel); //UNLOCKS THE NEXT LEVEL
		}
		GameManager.instance.SetGameState(GameManager.GameState.GameOver, GameManager.GameOverState.Idle);
		
		if(LevelManager.instance.currentLevel != 0)
		{
		CheckStar();
		}
		StopCoroutine(GetStar());
        StartCoroutine(RewardOn());
    }

	/// <summary>
	/// Stars[0], [1] and [2] light for the level, move and time rewards of this play. A sticker is
	/// set when all three were earned now in StarManager, or all three are already recorded in
	/// PlayerManager; for example, a replay earning only the level star still shows the sticker if
	/// all three were recorded before.
	/// </summary>
	void CheckStar()
	{
		if(StarManager.Instance.LevelReward == 1)
		{
			Stars[0].gameObject.SetActive(true);
		}
		if(StarManager.Instance.MoveReward == 1)
		{
			Stars[1].gameObject.SetActive(true);
		}
		if(StarManager.Instance.TimeReward == 1)
		{
			Stars[2].gameObject.SetActive(true);
		}
        if((StarManager.Instance.LevelReward == 1 && StarManager.Instance.MoveReward == 1 && StarManager.Instance.TimeReward == 1) || 
			(PlayerManager.Instance.LevelReward == 1 && PlayerManager.Instance.MoveReward == 1 && PlayerManager.Instance.TimeReward == 1))
        {
			SetStickers(LevelManager.instance.currentLevel);
			GameData.instance.CheckSticker(LevelManager.instance.currentLevel);
        }
	}

    /// <summary>
    /// Picks a sprite sheet by level range and indexes it from the range start: level 12 uses
    /// Stickers_2 index 2, and level 119 uses Stickers_13 index 0. Ranges differ in size (19–24 has
    /// six entries), and levels outside 1–150 leave the sprite unchanged.
    /// </summary>
    void SetStickers(int level)
    {
		int sticker = PlayerPrefs.GetInt("Level" + level + "Sticker");
		stickerText.SetActive(false);
		if(level > 0 && level <= 9)
		{
			Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Stickers/Stickers_1");
			Sticker.sprite = sprites[level - 1];

			if(level == 1)
			{
				SocialManager.instance.ReportAchievement("ACHIEVEMENT_ID_FIRST_STICKER");
			}
		}
		else if(level > 9 && level <= 18)
		{
			Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Stickers/Stickers_2");
			Sticker.sprite = sprites[level - 10];
		}
		else if(level > 18  && level <= 24)
		{
			Sprite[] sprites = Resources.LoadAll<Sprite> ("Sprites/Stickers/Stickers_3");
			Sticker.sprite = sprites[level - 19];
		}
		else if(level > 24 && level <= 33  )
		{
			Sprite[] sprites = Resources.LoadAll<Sprite> ("Sprites/Stickers/Stickers_4");
			Sticker.sprite = sprites[level - 25];
		}
		else if(level > 33 && level <= 40 )
		{
			Sprite[] sprites = Resources.LoadAll<Sprite> ("Sprites/Stickers/Stickers_5");
			Sticker.sprite = sprites[level - 34];
		}
		else if(level > 40 && level <= 48 )
		{
			Sprite[] sprites = Resources.LoadAll<Sprite> ("Sprites/Stickers/Stickers_6");
			Sticker.sprite = sprites[level - 41];
		}
		else if(level > 48 && level <= 56)
		{
			Sprite[] sprites = Resources.LoadAll<Sprite> ("Sprites/Stickers/Stickers_7");
			Sticker.sprite = sprites[level - 49];
		}
		else if(level > 56 && level <= 60 )
		{
			Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Stickers/Stickers_8");
			Sticker.sprite = sprites[level - 57];
		}
        else if (level > 60 && level <= 69 )
        {
            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Stickers/Stickers_9");
            Sticker.sprite = sprites[level - 61];
        }
		else if (level > 69 && level <= 75 )
		{
			Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Stickers/Stickers_10");
			Sticker.sprite = sprites[level - 70];
		}
		else if(level > 75 && level <= 83 )
		{
			Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Stickers/Stickers_11");
			Sticker.sprite = sprites[level - 76];
		}
		else if(level > 83 && level <= 90 )
		{
			Sprite[] sprites = Resources.LoadAll<Sprite> ("Sprites/Stickers/Stickers_12");
			Sticker.sprite = sprites[level - 84];
		}else if(level > 90 && level <= 100  )
		{
			// Sheet numbers do not follow range order: 91–100 loads Stickers_14, while 119–120
			// loads Stickers_13.
			Sprite[] sprites = Resources.LoadAll<Sprite> ("Sprites/Stickers/Stickers_14");
			Sticker.sprite = sprites[level - 91];
		}
        else if (level > 100 && level <= 109)
        {
            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Stickers/Stickers_15");
            Sticker.sprite = sprites[level - 101];
        }
        else if (level > 109 && level <= 118 )
        {
            Sprite[] sprites = Resources.LoadAll<Sprite> ("Sprites/Stickers/Stickers_16");
            Sticker.sprite = sprites[level - 110];
        }
        else if (level > 118 && level <= 120 )
        {
            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Stickers/Stickers_13");
            Sticker.sprite = sprites[level - 119];
        }
        else if (level > 120 && level <= 128)
        {
            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Stickers/Stickers_17");
            Sticker.sprite = sprites[level - 121];
        }
        else if (level > 128 && level <= 134)
        {
            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Stickers/Stickers_18");
            Sticker.sprite = sprites[level - 129];
        }
        else if (level > 134 && level <= 142)
        {
            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Stickers/Stickers_19");
            Sticker.sprite = sprites[level - 135];
        }
        else if (level > 142 && level <= 150)
        {
            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Stickers/Stickers_20");
            Sticker.sprite = sprites[level - 143];
        }
    }

	/// <summary>
	/// Ignored until the UI is enabled; from 15 unlocked levels on, each call counts a retry and
	/// notifies AdManager, and below 15 nothing happens.
	/// </summary>
	public void CheckAd()
	{
		if(enableUI)
		{
			if (PlayerManager.Instance.LevelsUnlocked >= 15 )
			{
				PlayerManager.Instance.retryCount++;
				AdManager.Instance.OnRetryEnd();
			}
		}
	}
}
