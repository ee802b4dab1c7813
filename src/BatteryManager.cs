/*
 * Recharges a battery up to 100 over real time and runs a one-minute cooldown during which
 * timerButton is locked. Charge and cooldown windows are kept in PlayerManager as
 * invariant-culture strings with 0/1 flags, so CheckTime and CheckCoolDownTime can rebuild them
 * after a restart or resume, comparing against UnbiasedTime's clock. Those checks raise a one-shot
 * flag; Update then seeds a millisecond counter from the stored end and passes each frame to a
 * countdown method that refreshes its label. The charge countdown also recomputes battery life and
 * calls RestoreBatteryLife at zero. SetEndTime and ReduceTime move the charge end and keep the
 * notification in step.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;



public class BatteryManager : MonoBehaviour {

	/// <summary>
	/// Cached by Instance, which searches the scene again only while this is null.
	/// </summary>
	private static BatteryManager batteryManager;

	public Button timerButton;
    public Button fullRechargeButton;

    public Text timeLabel;

    /// <summary>
    /// Milliseconds left on the charge countdown; Update seeds it from the clock once, then
    /// startCountdown lowers it each frame by the frame time.
    /// </summary>
    double tcounter = 0;
    double tcounter2 = 0;


    public  Text coolDownTimeLabel;

	private DateTime ChargeStartTime;
	public DateTime ChargeEndTime;
    private DateTime CoolDownStartTime;
    public DateTime CoolDownEndTime;



    TimeSpan ChargingTime;
    TimeSpan CoolDownTime;
    DateTime currentTime;


    double TotalTime;
    double MinutesLeft;

    public GameObject WatchAd;
    public GameObject CoolDownTimeText;



    /// <summary>
    /// Nonzero for one second after startCountdown recomputes battery life, so that recompute runs
    /// at most once per second.
    /// </summary>
    private int count;

	private  TimeSpan _remainingTime;
    private TimeSpan _remainingTime2;

    string Timeformat;

    /// <summary>
    /// One-shot flags: Update uses them to seed a counter from the clock, and the matching
    /// countdown method clears them on its first run.
    /// </summary>
    bool timerSet;
    bool timerSet2;
    bool countIsReady;
    bool countIsReady2;

    bool isPause;
    #region new code
    public static BatteryManager Instance
    {
        get 
        {
            if (batteryManager == null)
            {
                batteryManager = FindObjectOfType<BatteryManager>();
            }

            return batteryManager; 
        }
    }
    #endregion



    void Start ()
    {
        ChargingTime = TimeSpan.FromMinutes(7.5);
        CoolDownTime = TimeSpan.FromMinutes(1);
        CheckTime();


        // CoolDownTimeNoted is 0 when no cooldown is stored. CheckCoolDownTime with 0 would start
        // a new one, so it is called only for a stored cooldown. As there, a full battery leaves
        // the ad refill disabled.
        if (PlayerManager.Instance.CoolDownTimeNoted == 0)
        {

            timerButton.interactable = PlayerManager.Instance.BatteryLife < 100;
            WatchAd.SetActive(true);
            CoolDownTimeText.SetActive(false);
        }
        else
        {
            CheckCoolDownTime();
        }
            

	}

    public void EnableRefill()
    {
        if (PlayerManager.Instance.BatteryLife < 100)
        { 
            fullRechargeButton.interactable = true;
        }
        
        else
        {
            timerButton.interactable = false;
            fullRechargeButton.interactable = false;
        }
            
    }

    public void SetEndTime()
    {
        updateTime();

        // Extends the stored end rather than restarting from now, so each call adds one 7.5-minute
        // step, which is 5 battery points under the formula in CheckTime.
        ChargeEndTime = ChargeEndTime.Add(ChargingTime);
        // Stored with DateTime.ToString and read back with DateTime.Parse, both in the invariant
        // culture, so a change of device language keeps the stored times readable.
        PlayerManager.Instance.EndTime = ChargeEndTime.ToString(CultureInfo.InvariantCulture);

        NotificationManager.Instance.SetBatteryNotification();

        _remainingTime = ChargeEndTime.Subtract(currentTime);
        tcounter = _remainingTime.TotalMilliseconds;
    }

    public void ReduceTime()
    {
        updateTime();
        // Moving the end 30 minutes earlier removes four 5-point steps; if the end is then in the
        // past, the negative remainder makes a running countdown restore the battery on its next
        // frame.
        ChargeEndTime = ChargeEndTime.Subtract(TimeSpan.FromMinutes(30));
        if (currentTime > ChargeEndTime)
        {
            NotificationManager.Instance.CancelBatteryNotification();
        }
        else
        {
            NotificationManager.Instance.SetBatteryNotification();
        }
        PlayerManager.Instance.EndTime = ChargeEndTime.ToString(CultureInfo.InvariantCulture);

        _remainingTime = ChargeEndTime.Subtract(currentTime);
        tcounter = _remainingTime.TotalMilliseconds;
    }

    public void CheckTime()
    {
        updateTime();

        // TimeNoted is 0 whenever no charge window is stored; RestoreBatteryLife and the
        // full-battery branch below also set it back to 0.
        if (PlayerManager.Instance.TimeNoted == 0)//第一次启动游戏
        {

            if (PlayerManager.Instance.BatteryLife < 100)//电量不满
            {
                ChargeStartTime = currentTime;
                PlayerManager.Instance.StartTime = ChargeStartTime.ToString(CultureInfo.InvariantCulture);
                ChargeEndTime = ChargeStartTime.Add(ChargingTime);
                PlayerManager.Instance.EndTime = ChargeEndTime.ToString(CultureInfo.InvariantCulture);

                TotalTime = ChargeEndTime.Subtract(ChargeStartTime).TotalMinutes;

                NotificationManager.Instance.SetBatteryNotification();

                PlayerManager.Instance.TimeNoted = 1;

                // The countdown is shown only at tutorial stage 1, or at stage 0 once life has
                // fallen to 55 or less.
                if (PlayerManager.Instance.BatteryTutorial == 1 || (PlayerManager.Instance.BatteryTutorial == 0 && PlayerManager.Instance.BatteryLife<= 55 ))
                {
					timerSet = true;
				}

                PlayerManager.Instance.GameStart = 1;
            }
        }
        else    //不是第一次启动游戏
        {
          
            ChargeStartTime = DateTime.Parse(PlayerManager.Instance.StartTime, CultureInfo.InvariantCulture);
            ChargeEndTime = DateTime.Parse(PlayerManager.Instance.EndTime, CultureInfo.InvariantCulture);

            TotalTime = ChargeEndTime.Subtract(ChargeStartTime).TotalMinutes;
            MinutesLeft = ChargeEndTime.Subtract(currentTime).TotalMinutes;


            // The whole window elapsed while away, so any missing charge is restored at once.
            if (currentTime > ChargeEndTime)
            {
                if (PlayerManager.Instance.BatteryLife < 100)
                {
                    RestoreBatteryLife();
                }

            }
            else
            {
                if (PlayerManager.Instance.BatteryLife == 100)
                {
                    PlayerManager.Instance.TimeNoted = 0;
                }
                else
                {
                    // Each 7.5 minutes still left costs 5 points, rounded up: with 20 minutes
                    // left, stepsLeft is about 2.67, rounds to 3, and life becomes 85.
                    float stepsLeft = (float)(MinutesLeft / 7.5);

                    if (stepsLeft > 0 && PlayerManager.Instance.BatteryTutorial == 1)
                    {
                        PlayerManager.Instance.BatteryLife = 100 - (5 * Mathf.CeilToInt(stepsLeft));
                        LifeSystem.Instance.UpdateBattreyUI();
                    }
                    PlayerManager.Instance.GameStart = 1;

                    if (PlayerManager.Instance.BatteryTutorial == 1 || (PlayerManager.Instance.BatteryTutorial == 0 && PlayerManager.Instance.BatteryLife <= 55))
                    {
                        timerSet = true;
                    }
                }
            }
        }
    }

    public void CheckCoolDownTime()
    {
        updateTime();
        // No cooldown is stored: a new one-minute cooldown starts unless the battery is full,
        // locking the timer button while the full-recharge button stays available.
        if (PlayerManager.Instance.CoolDownTimeNoted == 0)
        {
            if (PlayerManager.Instance.BatteryLife >= 100)
            {
                timerButton.interactable = false;
                fullRechargeButton.interactable = false;
                WatchAd.SetActive(true);
                CoolDownTimeText.SetActive(false);

            }
            else
            {
                CoolDownStartTime = currentTime;
                PlayerManager.Instance.CoolDownStartTime = CoolDownStartTime.ToString(CultureInfo.InvariantCulture);

                CoolDownEndTime = CoolDownStartTime.Add(CoolDownTime);
                PlayerManager.Instance.CoolDownEndTime = CoolDownEndTime.ToString(CultureInfo.InvariantCulture);

                PlayerManager.Instance.CoolDownTimeNoted = 1;

                timerButton.interactable = false;
                fullRechargeButton.interactable = true;
                WatchAd.SetActive(false);
                CoolDownTimeText.SetActive(true);

                timerSet2 = true;


            }
        }
        else
        {
                CoolDownStartTime = DateTime.Parse(PlayerManager.Instance.CoolDownStartTime, CultureInfo.InvariantCulture);
                CoolDownEndTime = DateTime.Parse(PlayerManager.Instance.CoolDownEndTime, CultureInfo.InvariantCulture);


            if (PlayerManager.Instance.BatteryLife >= 100)
            {
                timerButton.interactable = false;
                fullRechargeButton.interactable = false;
                WatchAd.SetActive(true);
                CoolDownTimeText.SetActive(false);

            }
            else
            {
                // The stored cooldown has already expired, so the timer button unlocks and the
                // flag is cleared for the next cooldown.
                if (currentTime > CoolDownEndTime)
                {
                    timerButton.interactable = true;
                    WatchAd.SetActive(true);
                    CoolDownTimeText.SetActive(false);
                    PlayerManager.Instance.CoolDownTimeNoted = 0;
                }
                else
                {
                    timerButton.interactable = false;
                    WatchAd.SetActive(false);
                    CoolDownTimeText.SetActive(true);

                    timerSet2 = true;
                }
            }
               
        }

    }
    void updateTime()
    {
        // All timing reads this clock rather than DateTime.Now; currentTime is only as fresh as
        // the last call here.
        currentTime = UnbiasedTime.Instance.Now();
    }
    private void Update()
	{

		if (timerSet)
		{
			// Update does not refresh currentTime itself, so this window test uses the value from
			// the latest check.
			if (currentTime >= ChargeStartTime && currentTime <= ChargeEndTime) {
				_remainingTime = ChargeEndTime.Subtract (currentTime);
				tcounter = _remainingTime.TotalMilliseconds;


				countIsReady = true;

			} 
		}
        if (timerSet2)
        {
            if (currentTime >= CoolDownStartTime && currentTime <= CoolDownEndTime)
            {
                _remainingTime2 = CoolDownEndTime.Subtract(currentTime);
                tcounter2 = _remainingTime2.TotalMilliseconds;


                countIsReady2 = true;

            }
        }
        



        if (countIsReady)
        {
            startCountdown();
        }

        if (countIsReady2)
        {
            startCountdown2();
        }

    }


    //CD charging time
    public string GetRemainingTime(double milliseconds)
    {
        TimeSpan t = TimeSpan.FromMilliseconds(milliseconds);
        // Hours, minutes and seconds, two digits each: 450000 ms gives 00:07:30. Whole days are
        // not shown.
        Timeformat = string.Format("{0:D2}:{1:D2}:{2:D2}", 
            t.Hours, 
            t.Minutes, 
            t.Seconds);
        return Timeformat;
    }

    //cooldowntime 
    public string GetRemainingTime2(double milliseconds)
    {
        TimeSpan t = TimeSpan.FromMilliseconds(milliseconds);
        // Minutes and seconds only: 60000 ms gives 01:00, and whole hours are not shown.
        Timeformat = string.Format("{0:D2}:{1:D2}",
            t.Minutes,
            t.Seconds);
        return Timeformat;
    }




    void startCountdown()
    {
        timerSet = false;
        updateTime();


        MinutesLeft = ChargeEndTime.Subtract(currentTime).TotalMinutes;


        tcounter -= Time.deltaTime * 1000;

        // MinutesLeft comes from the clock, not from tcounter, so the battery level follows real
        // time while the label follows frame time.
        if (MinutesLeft != 0 && count == 0 ) {
			float stepsLeft = (float)(MinutesLeft /7.5);

            if (stepsLeft > 0 && PlayerManager.Instance.BatteryTutorial == 1)
            {
				PlayerManager.Instance.BatteryLife = 100 - (5 * Mathf.CeilToInt(stepsLeft));
				LifeSystem.Instance.UpdateBattreyUI();
			}



			count = 1;
			// ResetCount clears the guard after one second, allowing the next recompute.
			Invoke ("ResetCount",1f);
		}


        timeLabel.text = GetRemainingTime(tcounter);



        if (tcounter <= 0d)
        {
            countIsReady = false;
            RestoreBatteryLife();
        }
    }


    void startCountdown2()
    {
        timerSet2 = false;

        tcounter2 -= Time.deltaTime * 1000;

        coolDownTimeLabel.text = GetRemainingTime2(tcounter2);

        // Counting down past zero ends the cooldown the same way CheckCoolDownTime does for an
        // expired stored one.
        if (tcounter2 <= 0d)
        {
            countIsReady2 = false;
            timerButton.interactable = true;
            WatchAd.SetActive(true);
            CoolDownTimeText.SetActive(false);
            PlayerManager.Instance.CoolDownTimeNoted = 0;
        }
    }

    void ResetCount()
    {
        count = 0;
    }
        

	public void RestoreBatteryLife()
    {
        PlayerManager.Instance.BatteryLife = 100;
        GameData.instance.BatteryRechargedFully();
        countIsReady = false;
        // Cleared so the next CheckTime starts a new window instead of reading this expired one.
        PlayerManager.Instance.TimeNoted = 0;
        LifeSystem.Instance.UpdateBattreyUI();
        timeLabel.text = "Battery Full!";
        timerButton.interactable = false;

    }

    void OnApplicationPause(bool pauseStatus)
    {
        // isPause makes each pause and each resume act once, even if the callback repeats the same
        // status.
        if (pauseStatus && !isPause)
        {
            isPause = true;
            PlayerManager.Instance.GameStart = 0;
        }
        if (!pauseStatus && isPause)
        {
            // On resume, stored times are re-read so time spent paused counts toward both charge
            // and cooldown.
            CheckTime();
            if (PlayerManager.Instance.CoolDownTimeNoted != 0)
            {
                CheckCoolDownTime();
            }
            isPause = false;

        }
    }

    void OnApplicationQuit()
    {
        PlayerManager.Instance.GameStart = 0;
    }
}
