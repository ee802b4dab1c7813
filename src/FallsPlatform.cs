/*
 * Advances a platform one step each time PlatformManager raises OnElementMove. A counter delays
 * it: until movesToWait is reached it only stops, on the matching call it spawns at grid cell
 * NextPos, and afterwards each call acts on Pos. "F" falls along the current direction, "D" drops
 * faster and flips the direction, and anything else moves to NextPos. When
 * PlatformManager.isKraken is set, the target is prepared but the state change is deferred 0.3
 * seconds. ResetMoves reverses direction flips, and the trigger callbacks keep the base fields
 * naming what sits on the platform.
 */
using UnityEngine;

public class FallsPlatform : Platform
{
    /// <summary>
    /// Expected to be "Horizontal" or "Vertical"; SetFallsTransform ignores other values and
    /// ChangeDirection turns them into "Horizontal".
    /// </summary>
    public string direction;
    private string initialDirection;
    public int movesMade;
    public int fallmove;
    public int dropMove;
    private void OnEnable()
    {
        PlatformManager.Instance.OnElementMove += Move;
    }
    private void OnDisable()
    {
        PlatformManager.Instance.OnElementMove -= Move;
    }

    public override void Start()
    {
        base.Start();
        // Captured after base.Start so each fall can restore it, discarding flips made by drops.
        initialDirection = direction;
    }

    private void Move()
    {
        // Reset on every call; only a drop raises it to 12.
        PlatformSpeed = 8f;
        // With movesToWait 2, the first call makes movesMade 1 and stops, the second makes it 2
        // and spawns, and the third onward lands here; with movesToWait 0 the first call already
        // does.
        if (movesMade >= movesToWait)
        {
            movesMade += 1;
            // movesMade is counted even while the platform is busy, but only an Idle platform
            // acts.
            if (GetState() == PlatformState.Idle)
            {
                if (Pos == "F")
                {
                    SetFallsTransform();
                    direction = initialDirection;
                    if (PlatformManager.Instance.isKraken)
                    {
                        Invoke("WaitAndMove", 0.3f);
                        return; 
                    }
                    SetState(PlatformState.Fall);
                    // fallmove records the move of a delayed platform's first fall, which
                    // ResetMoves compares with movesMade.
                    if (movesToWait > 0 && fallmove == 0)
                    {
                        firstFall = true;
                        fallmove = movesMade;
                    }
                    CheckMoves();
                }
                else if (Pos == "D")
                {
                    SetFallsTransform();
                    if (PlatformManager.Instance.isKraken)
                    {
                        Invoke("WaitAndMove", 0.3f);
                        return;
                    }
                    drop = true;
                    dropMove = movesMade;
                    SetState(PlatformState.Drop);
                    PlatformSpeed = 12f;
                    ChangeDirection();
                    CheckMoves();
                }
                else
                {
                    drop = false;
                    NewPosition = GridManager.Instance.GridPositions[NextPos];
                    if (PlatformManager.Instance.isKraken)
                    {
                        Invoke("WaitAndMove", 0.3f);
                        return;
                    }
                    SetState(PlatformState.Move);
                    CheckMoves();
                }
            }
        }
        else
        {
            movesMade += 1;
            if (movesMade == movesToWait)
            {
                if (PlatformManager.Instance.isKraken)
                {
                    NewPosition = GridManager.Instance.GridPositions[NextPos];
                    Invoke("WaitAndSpawn", 0.3f);
                    return;
                }
                NewPosition = GridManager.Instance.GridPositions[NextPos];
                SetState(PlatformState.Spawn);
                CheckMoves();
            }
            else
            {
                SetState(PlatformState.Stop);
                CheckMoves();
            }
        }
    }

    public void ResetMoves()
    {
        // A drop is undone by flipping the direction back.
        if (drop)
        {
            drop = false;
            ChangeDirection();
            dropMove = 0;
        }
        else if (fallmove == movesMade)
        {
            // Reached when the last counted move was the first fall; on levels 115 and 116 the
            // direction is flipped as well.
            firstFall = false;
            fallmove = 0;
            if (LevelManager.instance.currentLevel == 115 || LevelManager.instance.currentLevel == 116)
            {
                ChangeDirection();
            }
        }
        else if (firstFall)
        {
            if (LevelManager.instance.currentLevel == 115 || LevelManager.instance.currentLevel == 116)
            {
                ChangeDirection();
            }
        }
    }

    void SetFallsTransform()
    {
        switch (direction)
        {
            case "Horizontal":
                // Horizontal moves down-left by (1.55, 0.86) and turns to 75 degrees; Vertical
                // moves down-right by the same amounts and turns to 285.
                NewPosition = new Vector2(transform.position.x - 1.55f, transform.position.y - 0.86f);
                NewRotation = Quaternion.Euler(0, 0, 75);
                break;
            case "Vertical":
                NewPosition = new Vector2(transform.position.x + 1.55f, transform.position.y - 0.86f);
                NewRotation = Quaternion.Euler(0, 0, 285);
                break;
        }
    }

    private void ChangeDirection()
    {
        if (direction == "Horizontal")
        {
            direction = "Vertical";
        }
        else
        {
            direction = "Horizontal";
        }
    }

    /// <summary>
    /// Runs every physics step while overlapping, so these fields are refreshed; OnTriggerExit2D
    /// clears only the cube and mummy, so Fire, Arrow and Line references stay after their objects
    /// leave.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Cube"))
        {
            Cube = other.gameObject;
            isCube = true;
        }
        else if (other.CompareTag("Mummy"))
        {
            _Mummy = other.gameObject;
            isMummy = true;
        }
        else if (other.CompareTag("Fire"))
        {
            Object = other.gameObject;
        }
        else if (other.CompareTag("Arrow"))
        {
            Arrow = other.gameObject;
        }    
        else if (other.CompareTag("Line"))
        {
            // A Line whose direction is not "Horizontal" goes to Line2.
            if(other.gameObject.GetComponent<Line>().direction == "Horizontal")
            {
                Line1 = other.gameObject;
            }
            else
            {
                Line2 = other.gameObject;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Cube"))
        {
            Cube = null;
            isCube = false;
        }
        else if (other.CompareTag("Mummy"))
        {
            _Mummy = null;
            isMummy = false;
        }   
    }
}
