/*
 * Drives one grid platform through a per-frame state machine whose moves come from a
 * comma-separated script in gridOrder. Each script entry is either a grid index, parsed into
 * nextPos and looked up in GridManager.Instance.GridPositions, or one of the letters F, N, G, D
 * and U. SetMoves advances the cursor nextMove, and CheckMoves wraps it back to the start after
 * the last entry. Other code sets a target, speed or rotation through the setters and then calls
 * SetState, and Update moves the platform toward that target. In every moving state each frame
 * drags any attached line, arrow, fire, cube or mummy along through MoveProperties and records a
 * keyframe on this object's PathDataHandler, while the Reverse methods step the cursor back for
 * undo.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
    /// <summary>
    /// Move script split on commas in Start, e.g. "3,F,5" gives three entries; numbers are grid
    /// indices and letters are markers read by this class and its subclasses.
    /// </summary>
    public string gridOrder;

    public enum PlatformState
    {
        Idle,
        Nothing,
        Spawn,
        Move,
        Fall,
        Drop,
        Crash,
        Stop
    }

    /// <summary>
    /// Starts as Idle, the enum's zero value, until SetState or Update changes it.
    /// </summary>
    PlatformState currentState;

    float platformSpeed;
    Vector2 newPosition;
    Vector2 fallingPos;
    Quaternion newRotation;

    /// <summary>
    /// Grid index from the last numeric entry read; a letter entry leaves it unchanged, so after F
    /// or N it still names the previous cell.
    /// </summary>
    int nextPos;

    //Position from string file
    string[] positions; //Store PosX or PosY,
    public string Pos { get {return pos;} }
    public string pos; //Current element of positions
    /// <summary>
    /// Index of the final script entry, where CheckMoves wraps and where the reverse methods jump
    /// back to.
    /// </summary>
    int lastIndex;
    int nextMove; //Current index of positions

    /// <summary>
    /// isCube and isMummy choose what Crash destroys; drop, firstFall and movesToWait choose how
    /// ReverseFallsMoves rewinds the cursor.
    /// </summary>
    public bool isCube, isMummy, firstFall, drop;
    public int movesToWait;
    
    GameObject fire;
    GameObject cube, mummy; // For platform with cube ontop
    GameObject line1, line2; // For platform with lines/holes
    GameObject arrow;

    public int floor;

    #region Set GameObjects

    #region Set Platform

    public Vector2 NewPosition { set { newPosition = value; } }

    public Quaternion NewRotation { set { newRotation = value; } }

    public float PlatformSpeed { set { platformSpeed = value; } }

    #endregion

    #region Set Platform Fall

    public int NextPos { get { return nextPos; } set { nextPos = value; } }

    public Vector2 FallingPos { get { return fallingPos; } set { fallingPos = value; } }
    #endregion

    #region Set OBJ

    /// <summary>
    /// Fills the fire slot, which MoveProperties keeps aligned with the platform in both position
    /// and rotation.
    /// </summary>
    public GameObject Object { set { fire = value; } }

    public GameObject Cube { set { cube = value; } }

    public GameObject _Mummy { set { mummy = value; } }

    public GameObject Line1 { set { line1 = value; } }

    public GameObject Line2 { set { line2 = value; } }

    public GameObject Arrow { set { arrow = value; } }

    #endregion

    #endregion

    #region StateFunctions

    public void SetState(PlatformState newState)
    {
        currentState = newState;
    }

    public PlatformState GetState()
    {
        return currentState;
    }

    #endregion

    #region Monobehavior

    /// <summary>
    /// Because nextMove starts at 0 and SetMoves adds before it reads, the entry loaded here is
    /// positions[1] when the script has two or more entries; a one-entry script wraps in CheckMoves
    /// and loads positions[0].
    /// </summary>
    public virtual void Start()
    {
        positions = gridOrder.Split(',');
        lastIndex = positions.Length - 1;
        CheckMoves();
    }

    void Update()
    {
        // Nothing has no case, so a platform in that state does nothing each frame.
        switch (currentState)
        {
            case PlatformState.Idle:
                //Stop All Elements
                if (!PlatformManager.Instance.platformStop && PlatformManager.Instance.platformIdle)
                {
                    // Called only while the manager's idle flag is set and its stop flag is still
                    // clear.
                    PlatformManager.Instance.StopElements();
                }
                // During an undo the attached objects keep following the platform even while it
                // stays Idle.
                if(gameObject.GetComponent<PathDataHandler>().isUndo)
                MoveProperties();
                break;

            case PlatformState.Spawn:
                // Spawn runs 24 units per second faster than Move, e.g. speed 8 gives 32.
                transform.position = Vector2.MoveTowards(transform.position, newPosition, (platformSpeed+24) * Time.deltaTime);
                MoveProperties();
                gameObject.GetComponent<PathDataHandler>().RecordKeyFrames();
                // MoveTowards returns the target itself once it is within one step, so the
                // distance reaches exactly 0 and this test ends the spawn.
                if (Vector2.Distance(transform.position, newPosition) <= 0)
                {
                    AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.LeafDrop, 1.0f);
                    currentState = PlatformState.Stop;
                }
                break;

            case PlatformState.Move:
                transform.position = Vector2.MoveTowards(transform.position, newPosition, platformSpeed * Time.deltaTime);
                MoveProperties();
                gameObject.GetComponent<PathDataHandler>().RecordKeyFrames();
                if (Vector2.Distance(transform.position, newPosition) <= 0)
                {
                    transform.rotation = new Quaternion(0, 0, 0, 0);
                    currentState = PlatformState.Stop;
                }
                break;

            case PlatformState.Fall:
                // A fall uses a fixed 12 units per second and ignores platformSpeed.
                transform.position = Vector2.MoveTowards(transform.position, newPosition, 12 * Time.deltaTime);
                MoveProperties();
                gameObject.GetComponent<PathDataHandler>().RecordKeyFrames();
                if ( Vector2.Distance (transform.position , newPosition ) <= 0)
                {
                    // From the fall target the crash continues straight down to y = -12 in the
                    // same column.
                    fallingPos = new Vector2(transform.position.x, -12f);
                    currentState = PlatformState.Crash;
                }
                break;

            case PlatformState.Drop:
                transform.position = Vector2.MoveTowards(transform.position, newPosition, platformSpeed * Time.deltaTime);
                // Lerp with a factor of 5 times deltaTime eases the rotation toward newRotation,
                // closing about that fraction of the remaining gap each frame.
                transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, 5* Time.deltaTime);
                MoveProperties();
                gameObject.GetComponent<PathDataHandler>().RecordKeyFrames();
                if (Vector2.Distance(transform.position, newPosition) <= 0)
                {
                    // nextPos is read before CheckMoves, so the platform heads for the cell of the
                    // entry already loaded while the cursor moves on to the next entry.
                    newPosition = GridManager.Instance.GridPositions[nextPos];
                    CheckMoves();
                    AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.LeafDrop , 1.0f);
                    currentState = PlatformState.Move;
                    
                }
                break;

            case PlatformState.Crash:
                // The crash runs 14 units per second faster than platformSpeed and heads for
                // fallingPos rather than newPosition.
                transform.position = Vector2.MoveTowards(transform.position, fallingPos, (platformSpeed+14) * Time.deltaTime);
                transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, 5* Time.deltaTime);
                MoveProperties();
                gameObject.GetComponent<PathDataHandler>().RecordKeyFrames();
                // Arrival here uses a 0.1 tolerance instead of an exact match.
                if (Vector2.Distance(transform.position, fallingPos) <= 0.1)
                {
                    // A cube is destroyed without WaitAndStop, so a platform carrying a cube stays
                    // in Crash after this point, recording the cube's death once; mummy and empty
                    // platforms respawn.
                    if (isCube)
                    {
                        if (!cube.GetComponent<PathDataHandler>().death)
                        {
                            cube.GetComponent<PathDataHandler>().RecordDeath();
                            cube.GetComponent<Shapes>().SetState(Shapes.ShapeState.Destroy);
                        }
                    }
                    else if (isMummy)
                    {
                        mummy.GetComponent<PathDataHandler>().RecordDeath();
                        mummy.GetComponent<Shapes>().isFalls = true;
                        mummy.GetComponent<Shapes>().SetState(Shapes.ShapeState.Destroy);
                        WaitAndStop();
                    }
                    else
                    {
                        WaitAndStop();
                    }
                }
                break;

            case PlatformState.Stop: //Check if all platform are finished 
                MoveProperties();
                // Stays in Stop, keeping its attachments aligned, until PlatformManager has both
                // its stop and idle flags set.
                if (PlatformManager.Instance.platformStop && PlatformManager.Instance.platformIdle)
                {
                    currentState = PlatformState.Idle;
                }
                break;
        }
    }

    #endregion

    #region Move Function

    /// <summary>
    /// Advances the cursor one entry and wraps: with lastIndex 3 and nextMove 3, nextMove becomes
    /// -1 and SetMoves(1) loads positions[0].
    /// </summary>
    public void CheckMoves()
    {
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

    public void ReverseMoves()
    {
        //Should move backwards if current is not at 0th element in Move Order or End of Order
        if (nextMove == 0)
        {
            // At index 0 the reverse step wraps to the end: nextMove becomes lastIndex - 1, and
            // SetMoves(1) reads positions[lastIndex].
            nextMove = lastIndex - 1;
            SetMoves(1);
        }
        else
        {
            // Minus 2 here and plus 1 in SetMoves nets one step back, e.g. nextMove 3 loads
            // positions[2].
            nextMove = nextMove - 2;
            SetMoves(1);
        }
    }

    /// <summary>
    /// With drop set, SetMoves(0) nets two steps back, e.g. nextMove 4 loads positions[2];
    /// otherwise each branch nets one step back, except at the wrap point, which jumps to
    /// positions[lastIndex].
    /// </summary>
    public void ReverseFallsMoves()
    {
        if(drop)
        {
            nextMove -= 2;
            SetMoves(0);
        }
        else if(firstFall == false)
        {
            if(nextMove == 1)
            {
                // Without firstFall the wrap point is index 1, e.g. lastIndex 5 gives 4 here and
                // SetMoves(1) loads positions[5].
                nextMove = lastIndex - 1;
                SetMoves(1);
            }
            else
            {
                nextMove -= 2;
                SetMoves(1);
            }
        }
        else
        {
            // With firstFall the wrap happens at index 1 + movesToWait instead of at index 1.
            if (nextMove == 1 + movesToWait)
            {
                // Example: lastIndex 6, movesToWait 2 gives 4, then SetMoves(2) reads index 6.
                nextMove = (lastIndex - (movesToWait));
                SetMoves(movesToWait);
            }
            else
            {
                nextMove -= 2;
                SetMoves(1);
            }
        }
    }

    void SetMoves(int count)
    {
        // nextMove past lastIndex throws IndexOutOfRangeException; callers keep it within 0..lastIndex.
        nextMove = nextMove + count;
        pos = positions[nextMove];

        //If element is a number save it in nextPos
        if (pos != "F" && pos != "N" && pos != "G" && pos != "D" && pos != "U")
        {
            // Non-letter entries must be integer text or int.Parse throws FormatException; a
            // letter keeps the previous nextPos.
            nextPos = int.Parse(pos);
        }
    }

    /// <summary>
    /// Picks Fall for an F entry and Move otherwise, then advances the cursor; neither branch sets
    /// newPosition, so the target must already be in place.
    /// </summary>
    void WaitAndMove()
    {
        if(Pos == "F")
        {
            SetState(PlatformState.Fall);
        }
        else
        {
            SetState(PlatformState.Move);
        }
        CheckMoves();
    }

    /// <summary>
    /// Makes the same choice as WaitAndMove, but a non-F entry enters Spawn with its extra speed.
    /// </summary>
    void WaitAndSpawn()
    {
        if (Pos == "F")
        {
            SetState(PlatformState.Fall);
        }
        else
        {
            SetState(PlatformState.Spawn);
        }
        CheckMoves();
    }

    /// <summary>
    /// Respawns the platform above its next cell: it jumps to y = 13 over the target column and
    /// Spawn brings it down. Each N entry is passed over by advancing and recursing, and any other
    /// letter reuses the last numeric nextPos.
    /// </summary>
    void WaitAndStop()
    {
        if(pos != "N")
        {
            newPosition = GridManager.Instance.GridPositions[nextPos];
            transform.rotation = new Quaternion(0, 0, 0, 0);
            transform.position = new Vector3(newPosition.x ,13); //Set to top of Grid
            newPosition = GridManager.Instance.GridPositions[nextPos];
            CheckMoves();
            SetState(PlatformState.Spawn);
        }
        else
        {
            CheckMoves();
            WaitAndStop();
        }
   
    }

    /// <summary>
    /// Copies this platform's position onto each attached object that is set; fire, cube and mummy
    /// also take its rotation, while the lines and the arrow keep their own.
    /// </summary>
    private void MoveProperties() //Movement of line and fire sprites
    {
        if (line1 != null)
        {
            line1.transform.position = transform.position;
        }
        if (line2 != null)
        {
            line2.transform.position = transform.position;
        }
        if (arrow != null)
        {
            arrow.transform.position = transform.position;
        }
        if (fire != null)
        {
            fire.transform.position = transform.position;
            fire.transform.rotation = transform.rotation;
        }
        if (cube != null)
        {
            cube.transform.position = transform.position;
            cube.transform.rotation = transform.rotation;
        }
        if (mummy != null)
        {
            mummy.transform.position = transform.position;
            mummy.transform.rotation = transform.rotation;
            // Outside undo the mummy records keyframes only in Fall and Crash, in step with the
            // platform's own RecordKeyFrames call in that frame.
            if(gameObject.GetComponent<PathDataHandler>().isUndo == false)
            {
                if (currentState == PlatformState.Fall || currentState == PlatformState.Crash)
                {
                    mummy.GetComponent<PathDataHandler>().RecordKeyFrames();
                }
            }
        }
    }

#endregion
}
