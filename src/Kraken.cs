/*
 * Drives an enemy that jumps between three fixed world points each time a platform element moves,
 * and reacts to what it overlaps while in the Attack state. gridOrder is a comma-separated list of
 * point indices: CheckMoves walks it with wrap-around and ReverseMoves steps back through it. The
 * chosen entry is parsed into nextPos, which the next AttackAndMove uses as its target before
 * advancing again. The three points come from a table chosen by direction and totalGrids. Contact
 * with a cube ends the game as a loss, while contact with a mummy or a zombie puts the kraken into
 * its Destroy state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Kraken : Enemy
{
    public int totalGrids;
    public string direction;
    /// <summary>
    /// Comma-separated indices into gridPositions, so each entry must parse as an integer from 0 to
    /// 2; for example "0,2,1".
    /// </summary>
    public string gridOrder;
    string[] positions;
    string pos;
    /// <summary>
    /// Index of the final gridOrder entry, used by CheckMoves to wrap forward and by ReverseMoves
    /// to wrap back.
    /// </summary>
    private int lastIndex;
    int nextPos;
    /// <summary>
    /// Position in gridOrder of the upcoming target; nextPos holds the grid index parsed from that
    /// entry.
    /// </summary>
    int nextMove;
    private Vector2[] gridPositions;
    public bool wrathAttack;
    private Animator krakenAnim;
    void SetGridPos()
    {
        // Only three points exist. A direction other than "Vertical" or "Horizontal", or a
        // totalGrids other than 9, 16 or 59, matches no case and leaves all three entries at
        // Vector2.zero.
        gridPositions = new Vector2[3];

        if (direction == "Vertical")
        {
            switch (totalGrids)
            {
                case 9:
                    gridPositions[0] = new Vector2(1.24f, 2.52f);
                    gridPositions[1] = new Vector2(2.76f, 1.6f);
                    gridPositions[2] = new Vector2(4.33f, 0.72f);
                    break;

                case 16:
                    gridPositions[0] = new Vector2(4.29f, 1.57f);
                    gridPositions[1] = new Vector2(2.71f, 2.45f);
                    gridPositions[2] = new Vector2(1.14f, 3.35f);
                    break;

                case 59:
                    gridPositions[0] = new Vector2(4.34f, 2.51f);
                    gridPositions[1] = new Vector2(2.79f, 3.39f);
                    gridPositions[2] = new Vector2(1.23f, 4.27f);
                    break;
            }
        }
        else if (direction == "Horizontal")
        {
            switch (totalGrids)
            {
                case 9:
                    gridPositions[0] = new Vector2(-4.14f, 0.57f);
                    gridPositions[1] = new Vector2(-2.59f, 1.45f);
                    gridPositions[2] = new Vector2(-1.03f, 2.35f);
                    break;

                case 16:
                    gridPositions[0] = new Vector2(-4.11f, 1.45f);
                    gridPositions[1] = new Vector2(-2.56f, 2.36f);
                    gridPositions[2] = new Vector2(-0.96f, 3.28f);
                    break;

                case 59:
                    gridPositions[0] = new Vector2(-4.07f, 2.39f);
                    gridPositions[1] = new Vector2(-2.69f, 3.23f);
                    gridPositions[2] = new Vector2(-1.03f, 4.1f);
                    break;
            }
        }
    }

    /// <summary>
    /// CheckMoves must run after positions and lastIndex are set, since it indexes positions.
    /// </summary>
    private void Start()
    {
        krakenAnim = transform.GetComponent<Animator>();
        krakenAnim.SetTrigger("isStart");
        positions = gridOrder.Split(',');
        // lastIndex is the last valid index, e.g. "0,2,1" gives 2.
        lastIndex = positions.Length - 1;
        CheckMoves();
        // AttackAndMove indexes gridPositions, so this table has to be filled before the first
        // element move reaches it.
        SetGridPos();
        // Child 0's x scale decides how many of children 1 to 3 are shown.
        CheckScale(this.gameObject.transform.GetChild(0).localScale.x);
    }

    private void OnEnable()
    {
        // While enabled, every OnElementMove event from PlatformManager runs AttackAndMove once.
        PlatformManager.Instance.OnElementMove += AttackAndMove;
    }

    private void OnDisable()
    {
        PlatformManager.Instance.OnElementMove -= AttackAndMove;
    }

    /// <summary>
    /// Shows more of children 1 to 3 as the scale of child 0 grows: below 0.4 one, from 0.4 to below
    /// 0.8 two, 0.8 and up three.
    /// </summary>
    public void CheckScale(float scale)
    {
        if (scale < 0.4)
        {
            gameObject.transform.GetChild(1).gameObject.SetActive(true);
            gameObject.transform.GetChild(2).gameObject.SetActive(false);
            gameObject.transform.GetChild(3).gameObject.SetActive(false);
        }
        else if (scale >= 0.4 && scale < 0.8)
        {
            gameObject.transform.GetChild(1).gameObject.SetActive(true);
            gameObject.transform.GetChild(2).gameObject.SetActive(true);
            gameObject.transform.GetChild(3).gameObject.SetActive(false);
        }
        else if (scale >= 0.8)
        {
            gameObject.transform.GetChild(1).gameObject.SetActive(true);
            gameObject.transform.GetChild(2).gameObject.SetActive(true);
            gameObject.transform.GetChild(3).gameObject.SetActive(true);
        }
    }

    void CheckMoves()
    {     
        // Advances nextMove by one, wrapping from lastIndex back to 0 by setting -1 before the +1.
        // Trace with "0,2,1": Start moves nextMove from 0 to 1 (nextPos 2). After that move it
        // becomes 2 (nextPos 1). The next call sees lastIndex 2 and wraps to 0 (nextPos 0). With a
        // single entry, lastIndex is 0 and every call stays on 0.
        if (nextMove == lastIndex)
        {
            nextMove = -1;
            SetMoves(1);
        }
        else
        {
            SetMoves(1);
        }
    }

    /// <summary>
    /// Steps back one: subtracting 2 and adding 1 nets -1; from index 0 it wraps to lastIndex.
    /// </summary>
    public void ReverseMoves()
    {
        if (nextMove == 0)
        {
            nextMove = lastIndex - 1;
            SetMoves(1);
        }
        else
        {
            nextMove = nextMove - 2;
            SetMoves(1);
        }
    }

    void SetMoves(int moves)
    {
        nextMove = nextMove + moves;
        // int.Parse throws FormatException for an entry that is not a number, and the array access
        // throws if nextMove leaves the range 0 to lastIndex.
        pos = positions[nextMove];
        nextPos = int.Parse(pos);                              
    }

    void AttackAndMove()
    {
        // The target is read from the index picked by the previous CheckMoves, and only afterwards
        // does CheckMoves pick the next one, so each move uses the index chosen one move earlier.
        NewPosition = gridPositions[nextPos];
        krakenAnim.SetTrigger("KrakenAttack");
        SetState(EnemyState.Attack);
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.KrakenAttack, 1);
        CheckMoves();
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // The destroyed flags stop the overlap, which is reported every physics step, from
        // starting the same coroutine again and again.
        if (other.CompareTag("Cube") && isCubeDestroyed == false && GetState() == EnemyState.Attack)
        {
            StartCoroutine(ChangeGameState(other.gameObject));
            // StartCoroutine runs ChangeGameState up to its first yield before returning, so its
            // reset of isCubeDestroyed to false happens first and this line leaves the flag true.
            isCubeDestroyed = true;
        }

        // Mummy contact is ignored whenever the undo system is not idle.
        if (other.CompareTag("Mummy") && isMummyDestroyed == false && UndoSysytem.Instance.GetState() == UndoSysytem.UndoState.Idle && GetState() == EnemyState.Attack)
        {
            isMummyDestroyed = true;
            isKraken = true;
            gameObject.GetComponent<PathDataHandler>().RecordDeath();
            StartCoroutine(KillKraken(other.gameObject));
        }

        if (other.CompareTag("Zombie") && isZombieDestroyed == false && GetState() == EnemyState.Attack)
        {
            isZombieDestroyed = true;
            StartCoroutine(KillZombie(other.gameObject));
        }
    }

    IEnumerator ChangeGameState(GameObject other)
    {
        // The device vibrates only when VibrationSettings is 0; input is then disabled and the
        // cube animation plays, and the loss is set 0.5 seconds later.
        if (PlayerManager.Instance.VibrationSettings == 0)
        {
            Handheld.Vibrate();
        }

        InputManager.Instance.inputDisable = true;
        isCubeDestroyed = false;
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.KrakenCube, 1);
        other.GetComponent<Animator>().SetTrigger("Kraken");
        yield return new WaitForSeconds(0.5f);
        GameManager.instance.SetGameState(GameManager.GameState.GameOver,GameManager.GameOverState.Lose);
        StopCoroutine("ChangeGameState");
    }

    IEnumerator KillKraken(GameObject other)
    {
        // Timing: 0.3 s pass before the sound and animations, 0.4 s more before the Destroy state
        // and achievement report, and another 0.4 s before isMummyDestroyed clears, so a second
        // mummy hit cannot start for 1.1 s.
        yield return new WaitForSeconds(0.3f);  
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.KrakenCube, 1);
        other.GetComponent<Animator>().SetTrigger("MummyAttack");
        krakenAnim.SetBool("KrakenDestroy", true);
        yield return new WaitForSeconds(0.4f);
        SetState(EnemyState.Destroy);
        SocialManager.instance.ReportAchievement("YOUR_KRAKEN_ACHIEVEMENT_ID");
        yield return new WaitForSeconds(0.4f);
        isMummyDestroyed = false;
    }

    IEnumerator KillZombie(GameObject other)
    {
        // This zombie path sets Destroy after 0.3 s and clears isZombieDestroyed 0.4 s later.
        yield return new WaitForSeconds(0.3f);
        SetState(EnemyState.Destroy);
        yield return new WaitForSeconds(0.4f);
        isZombieDestroyed = false;
    }
}
