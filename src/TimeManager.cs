/*
 * Runs a per-second countdown and refreshes the gameplay HUD every frame. While the timer is
 * started and not paused, frozen, showing a hint or in wrath mode, tick drains by frame time. When
 * tick reaches zero, seconds drops by one and tick refills to 1, and the timer stops once seconds
 * hits 0. CheckTime stops a running timer and grants a time reward.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour {

    private static TimeManager timeManager;

    public int seconds;
    private bool startTimer;
    private bool freezeTime;
    /// <summary>
    /// tick is the time left in the current second.
    /// </summary>
    private float tick = 1f;

    public bool FreezeTime { get { return freezeTime; } set { freezeTime = value; } }
    public bool StartTimer { get { return startTimer; } set { startTimer = value; } }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        ClockTick();
        // The HUD refresh runs every frame, whether or not the timer is counting.
        GamePlay._instance.UpdateHUD();
    }

    void ClockTick()
    {
        if (startTimer && !GameManager.instance.isPaused && !freezeTime && HintController.Instance.ISHINT == false && Wrath.Instance.WRATHMODE == false)
        {
            if(tick > 0)
            {
                tick -= Time.deltaTime;
            }
            else
            {
                CountDown();
            }
        }
    }

    void CountDown()
    {
        if(seconds > 0)
        {
            seconds--;
            // At zero the timer stops and tick is not refilled, so the countdown ends there.
            if (seconds == 0)
            {
                startTimer = false;
            }
            else
            {
                tick = 1f;
            }
        }        
    }

    /// <summary>
    /// The reward is given only while the timer is still running, meaning time had not run out.
    /// </summary>
    public void CheckTime()
    {
        if(startTimer)
        {
            startTimer = false;
            StarManager.Instance.TimeReward = 1;

        }
    }

    public static TimeManager Instance
    {
        get
        {
            if (timeManager == null)
            {
                timeManager = FindObjectOfType<TimeManager>();
            }


            return timeManager;
        }

    }



}
