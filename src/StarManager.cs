/*
 * Scene singleton holding the level, move and time reward values and a sticker value as plain int
 * properties. TimeManager.CheckTime, for example, writes TimeReward. On Awake it has PlayerManager
 * run CheckXP.
 */
using UnityEngine;

public class StarManager : MonoBehaviour {


    private static StarManager starManager;

    private int levelReward;
    private int moveReward;
    private int timeReward;
    private int sticker;


    public int LevelReward { get { return levelReward; } set { levelReward = value; } }
    public int MoveReward { get { return moveReward; } set { moveReward = value; } }
    public int TimeReward { get { return timeReward; } set { timeReward = value; } }
    public int Sticker { get { return sticker; } set { sticker = value; } }

    private void Awake()
    {
        // Awake runs when the object loads, before any Start in the scene.
        PlayerManager.Instance.CheckXP();
    }

    /// <summary>
    /// Caches the first StarManager found in the scene.
    /// </summary>
    public static StarManager Instance
    {
        get
        {
            if (starManager == null)
            {
                starManager = FindObjectOfType<StarManager>();
            }
            return starManager;
        }
    }
}
