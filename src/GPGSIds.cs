/// <summary>
/// Game-services ids.
/// </summary>
public static class GPGSIds
{
    public const string achievement_watch_ad_5_times = "ACHIEVEMENT_ID_WATCH_AD_5_TIMES";
}
