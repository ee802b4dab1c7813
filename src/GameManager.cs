/*
 * Keeps the game's top-level state on one persistent object reached through the lazy static
 * instance property. Callers switch between menu, play and game over with SetGameState. Only the
 * two-argument overload, when given GameOver, runs GameEnd, which reports a win or loss to
 * GamePlay._instance unless isPaused is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public enum GameState
    {
        MainMenu,
        GamePlay,
        GameOver
    }

    public enum GameOverState
    {
        Idle,
        Win,
        Lose
    }

    private static GameManager gameManager;

    /// <summary>
    /// Finds the scene's GameManager on first use and caches it; returns null if none exists.
    /// </summary>
    public static GameManager instance
    {
        get
        {
            if (gameManager == null)
            {
                gameManager = FindObjectOfType<GameManager>();
            }

            return gameManager;
        }
    }

    public bool isPaused;

    public bool isContinue;
    GameState currentGameState;
    GameOverState currentGameOverState;
    public bool isStart = true;

    private void Start()
    {
        // Keeps this object alive across scene loads so its state outlives the scene.
        DontDestroyOnLoad(gameObject);
        currentGameState = GameState.MainMenu;
    }

    public GameState GetGameState()
    {
        return currentGameState;
    }

    public GameOverState GetGameOverState()
    {
        return currentGameOverState;
    }

    /// <summary>
    /// Entering GamePlay clears isPaused; other states are only stored, so passing GameOver here
    /// never runs GameEnd.
    /// </summary>
    public void SetGameState(GameState gameState)
    {
        currentGameState = gameState;

        switch (currentGameState)
        {
            case GameState.MainMenu:
                break;

            case GameState.GamePlay:
                isPaused = false;
                break;
        }
    }

    public void SetGameState(GameState gameState, GameOverState newState)
    {
        currentGameState = gameState;

        switch (currentGameState)
        {
            case GameState.GameOver:
                GameEnd(newState);
                break;
        }
    }

    void GameEnd(GameOverState newState)
    {
        currentGameOverState = newState;

        switch (currentGameOverState)
        {
            case GameOverState.Idle:
                break;

            case GameOverState.Win:
                if (!isPaused)
                {
                    GamePlay._instance.GameOver(true);
                }
                break;

            case GameOverState.Lose:
                if (!isPaused)
                {
                    GamePlay._instance.GameOver(false);
                }
                // A loss resets to Idle at once, while a win stays set for GetGameOverState to
                // report.
                currentGameOverState = GameOverState.Idle;
                break;
        }
    }
}
