/*
 * Owns two AudioSources added at runtime: one looping background-music source and one one-shot
 * effects source. It also holds the clip fields that other classes pass back into it. Awake
 * creates the sources and keeps the object across scenes, and Start applies the saved mute
 * settings from PlayerManager. Other classes switch tracks, play effects and mute each channel
 * through the public methods.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	#region "Singleton"
	private static AudioManager audioManager;

	public static AudioManager Instance
	{
		get
		{
			if (audioManager == null)
			{
				audioManager = FindObjectOfType<AudioManager>();
			}
			return audioManager;
		}
	}

	#endregion

	//Audio Sources
	public AudioClip mainTheme;
	public AudioClip windmill;
	public AudioClip egypt;
	public AudioClip greatwall;
	public AudioClip bigBen;
	public AudioClip tajMahal;
	public AudioClip sol;

    public AudioClip IntroSfx;
    public AudioClip Intro2Sfx;
    public AudioClip JapanSfx;
    public AudioClip EgyptSfx;
    public AudioClip ChinaSfx;
    public AudioClip LondonSfx;
    public AudioClip IndiaSfx;
    public AudioClip USAsfx;
    public AudioClip EndStory;

    public AudioClip clipMoving;

	public AudioClip clipDropping;

	public AudioClip clipJoining;

	public AudioClip Completion;

	public AudioClip clipStopping;

	public AudioClip shuffle;

	public AudioClip clipFire;

	public AudioClip send;

	public AudioClip photo;

	public AudioClip beamCast;

	public AudioClip BeamTakeAway;

	public AudioClip MummyAttack;

	public AudioClip PlatformMove;

	public AudioClip ZombieCube;

	public AudioClip ZombieMummy;

	public AudioClip KrakenAttack;

	public AudioClip KrakenCube;

	public AudioClip LeafDrop;

	public AudioClip undo;

	public AudioClip hint;

	public AudioClip wrath;

	public AudioClip reward1;

	public AudioClip reward2;

	public AudioClip scroll;

	public AudioClip click1;

	public AudioClip click2;

	/// <summary>
	/// Created in Awake; every method that plays, stops or mutes assumes Awake has already run.
	/// </summary>
	private AudioSource soundEfx, bgm;

	//We want this class to persist

	public void Awake()
	{
		DontDestroyOnLoad(this);
		bgm = gameObject.AddComponent<AudioSource> ();
		soundEfx = gameObject.AddComponent<AudioSource> ();
		// Lower priority values rank higher in Unity, so 50 makes music less likely to be culled
		// than the effects source at its default priority.
		bgm.priority = 50;
	}

	void Start()
	{
		// A setting of 0 means sound on; any other value mutes the channel.
		if (PlayerManager.Instance.MusicSettings == 0)
			MuteBGM (false);
		else
			MuteBGM (true);

		if (PlayerManager.Instance.SoundSettings == 0)
			MuteSFX (false);
		else
			MuteSFX (true);	
	}

	//Starts playing a BGM (seperate var from music)
	public void PlayBgm(AudioClip clip){
	
		// Restarts only when the source is stopped or the clip differs, so calling it repeatedly
		// with the same clip does not restart the track.
		if (!bgm.isPlaying || clip != bgm.clip) {
			bgm.clip = clip;
			bgm.loop = true;
			bgm.Play ();		
		}
	}

	public void ChangeMusic(AudioClip newMusic)
	{
		// Unlike PlayBgm, this leaves a stopped source with the same clip silent.
		if (bgm.clip != newMusic) 
		{
			bgm.clip = newMusic;

			bgm.loop = true;
			bgm.Play ();
		}
	}

	//Plays a sound
	public void PlaySoundEfx(AudioClip clip, float volume = 1f){
		// PlayOneShot lets clips overlap on the single effects source, so StopSoundefx silences
		// all of them at once.
		soundEfx.PlayOneShot (clip, volume);
	}

	public void StopSoundefx(){
		soundEfx.Stop ();
	}

	public void StopBgm()
	{
		bgm.Stop();
	}
		

	public void MinimizeVolume()
	{
		bgm.volume = 0.4f;
	}

	public void MaximizeVolume()
	{
		bgm.volume = 1f;
	}
	public void MuteSFX(bool mute)
	{
        if (mute)
        {
            soundEfx.mute = true;
        }
        else
        {
            soundEfx.mute = false;
        }
	}

	public void MuteBGM(bool mute)
	{
        if (mute)
        {
            bgm.mute = true;
        }
        else
        {
            bgm.mute = false;
        }
	}

    public void SetAudioMute()
    {
        // Mutes every active AudioSource whose object is not named AudioManager. This manager's
        // own sources are spared only if its object carries exactly that name.
        AudioSource[] audio = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        for (int i = 0; i < audio.Length; i++)
        {
            if (audio[i].gameObject.name != "AudioManager")
            {
                audio[i].mute = true;
            }
        }
    }
}
