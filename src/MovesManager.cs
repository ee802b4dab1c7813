using UnityEngine;

/// <summary>
/// Counts the moves made in the level being played against the moves its data allows.
/// </summary>
public class MovesManager : MonoBehaviour
{
    private static MovesManager movesManager;

    public int movesMade;
    /// <summary>
    /// Moves left; it goes below zero once the player has used more than the level allows.
    /// </summary>
    public int totalMoves;
    /// <summary>
    /// The level's moves, which is also the length of its scripted solution.
    /// </summary>
    public int initialMoves;

    /// <summary>
    /// Called by the level loader at level start with the level's moves.
    /// </summary>
    public void SetMoves(int moves)
    {
        initialMoves = moves;
        totalMoves = moves;
        movesMade = 0;
    }

    /// <summary>
    /// The power-up buttons follow the moves made: undo needs one, and level 5's undo gesture waits
    /// for the first.
    /// </summary>
    public void DecreaseMove()
    {
        movesMade++;
        totalMoves--;
        GamePlay._instance.CheckPowerUpAnim(totalMoves, movesMade);
        GamePlay._instance.CheckPowerUpButtons();
    }

    /// <summary>
    /// Gives back a move taken back by undo.
    /// </summary>
    public void IncreaseMove()
    {
        movesMade--;
        totalMoves++;
    }

    /// <summary>
    /// The move star is earned when the level is solved within its moves.
    /// </summary>
    public void CheckMoves()
    {
        if (totalMoves >= 0)
        {
            StarManager.Instance.MoveReward = 1;
        }
    }

    public static MovesManager Instance
    {
        get
        {
            if (movesManager == null)
            {
                movesManager = FindObjectOfType<MovesManager>();
            }

            return movesManager;
        }
    }
}
