/*
 * Measures the time since a moment stored in PlayerPrefs: SaveTime writes DateTime.Now in its
 * binary form as a string, and CheckTime reads it back and fills hours, minutes and seconds with
 * the gap.
 */
using UnityEngine;

public class RealTimeSystem : MonoBehaviour {

    System.DateTime currentTime;
    System.DateTime previousTime;
    public string saveLocation;

    public float hours;
    public float minutes;
    public float seconds;

    #region Monobehavior

    void Start()
    {
        
    }

    #endregion

    #region Function
    public void CheckTime()
    {
        // SaveTime writes under whatever key saveLocation holds, which this line sets.
        saveLocation = "lastSaveTime1";
        currentTime = System.DateTime.Now;
        string value = PlayerPrefs.GetString(saveLocation, "1");
        long lTime = System.Convert.ToInt64(value);
        previousTime = System.DateTime.FromBinary(lTime);

        System.TimeSpan difference = currentTime.Subtract(previousTime);

        // Each field is the whole gap in its own unit, not a part of it: 90 seconds gives hours
        // 0.025, minutes 1.5 and seconds 90.
        hours = (float)difference.TotalHours;
        minutes = (float)difference.TotalMinutes;
        seconds = (float)difference.TotalSeconds;
    }

    public void SaveTime()
    {
        PlayerPrefs.SetString(saveLocation, System.DateTime.Now.ToBinary().ToString());
    }

    #endregion

}
