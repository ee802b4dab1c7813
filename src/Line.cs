/*
 * Tracks a line segment's start and end positions, the floor it sits on, and whether a mummy or an
 * arrow overlaps it. Assigning StartPos or EndPos also raises the read-only Start or End flag, and
 * the platform-stop event clears all flags for the next move. While the undo system is idle, a
 * line touching another line's Start- or End-tagged collider with the same direction and floor
 * pushes its own start or end position into that line.
 */
using UnityEngine;

public class Line : MonoBehaviour
{

    Vector3 startPos;
    Vector3 endPos;
    public string direction;
    int floor;
    bool start, end;
    bool isMummyE;
    bool isMummyS;
    bool isArrow;

    public Vector3 StartPos
    {
        get => startPos;

        // This setter is the only place the start flag is raised; EndPos does the same for end.
        set
        {
            startPos = value;
            start = true;
        }
    }

    public Vector3 EndPos
    {
        get => endPos;

        set
        {
            endPos = value;
            end = true;
        }
    }

    public int Floor
    {
        get => floor;

        set
        {
            floor = value;
        }
    }

    public bool Start
    {
        get => start;
    }

    public bool End
    {
        get => end;
    }

    public bool IsMummyS
    {
        get => isMummyS;

        set
        {
            isMummyS = value;
        }
    }

    public bool IsMummyE
    {
        get => isMummyE;

        set
        {
            isMummyE = value;
        }
    }

    public bool IsArrow
    {
        get => isArrow;

        set
        {
            isArrow = value;
        }
    }

    private void OnEnable()
    {
        // Every platform stop clears the flags, while the stored positions keep their last values.
        PlatformManager.Instance.OnPlatformStop += Reset;
    }

    private void OnDisable()
    {
        PlatformManager.Instance.OnPlatformStop -= Reset;
    }

    void Reset()
    {
        start = false;
        end = false;
        IsMummyS = false;
        IsMummyE = false;
        isArrow = false;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (UndoSysytem.Instance.GetState() == UndoSysytem.UndoState.Idle)
        {
            if (other.CompareTag("Start"))
            {
                // The Line is looked up through the other collider's parents, so a tagged collider
                // must sit under a Line.
                Line line = other.GetComponentInParent<Line>();
                if (line.direction == direction && line.Floor == floor)
                {
                    line.StartPos = startPos;
                }
            }

            if (other.CompareTag("End"))
            {
                Line line = other.GetComponentInParent<Line>();
                if (line.direction == direction && line.Floor == floor)
                {
                    line.EndPos = endPos;
                }
            }

            if (other.CompareTag("Arrow"))
            {
                isArrow = true;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Leaving a mummy clears both mummy flags together.
        if (other.CompareTag("Mummy"))
        {
            IsMummyE = false;
            IsMummyS = false;
        }

        if (other.CompareTag("Arrow"))
        {
            IsArrow = false;
        }
    }
}
