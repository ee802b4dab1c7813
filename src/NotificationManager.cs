/*
 * Uses the VoxelBusters NativePlugins NPBinding services to schedule a local "fully charged"
 * notification and to ask for an app review. It is a persistent singleton. Start registers the
 * badge, alert and sound types, and clears the icon badge once permission has been recorded.
 * RequestPermission and RequestReview each wait 0.8 s, set a flag in PlayerManager, and then
 * either schedule the battery notification or open the review prompt. SetBatteryNotification
 * builds the notification through CreateNotification, and that call also stores its ID in
 * PlayerManager.BatteryID for later cancelling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;
using System;

public class NotificationManager : MonoBehaviour {
    private static NotificationManager notificationManager;

    private DateTime endTime;
    private bool isPause;

    private CrossPlatformNotification batterynotification;

    /// <summary>
    /// Finds the first NotificationManager in the scene on first access and caches it; it returns
    /// null if none exists.
    /// </summary>
    public static NotificationManager Instance
    {
        get
        {
            if (notificationManager == null)
            {
                notificationManager = FindObjectOfType<NotificationManager>();
            }
            return notificationManager;
        }

    }

    void Awake () {
        // Keeping the object across scene loads lets the delay coroutines finish even if the scene
        // changes.
        DontDestroyOnLoad(this.gameObject);    
	}

    void Start()
    {
        NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Badge | NotificationType.Alert | NotificationType.Sound);

        if(PlayerManager.Instance.NotificationPermission == 1)
        {
            NPBinding.Utility.SetApplicationIconBadgeNumber(0);
        }
    }

    public void RequestPermission()
    {
        StartCoroutine(DelayPermission());
    }

    public void RequestReview()
    {
        StartCoroutine(DelayReview());
    }
    
    /// <summary>
    /// The permission flag is set before SetBatteryNotification runs, because that method schedules
    /// nothing unless NotificationPermission is 1.
    /// </summary>
    IEnumerator DelayPermission()
    {
        yield return new WaitForSeconds(0.8f);

        PlayerManager.Instance.NotificationPermission = 1;
        SetBatteryNotification();
    }

    IEnumerator DelayReview()
    {
        yield return new WaitForSeconds(0.8f);

        PlayerManager.Instance.Rate = 1;
        NPBinding.Utility.RateMyApp.AskForReview();
    }

    public void SetBatteryNotification()
    {
        // All three conditions must hold: permission recorded as 1, battery below 100, and
        // NotificationSettings equal to 0. A full battery (100 or more) schedules nothing.
        if (PlayerManager.Instance.NotificationPermission == 1 && PlayerManager.Instance.BatteryLife < 100f && PlayerManager.Instance.NotificationSettings == 0)
        {
            // CancelBatteryNotification removes every pending local notification of the app, not
            // only the battery one.
            if(batterynotification != null)
            {
                CancelBatteryNotification();
                
            }

            // ChargeEndTime is turned into text and read back with DateTime.Parse, so its string
            // form must be one that DateTime.Parse accepts in the current culture.
            endTime = DateTime.Parse(BatteryManager.Instance.ChargeEndTime.ToString());

            batterynotification = CreateNotification(endTime, eNotificationRepeatInterval.NONE);

            NPBinding.NotificationService.ScheduleLocalNotification(batterynotification);
           
        }
    }

    /// <summary>
    /// Builds a one-off notification with a fixed alert body, plus Android properties (title, badge
    /// count 1, large icon). As a side effect it overwrites PlayerManager.BatteryID.
    /// </summary>
    private CrossPlatformNotification CreateNotification(DateTime _fireDate, eNotificationRepeatInterval _repeatInterval)
    {
 
        CrossPlatformNotification.AndroidSpecificProperties notification_raw_data = new CrossPlatformNotification.AndroidSpecificProperties();
        notification_raw_data.ContentTitle = "Get ready for the battle!!";
        notification_raw_data.BadgeCount = 1;
        notification_raw_data.LargeIcon = "Icon.png";

        CrossPlatformNotification _notification = new CrossPlatformNotification();

        _notification.AlertBody		= "God's device is fully charged";
        _notification.FireDate		= _fireDate;			
        _notification.RepeatInterval	= _repeatInterval;
        _notification.AndroidProperties = notification_raw_data;

        PlayerManager.Instance.BatteryID = _notification.GetNotificationID();
      
        return _notification;
    }


    public void CancelBatteryNotification()
    {
        // Cancel all pending notifications created from this app
        NPBinding.NotificationService.CancelAllLocalNotification();
    }

    public void CancelAllNotification()
    {
        // Cancels by the stored ID, and only when this instance has scheduled a notification since
        // it was created, because batterynotification is otherwise null.
        if (batterynotification != null && PlayerManager.Instance.BatteryID != null)
        {
            NPBinding.NotificationService.CancelLocalNotification(PlayerManager.Instance.BatteryID);
        }
    }

    /// <summary>
    /// isPause only mirrors the app's pause state: it becomes true on pause and false on resume,
    /// with no other effect here.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && isPause == false)
        {
            isPause = true;
        }

        if (!pauseStatus && isPause == true)
        {
            isPause = false;
        }
    }
}
