/*
 * Sets GameOver with Idle on Awake and switches to the GamePlay scene in Start; Home returns to
 * the Level scene and main menu, and Next generates the next level.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
    public static GameOver instance;

    void Awake()
    {
        instance = this;
        GameManager.instance.SetGameState(GameManager.GameState.GameOver, GameManager.GameOverState.Idle);
    }

    // Start is called before the first frame update
    void Start()
    {
        MainManager.SwitchScene("GamePlay");
    }

    public void Reload(bool Win)
    {
    }

    public void Home()
    {
        MainManager.SwitchScene("Level");
        GameManager.instance.SetGameState(GameManager.GameState.MainMenu);
    }

    public void Next()
    {
        LevelManager.instance.GenerateNextLevel();
    }

}
