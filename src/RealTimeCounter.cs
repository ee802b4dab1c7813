/*
 * Counts down a gift clock shown as minutes and seconds, starting from 19:59 less the time elapsed
 * since the moment RealTimeSystem has saved. Start and ResetClock both load the elapsed time and
 * then rebuild the clock, and ResetClock saves the current time first so the countdown restarts in
 * full. The static timer flag pauses the count whenever it is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class RealTimeCounter : RealTimeSystem {

    float currentHour;
    float currentMinutes;
    float currentSeconds;

    public static bool timer = true;

    public Text giftTime;

    #region Monobehavior

    void Start()
    {
        CheckTime();
        ResetValues();
    }

    void Update()
    {
        Tick();
    }

    #endregion

    #region Function

    void Tick()
    {
        if(timer)
        {
            currentSeconds -= Time.deltaTime;
        }
        UpdateTime();
        UpdateUI();
    }

    void UpdateTime()
    {
        // A unit rolls over only once seconds fall below -0.1; at zero minutes and zero hours the
        // timer flag turns off and the count stops there.
        if(currentSeconds < -0.1)
        {
            if (currentMinutes <= 0)
            {
                if (currentHour > 0)
                {
                    currentHour -= 1;
                    currentMinutes = 59;
                    currentSeconds = 59;
                }
                else
                {
                    timer = false;
                }
            }
            else if (currentMinutes > 0)
            {
                currentMinutes -= 1;
                currentSeconds = 59;
            }
        }
    }

    void UpdateUI()
    {
        // Hours are not shown, only minutes and seconds.
        giftTime.text = "FREE GIFT in " + string.Format("{0:00}:{1:00}", currentMinutes, currentSeconds);
    }

    public void ResetClock()
    {
        SaveTime();
        CheckTime();
        ResetValues();
        UpdateUI();
        timer = true;
    }

    void ResetValues()
    {
        currentHour = 0;
        currentMinutes = 19;
        currentSeconds = 59;

        // Subtracts the elapsed time: its whole minutes from the minutes and the seconds past them
        // from the seconds, e.g. 90 s elapsed gives 18:29. Hours go below 0 from an hour on.
        currentHour = currentHour - hours;
        currentMinutes = currentMinutes - (int)minutes;
        currentSeconds = currentSeconds - seconds % 60;

        // An elapsed time of 20 minutes or more, e.g. 25 giving 19 - 25 = -6, pins the clock at
        // 00:00 and stops the timer.
        if (currentMinutes < 0)
        {
            currentMinutes = 0;
            currentSeconds = 0;
            timer = false;
        }

        if (currentHour < 0)
        {
            currentHour = 0;
        }
    }

    #endregion
}
