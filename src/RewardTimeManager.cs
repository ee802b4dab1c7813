/*
 * Runs a six-hour cooldown for the free-gift button and keeps it across sessions through
 * PlayerManager, where GiftTimeNoted 0 means the gift is ready. With no window recorded, CheckTime
 * starts one from UnbiasedTime's clock, stores start and end as invariant-culture strings and sets
 * the flag to 1; with a window recorded, it reloads the times and either reopens the button or
 * resumes the countdown. Update turns the stored end into a millisecond counter, and
 * startCountdown lowers it by frame time and reopens the button at zero. Returning from pause
 * rechecks a recorded window.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class RewardTimeManager : MonoBehaviour
{

    #region Variable
    private static RewardTimeManager rewardTimeManager;

    public Button timerButton;
    public Text timeLabel;

    double tcounter;

    DateTime GiftStartTime;
    public DateTime GiftEndTime;
    TimeSpan WaitTime;
    DateTime currentTime;
    public GameObject TimeText, WatchAd;
    TimeSpan _remainingTime;
    string Timeformat;

    bool timerSet = false;
    bool countIsReady = false;
    bool isPause;
    #endregion


    #region Monobehavior
    void Start()
    {
        if (PlayerManager.Instance.GiftTimeNoted == 0)
        {
            timerButton.interactable = true;
            WatchAd.SetActive(true);
            TimeText.SetActive(false);
        }
        // WaitTime is set before CheckTime, whose new-window branch adds it to the start time.
        WaitTime = TimeSpan.FromHours(6);
        
        if(PlayerManager.Instance.GiftTimeNoted != 0)
        {
            CheckTime();
        }
    }
    #endregion


    #region Function

    public void CheckTime()
    {
        updateTime();
        if (PlayerManager.Instance.GiftTimeNoted == 0)
        {
            GiftStartTime = currentTime;
            // Stored with DateTime.ToString and read back with DateTime.Parse, both in the invariant
            // culture, so a change of device language keeps the stored times readable.
            PlayerManager.Instance.GiftStartTime = GiftStartTime.ToString(CultureInfo.InvariantCulture);
            GiftEndTime = GiftStartTime.Add(WaitTime);
            PlayerManager.Instance.GiftEndTime = GiftEndTime.ToString(CultureInfo.InvariantCulture);
            PlayerManager.Instance.GiftTimeNoted = 1;
            timerButton.interactable = false;
            WatchAd.SetActive(false);
            TimeText.SetActive(true);
            timerSet = true;
        }
        else
        {
            GiftStartTime = DateTime.Parse(PlayerManager.Instance.GiftStartTime, CultureInfo.InvariantCulture);
            GiftEndTime = DateTime.Parse(PlayerManager.Instance.GiftEndTime, CultureInfo.InvariantCulture);
            // A window already past its end reopens the button and clears the flag, so the next
            // CheckTime starts a fresh six hours.
            if (currentTime > GiftEndTime)
            {
                timerButton.interactable = true;
                WatchAd.SetActive(true);
                TimeText.SetActive(false);
                PlayerManager.Instance.GiftTimeNoted = 0;
            }
            else
            {
                timerButton.interactable = false;
                WatchAd.SetActive(false);
                TimeText.SetActive(true);
                timerSet = true;
            }
        }
    }

    private void updateTime()
    {
        currentTime = UnbiasedTime.Instance.Now();
    }

    void Update()
    {
        // startCountdown clears timerSet, so the counter is seeded from the stored end once per
        // CheckTime and then lowered by frame time instead of by rereading the clock.
        if (timerSet && currentTime >= GiftStartTime && currentTime <= GiftEndTime)
        {
            _remainingTime = GiftEndTime.Subtract(currentTime);
            tcounter = _remainingTime.TotalMilliseconds;
            countIsReady = true;
        }
        if (countIsReady)
        {
            startCountdown();
        }
    }

    public string GetRemainingTime(double milliseconds)
    {
        TimeSpan span = TimeSpan.FromMilliseconds(milliseconds);
        // Days are dropped, so only spans under 24 hours print in full, e.g. 5,400,000 ms prints
        // 01:30:00.
        Timeformat = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);
        return Timeformat;
    }

    private void startCountdown()
    {
        timerSet = false;
        tcounter -= Time.deltaTime * 1000;
        timeLabel.text = GetRemainingTime(tcounter);
        // At zero the button and ad prompt return and the flag goes back to 0, the same ready
        // state Start shows.
        if (tcounter <= 0)
        {
            countIsReady = false;
            timerButton.interactable = true;
            WatchAd.SetActive(true);
            TimeText.SetActive(false);
            PlayerManager.Instance.GiftTimeNoted = 0;
        }
    }

    private void enableButton(string text)
    {
        timerButton.interactable = true;
        timeLabel.text = text;
    }

    private void disableButton(string text)
    {
        timerButton.interactable = false;
        timeLabel.text = text;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && !isPause) //Exit
        {
            isPause = true;
        }

        // Frame time stops while the app is paused, so on return CheckTime reseeds the counter
        // from UnbiasedTime when a window is recorded.
        if (!pauseStatus && isPause) //Return
        {
            if (PlayerManager.Instance.GiftTimeNoted != 0)
            {
                CheckTime();
            }
            isPause = false;
        }
    }

    void OnApplicationQuit()
    {
    }
    #endregion

    /// <summary>
    /// Found with FindObjectOfType on first use and then cached.
    /// </summary>
    public static RewardTimeManager Instance
    {
        get
        {
            if (rewardTimeManager == null)
            {
                rewardTimeManager = FindObjectOfType<RewardTimeManager>();
            }
            return rewardTimeManager;
        }
    }
}
