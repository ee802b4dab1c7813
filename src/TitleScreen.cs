/*
 * Drives the logo, title and settings screens at startup. Awake starts a coroutine that tests the
 * network and stores the result in internetOn, and in the Logo state sets a 2 second timer. Update
 * then waits for that timer and decides when to load the Title scene from IcloudSettings,
 * internetOn and ICloudHandler.cloudSynced. The public methods are button handlers. They route
 * play into the Story or Level scene, toggle settings, start the ad-removal purchase, ask for a
 * rating, reset saved data or fill in a fully unlocked save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleScreen : MonoBehaviour
{

	private static TitleScreen titleScreen;
	public enum IntroState
	{
		Logo,
		Title,
		Story,
		Interaction
	}

	float timeRemaining;
	/// <summary>
	/// Stays false until the connection coroutine reports success, so any read before then treats
	/// the device as offline.
	/// </summary>
	bool internetOn;


	public IntroState currentIntro;

	public bool title;
	public bool logo;
	public bool story;

	public GameObject menu, settings, removeAds, syncSreen;
    public Animator TitleAnim;

	public bool tapped;

	/// <summary>
	/// Lazily finds the scene's TitleScreen with FindObjectOfType and caches it in titleScreen.
	/// Returns null if none exists.
	/// </summary>
	public static TitleScreen instance
	{
		get
		{
			if (titleScreen == null)
			{
				titleScreen = GameObject.FindObjectOfType<TitleScreen>();
			}
			return titleScreen;
		}
	}

    void Awake()
    {
        StartCoroutine(checkInternetConnection((isConnected) => {
            if (isConnected)
            {
                internetOn = true;
            }
            else
            {
                internetOn = false;
            }
        }));
       
		GameManager.instance.isStart = true;

		switch (currentIntro)
		{
			case IntroState.Logo:
				timeRemaining = 2f;
				break;
			case IntroState.Title:
				break;
			case IntroState.Story:
				break;
		}

	}
	void Start()
	{
		if(PlayerManager.Instance.RemoveAds == 1)
        {
			if (currentIntro != IntroState.Logo)
				removeAds.SetActive(false);
        }
	}

	void Update()
	{
		timeRemaining -= Time.deltaTime;

		// Once the timer passes zero, this block runs every frame while still in Logo. With
		// IcloudSettings 0 and a connection, the switch to Title is retried each frame until
		// ICloudHandler.cloudSynced is true. Offline, or with IcloudSettings nonzero, it switches
		// at once.
		if (timeRemaining <= 0f && currentIntro == IntroState.Logo)
		{
            MainManager.instance.LoadingScreen(true);
            if (PlayerManager.Instance.IcloudSettings == 0)
            {
                if (internetOn == true)
                {
                    if (ICloudHandler.cloudSynced == true)
					{
                        MainManager.SwitchScene("Title");
						
					}
                }
                else
                {
                    MainManager.SwitchScene("Title");
                }
            }
            else
             {
                MainManager.SwitchScene("Title");
            }
        }


		if (!title && !logo)
			InputButton();
	}

    /// <summary>
    /// Reports through the callback whether a web request to a fixed address finished without an
    /// error, then disposes of the request.
    /// </summary>
    IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
        www.Dispose();
    }
    /// <summary>
    /// Any touch ending this frame generates level 1. Several touches ending together call it once
    /// per touch.
    /// </summary>
    void InputButton()
	{
		foreach (Touch touch in Input.touches)
		{
			switch (touch.phase)
			{
				case TouchPhase.Ended:
					LevelManager.instance.GenerateLevel(1);
					break;
			}
		}
	}

	/// <summary>
	/// A player with no levels unlocked is sent to the Story scene with CurrentStory set to
	/// Nothing, which is the state Story.CheckLevel needs at level 0 to begin the intro. Everyone
	/// else goes straight to the Level scene.
	/// </summary>
	public void PlayGame()
	{
        if (PlayerManager.Instance.LevelsUnlocked == 0)
        {
            StoryManager.instance.CurrentStory = StoryManager.StoryState.Nothing;
            MainManager.instance.LoadingScreen(true);
            MainManager.SwitchScene("Story");
        }
        else
            MainManager.SwitchScene("Level");
       

    }

	public void CheckLevel()
	{
        if (PlayerManager.Instance.LevelsUnlocked == 0)
        {
            StoryManager.instance.CurrentStory = StoryManager.StoryState.Nothing;
            MainManager.instance.LoadingScreen(true);
            MainManager.SwitchScene("Story");
        }
        else
            MainManager.SwitchScene("Level");
		

	}
    /// <summary>
    /// isSettings true closes the open settings panel and shows the menu. False opens settings.
    /// Each direction has its own click sound and sets the Settings animator flag.
    /// </summary>
    public void Settings(bool isSettings)
    {
        if(isSettings)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click1);
            TitleAnim.SetBool("Settings", false);
            settings.SetActive(false);
            menu.SetActive(true);
        }
        else
        {
		   AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2);
		   TitleAnim.SetBool("Settings", true);
		   settings.SetActive(true);
		   menu.SetActive(false);
        }
    }

	/// <summary>
	/// Does nothing once RemoveAds is 1. Otherwise it shows the processing screen, starts the
	/// purchase and logs the attempt.
	/// </summary>
	public void RemoveAds()
	{
        if (PlayerManager.Instance.RemoveAds == 0)
        {
            MainManager.instance.ProcessingScreen(true);
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2);
            InAppManager.buyItem(InAppManager.m_products[14]);
            GameData.instance.PurchaseAttempts("REMOVE_ADS", "Attempted");
        }
       
	}
	public void Rate()
	{
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2);
        NPBinding.Utility.RateMyApp.AskForReviewNow();
        
    }

	/// <summary>
	/// Clears scheduled notifications, all PlayerPrefs and the cloud data, then sets LevelsUnlocked
	/// to 0 and returns to the menu with the settings panel closed.
	/// </summary>
	public void Reset()
	{
        NotificationManager.Instance.CancelAllNotification();
        PlayerPrefs.DeleteAll();
        ICloudHandler.ClearData();
	   settings.gameObject.SetActive(false);
	   menu.gameObject.SetActive(true);
		PlayerManager.Instance.LevelsUnlocked = 0;
		
		settings.gameObject.SetActive(false);
       
		menu.gameObject.SetActive(true);
		AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2);
     
       
	    TitleAnim.SetBool("Settings", false);
        settings.gameObject.SetActive(false);
        menu.gameObject.SetActive(true);
    }

    /// <summary>
    /// Writes a save with 150 levels unlocked, full battery and 10 of each power-up. Sticker counts
    /// and show flags are set to 0, tutorial and story flags are marked as seen, and notifications
    /// are permitted. Settings is then closed.
    /// </summary>
    public void Unlock()
    {

		PlayerManager.Instance.LevelsUnlocked = 150;
		PlayerManager.Instance.BatteryLife = 100f;

		PlayerManager.Instance.ReverseCount = 10;
		PlayerManager.Instance.HintCount = 10;
		PlayerManager.Instance.WrathCount = 10;

		PlayerManager.Instance.HouseStickerCount = 0;
		PlayerManager.Instance.JapanStickerCount = 0;
		PlayerManager.Instance.PyramidStickerCount = 0;
		PlayerManager.Instance.GreatWallStickerCount = 0;
		PlayerManager.Instance.BigBenStickerCount = 0;
		PlayerManager.Instance.TajMahalStickerCount = 0;
		PlayerManager.Instance.SOLStickerCount = 0;
		PlayerManager.Instance.StickerTutorial = 1;

		PlayerManager.Instance.HouseStickersShow = 0;
		PlayerManager.Instance.JapanStickersShow = 0;
		PlayerManager.Instance.PyramidStickersShow = 0;
		PlayerManager.Instance.GreatWallStickersShow = 0;
		PlayerManager.Instance.BigBenStickersShow = 0;
		PlayerManager.Instance.TajMahalStickersShow = 0;
		PlayerManager.Instance.SOLStickersShow = 0;

		PlayerManager.Instance.BatteryTutorial = 1;


		PlayerManager.Instance.StorySkip1 = 1;
		PlayerManager.Instance.StorySkip2 = 1;
		PlayerManager.Instance.StorySkip3 = 1;
		PlayerManager.Instance.StorySkip4 = 1;
		PlayerManager.Instance.StorySkip5 = 1;
		PlayerManager.Instance.StorySkip6 = 1;
		PlayerManager.Instance.StorySkip7 = 1;
		PlayerManager.Instance.StorySkip8 = 1;
		PlayerManager.Instance.NotificationPermission = 1;


		// With LevelsUnlocked just set to 150, all three thresholds pass, so reverse, hint and
		// wrath are all unlocked.
		if (PlayerManager.Instance.LevelsUnlocked > 4)
			PlayerManager.Instance.UnlockReverse = 1;
		if (PlayerManager.Instance.LevelsUnlocked > 8)
			PlayerManager.Instance.UnlockHint = 1;
		if (PlayerManager.Instance.LevelsUnlocked > 11)
			PlayerManager.Instance.UnlockWrath = 1;

		// The bound is inclusive, so with 150 unlocked it writes the four reward keys for levels 0
		// through 150, 151 levels in all.
		for (int i = 0; i <= PlayerManager.Instance.LevelsUnlocked; i++)
        {
			PlayerPrefs.SetInt("Level" + i + "LevelReward", 0);
			PlayerPrefs.SetInt("Level" + i + "MoveReward", 0);
			PlayerPrefs.SetInt("Level" + i + "TimeReward", 0);
			PlayerPrefs.SetInt("Level" + i + "Sticker", 0);
		}
		PlayerManager.Instance.LevelAnim = PlayerManager.Instance.LevelsUnlocked;
		AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2);


		TitleAnim.SetBool("Settings", false);
		settings.gameObject.SetActive(false);
		menu.gameObject.SetActive(true);
	}
}
