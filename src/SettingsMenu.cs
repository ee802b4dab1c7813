/*
 * Drives the settings panel. On load it copies the saved on/off values from PlayerManager into the
 * toggles. After that, each toggle handler plays a click, writes the new value back and applies it
 * through the audio, cloud or notification managers. Saved values use 0 for on and 1 for off. The
 * isStart flag is raised only while Awake copies values in, and it keeps the handlers from acting
 * on those changes. Other handlers open and close the credits and language panels with matching
 * Animator bools, and mark the active language button as not interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    public Toggle Sound;                               //Sound Toggle
    public Toggle Music;                               //Music Toggle
    public Toggle Vibrate;                             //Vibration Toggle
    public Toggle iCloud;                              //iCloud Toggle
    public Toggle Notification;                             //Notification Toggle
    public GameObject CreditsMenu;                     //Panel for credits
    public GameObject Settings;                      //Panel for setting
    public GameObject LanguageScreen;                  //Panel for language
    public Animator titleScreen;                       //Settings anim

    public Button[] LanguageButton;                     //Language Button

    /// <summary>
    /// True only during the CheckSettings call in Awake; all five OnAndOff handlers skip both of
    /// their branches while it is set.
    /// </summary>
    bool isStart;                                      //check if start
    /// <summary>
    /// Index into LanguageButton of the active language, filled by CheckLanguage; it starts at 0.
    /// </summary>
    int language;                                      //Language Int

    void Awake()
    {
        // Assigning Toggle.isOn raises onValueChanged when the value changes, so any handler
        // hooked to a toggle would run during CheckSettings. Raising isStart first makes those
        // calls do nothing, and lowering it afterwards lets real taps through.
        isStart = true;
        CheckSettings();
        isStart = false;
        // When the story has reached End, the credits open at once; the story state and EndStory
        // are then reset so the credits do not reopen on the next load.
        if (StoryManager.instance.CurrentStory == StoryManager.StoryState.End)
        {
            titleScreen.SetBool("Credits", true);
            CreditsMenu.SetActive(true);
            StoryManager.instance.CurrentStory = StoryManager.StoryState.Nothing;
            PlayerManager.Instance.EndStory = 0;
        }
    }

    private void Start()
    {
        CheckLanguage();
    }

    /// <summary>
    /// The click clip reflects the new state: click2 for on, click1 for off. Example: turning Sound
    /// on stores 0 and unmutes effects, and turning it off stores 1 and mutes them; Music follows
    /// the same pattern for background music.
    /// </summary>
    public void SoundOnAndOFF()
    {
        if (Sound.isOn && !isStart)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1f);
            PlayerManager.Instance.SoundSettings = 0;
            AudioManager.Instance.MuteSFX(false);
        }
        else if (!Sound.isOn && !isStart)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click1, 1f);
            PlayerManager.Instance.SoundSettings = 1;
            AudioManager.Instance.MuteSFX(true);
        }
    }
    public void MusicOnAndOFF()
    {
        if (Music.isOn && !isStart)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1f);
            PlayerManager.Instance.MusicSettings = 0;
            AudioManager.Instance.MuteBGM(false);
        }
        else if (!Music.isOn && !isStart)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click1, 1f);
            PlayerManager.Instance.MusicSettings = 1;
            AudioManager.Instance.MuteBGM(true);
        }
    }
    /// <summary>
    /// Only the value is stored here; nothing in this method applies vibration.
    /// </summary>
    public void VibrationOnAndOff()
    {
        if (Vibrate.isOn && !isStart)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1f);
            PlayerManager.Instance.VibrationSettings = 0;
        }
        else if (!Vibrate.isOn && !isStart)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click1, 1f);
            PlayerManager.Instance.VibrationSettings = 1;
        }
    }
    public void ICloudOnAndOff()
    {
        if (iCloud.isOn && !isStart)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1f);
            PlayerManager.Instance.IcloudSettings = 0;
            // Cloud services are set up at most once from here: while cloudInit is still false,
            // turning the toggle on initialises them and shows the sync screen on TitleScreen.
            if (!ICloudHandler.cloudInit)
            {
                NPBinding.CloudServices.Initialise();
                TitleScreen.instance.syncSreen.SetActive(true);             
            }
        }
        else if (!iCloud.isOn && !isStart)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click1, 1f);
            PlayerManager.Instance.IcloudSettings = 1;
        }
    }
    public void NotificationOnAndOff()
    {
        if (Notification.isOn && !isStart)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1f);
            PlayerManager.Instance.NotificationSettings = 0;
        }
        else if (!Notification.isOn && !isStart)
        {
            // Turning notifications off also cancels every scheduled notification; turning them
            // back on only stores 0 and schedules nothing here.
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click1, 1f);
            PlayerManager.Instance.NotificationSettings = 1;
            NotificationManager.Instance.CancelAllNotification();
        }
    }
    /// <summary>
    /// Keeps the credits panel's active state and the Animator's Credits bool in step.
    /// </summary>
    public void CreditsOnOff(bool Open)
    {
        if (Open)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1f);
            CreditsMenu.SetActive(true);
            titleScreen.SetBool("Credits", true);
        }
        else
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click1, 1f);
            CreditsMenu.SetActive(false);
            titleScreen.SetBool("Credits", false);
        }
    }
    /// <summary>
    /// Swaps the settings and language panels so that only one is active at a time, and sets the
    /// Language bool to match.
    /// </summary>
    public void LanguagesOnOff(bool Open)
    {
        if (Open)
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1f);
            Settings.SetActive(false);
            LanguageScreen.SetActive(true);
            titleScreen.SetBool("Language", true);
        }
        else
        {
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click1, 1f);
            LanguageScreen.SetActive(false);
            Settings.SetActive(true);
            titleScreen.SetBool("Language", false);
        }
    }
    /// <summary>
    /// Marks only the chosen button as not interactable and all others as interactable; it leaves
    /// the language field and the localization untouched. An index outside the array leaves every
    /// button interactable.
    /// </summary>
    public void LanguageButtonClick(int languageOrder)
    {
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1f);
        for (int i = 0; i < LanguageButton.Length; i++)
        {
            if(i == languageOrder) {
                LanguageButton[i].interactable = false;         
            }
            else {
                LanguageButton[i].interactable = true;
            }
        }

    }
    /// <summary>
    /// Runs in Start and maps the localization's current language name to a button index, so the
    /// strings here must match those names exactly. Example: "Japanese" gives 3, so
    /// LanguageButton[3] is disabled and the rest are enabled.
    /// </summary>
    void CheckLanguage()
    {
        switch (Lean.Localization.LeanLocalization.CurrentLanguage)
        {
            case "English":
                language = 0;
                break;
            case "Chinese(Simplified)":
                language = 1;
                break;
            case "Chinese(Traditional)":
                language = 2;
                break;
            case "Japanese":
                language = 3;
                break;
            case "Spanish":
                language = 4;
                break;
            case "German":
                language = 5;
                break;
            case "French":
                language = 6;
                break;
            case "Italian":
                language = 7;
                break;
            case "Korean":
                language = 8;
                break;
            case "Portugese":
                language = 9;
                break;
            case "Russian":
                language = 10;
                break;
            case "Turkish":
                language = 11;
                break;
            // An unknown name leaves language unchanged, which is 0 on the first call, so the
            // first button is the one disabled.
            default:
                break;
        }
        for (int i = 0; i < LanguageButton.Length; i++)
        {
            if (i == language)
            {
                LanguageButton[i].interactable = false;
            }
            else
            {
                LanguageButton[i].interactable = true;
            }
        }
    }
    /// <summary>
    /// Restore and Achievements only play a click and pass straight on to InAppManager and
    /// SocialManager.
    /// </summary>
    public void Restore()
    {
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1f);
        InAppManager.RestorePurchase();
    }
    public void Achievements()
    {
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1f);
        SocialManager.instance.ShowAchievement();
    }
    /// <summary>
    /// Copies each saved value into its toggle, with 0 meaning on and any other value off; it must
    /// run with isStart raised, as it does in Awake.
    /// </summary>
    void CheckSettings()
    {
        if(PlayerManager.Instance.SoundSettings == 0)
        {
            Sound.isOn = true;
        }
        else
        {
            Sound.isOn = false;
        }
        if (PlayerManager.Instance.MusicSettings == 0)
        {
            Music.isOn = true;
        }
        else
        {
            Music.isOn = false;
        }
        if (PlayerManager.Instance.VibrationSettings == 0)
        {
            Vibrate.isOn = true;
        }
        else
        {
            Vibrate.isOn = false;
        }
        if (PlayerManager.Instance.IcloudSettings == 0)
        {
            iCloud.isOn = true;
        }
        else
        {
            iCloud.isOn = false;
        }
        if(PlayerManager.Instance.NotificationSettings == 0)
        {
            Notification.isOn = true;
        }
        else
        {
            Notification.isOn = false;
        }
    }
}
