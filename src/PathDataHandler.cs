/*
 * Keeps an undo history of this object's transform. RecordKeyFrames appends position and rotation
 * snapshots. RecordSingleKey appends a snapshot plus a KeyPoints entry that marks the snapshot
 * index where a move ends. To undo, call SetFrames to count the snapshots between the last two
 * keys, then set isUndo. After that, Update pops one snapshot per frame and snaps the transform
 * back until the count runs out, and then drops the last key. Once death is set, recording stops.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One snapshot: position is stored as Vector2, so z is dropped, and rotation is stored as local
/// Euler angles.
/// </summary>
public class PointInTime
{
    public Vector2 positions;
    public Vector3 rotation;

    public PointInTime(Vector2 _positions, Vector3 _rotation)
    {
        positions = _positions;
        rotation = _rotation;
    }
}

/// <summary>
/// moves holds an index into the positions list (the last snapshot of a move), not a move count.
/// </summary>
public class KeyPoints
{
    public int moves;
    public bool isAlive;

    public KeyPoints(int _moves, bool _isAlive)
    {
        moves = _moves;
        isAlive = _isAlive;
    }
}

public class PathDataHandler : MonoBehaviour {
    private static PathDataHandler pathDataHandler;
    private float totalTime = 0.2f; 

    private List<PointInTime> positions = new List<PointInTime>();
    private List<KeyPoints> keypoints = new List<KeyPoints>();

    public bool isUndo;
    public bool isChecked;
    
                      
    private int keyframe;
    private int frameCounter;
    private int reverseCounter;

    private Vector3 currentPosition;
    private Vector3 previousPosition;
    private Vector3 currentRotation;
    private Vector3 previousRotation;
    private float elapsedTime;
    private int totalFrames;   
    public bool death;

    public List<PointInTime> POS
    {
        get
        {
            return positions;
        }
    }

    public List<KeyPoints> KEYPOINTS
    {
        get
        {
            return keypoints;
        }
    }

    // Use this for initialization
    void Awake()
    {
        keyframe = 1;
    }

    void Start()
    {
        // The first key gives the undo a baseline at snapshot index 0.
        RecordSingleKey();


    }

    // Update is called once per frame
    public void Update()
    {
        if (isUndo)
        {
            TotalFramesToMove();
        }
    }

    public void RecordSingleKey()
    {
        if (gameObject.activeSelf && death == false)
        {
            // A key is added only when the key count equals movesMade, which allows one key per
            // move. For example, at start there are 0 moves and 0 keys, so key 0 is added; with 3
            // moves and 3 keys, the fourth key is added.
            if (keypoints.Count == MovesManager.Instance.movesMade)
            {
                positions.Add(new PointInTime(gameObject.transform.position, gameObject.transform.localEulerAngles));
                frameCounter = 0;
                keypoints.Add(new KeyPoints(positions.Count - 1, true));
            }
        }
        
    }

    /// <summary>
    /// Once death is true, both recording methods stop adding snapshots.
    /// </summary>
    public void RecordDeath()
    {
        if (Wrath.Instance.WRATHMODE)
        {
            // In wrath mode the last key is dropped instead of a new one being added. keypoints
            // must be non-empty here, or RemoveAt throws.
            keypoints.RemoveAt(keypoints.Count - 1);
        }
        else
        {
            keypoints.Add(new KeyPoints(positions.Count - 1, true));
        }

        death = true;
       
    }

    public void RemoveKeyFrames()
    {
        // Needs at least two keys. The difference between them is the number of snapshots recorded
        // for the last move; for example, keys at 2 and 7 remove the last 5 snapshots.
        int count = keypoints[keypoints.Count - 1].moves - keypoints[keypoints.Count - 2].moves;
        positions.RemoveRange(positions.Count - count, count);
    }

    public void FallsMove()
    {
    }

    /// <summary>
    /// Worked trace: with keys at 2 and 5, SetFrames gives 3. Each frame pops the top snapshot and
    /// targets the new top, so the targets are 4, then 3, then 2. totalFrames falls from 3 to 0,
    /// which ends the undo at snapshot 2.
    /// </summary>
    void TotalFramesToMove()
    {
        if (totalFrames >= 0)
        {
            RestorePositions();
        }
            totalFrames--;
            
            var t = (float)reverseCounter / keyframe;

            // Vector3.Lerp clamps t to 1, so at any frame time above 1 ms the transform lands
            // exactly on the target in a single frame.
            transform.position = Vector3.Lerp(transform.position, previousPosition, 1000 * Time.deltaTime);
            transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, previousRotation, 1000 * Time.deltaTime);
        
        // The final snap and the removal of the last key make the next undo start from the move
        // before this one.
        if(totalFrames <= 0)
        {
            isUndo = false;
            transform.position = previousPosition;
            reverseCounter = 0;
            totalFrames = 0;
            keypoints.RemoveAt(keypoints.Count - 1);
        }
    }

    /// <summary>
    /// Recomputes only when no undo frames are pending and two keys exist; otherwise totalFrames
    /// keeps its current value.
    /// </summary>
    public void SetFrames()
    {
        if(totalFrames <= 0 && keypoints.Count > 1)
        {
            totalFrames = keypoints[keypoints.Count - 1].moves - keypoints[keypoints.Count - 2].moves;
        }
    }

    public void RecordKeyFrames()
    {
        if (gameObject.activeSelf && death == false)
        {
            positions.Add(new PointInTime(gameObject.transform.position, gameObject.transform.localEulerAngles));
        }
    }

    /// <summary>
    /// With fewer than two snapshots nothing is popped, and the previous target values are kept.
    /// </summary>
    void RestorePositions()
    {
        int lastIndex = positions.Count - 1;
        int previousIndex = positions.Count - 2;
        
        if(previousIndex >= 0)
        {
            currentPosition = positions[lastIndex].positions;
            previousPosition = positions[previousIndex].positions;

            currentRotation = positions[lastIndex].rotation;
            previousRotation = positions[previousIndex].rotation;

            positions.RemoveAt(lastIndex);
        }
      
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is first added or reset.
    /// </summary>
    void Reset()
    {
        isUndo = false;
        if (positions.Count > 0)
            RemoveList();
        elapsedTime = 0.0f;
    }

    /// <summary>
    /// Throws if positions is empty.
    /// </summary>
    public void RemoveList()
    {
        positions.RemoveAt(positions.Count - 1);
    }

    /// <summary>
    /// Caches the first PathDataHandler found in the scene.
    /// </summary>
    public static PathDataHandler Instance
    {
        get
        {
            if (pathDataHandler == null)
            {
                pathDataHandler = FindObjectOfType<PathDataHandler>();
            }   

            return pathDataHandler;
        }
    }


}
