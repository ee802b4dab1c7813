/*
 * Arrows act through trigger overlaps. On each physics step of an overlap, while the undo system
 * reports Idle, an arrow hands its position to whatever it touches on its own floor. For Up, Down,
 * Left and Right colliders it calls the shape's direction handler, for ArrowD it sets the other
 * arrow's Destination, and for Start and End it moves a Line end. The move and mummy flags are
 * static, so every arrow shares them; Awake and Reset clear both.
 */
using UnityEngine;

/// <summary>
/// While the undo system is idle, an arrow pulls overlapping shapes, other arrows and line ends
/// on the same floor to its own position.
/// </summary>
public class Arrow : MonoBehaviour
{
    /// <summary>
    /// Only stored here to be read back through Destination; the setter's real effect is raising
    /// the shared move flag.
    /// </summary>
    Vector3 destination;
    /// <summary>
    /// Static, so one flag serves every Arrow: once any arrow's Destination is set, direction
    /// handlers fire for all arrows until Reset or the next Awake clears it.
    /// </summary>
    static bool isMove;
    static bool isMummy;         //是否中毒

    int floor;

    /// <summary>
    /// Because the flags are static, each arrow that wakes clears them for every arrow already in
    /// the scene.
    /// </summary>
    private void Awake()
    {
        floor = 0;
        isMummy = false;
        isMove = false;
    }


    public static void Reset()
    {
        isMummy = false;
        isMove = false;
    }

    public Vector3 Destination
    {
        get { return destination; }
        set
        {
            destination = value;
            isMove = true;
        }
    }

    public int Floor
    {
        get { return floor; }
        set
        {
            floor = value;
        }
    }

    /// <summary>
    /// Reads and writes the static flag, so setting it on one arrow changes it for all arrows.
    /// </summary>
    public bool IsMummy
    {
        get { return isMummy; }
        set
        {
            isMummy = value;
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // OnTriggerStay2D fires on each physics step while overlapping, so these assignments
        // repeat for as long as the overlap and the Idle state last.
        if (UndoSysytem.Instance.GetState() == UndoSysytem.UndoState.Idle)
        {
            SetMoves(other.gameObject);
            if (other.CompareTag("ArrowD"))
            {
                Arrow arrow = other.GetComponentInParent<Arrow>();

                if(arrow.Floor==floor){
                    // Going through the setter also raises the shared move flag, so pulling one
                    // arrow enables direction moves for all arrows.
                    arrow.Destination = this.gameObject.transform.position;
                }
               
            }
            if (other.CompareTag("Start"))
            {
                Line line = other.GetComponentInParent<Line>();
                if(line.Floor==floor){
                     line.StartPos = this.gameObject.transform.position;
                }
               
            }
            if (other.CompareTag("End"))
            {
                Line line = other.GetComponentInParent<Line>();
                if(line.Floor==floor){
                    line.EndPos = this.gameObject.transform.position;
                }
               
            }
        }

    }


    //当子弹方向与图形相应方向一致且子弹可以移动时 移动对应物体至子弹终结处
    void SetMoves(GameObject other)
    {
        Shapes shape;
        if (other.CompareTag("Up"))
        {
            if (isMove)
            {
                shape = other.GetComponentInParent<Shapes>();
                if (shape!=null && shape.Floor == floor)
                {
                   

                    // The move is skipped only when both the shape and the shared arrow flag are
                    // mummy; a mummy shape still moves for a non-mummy arrow.
                    if (!(shape.IsMummy && isMummy))
                    {
                        shape.OnUp(other.gameObject, this.gameObject.transform.position);
                    }

                }

            }
        }
        if (other.CompareTag("Down"))
        {
            if (isMove)
            {
                shape = other.GetComponentInParent<Shapes>();

                if (shape != null && shape.Floor == floor)
                {
                  

                    if (!(shape.IsMummy && isMummy))
                    {
                        shape.OnDown(other.gameObject, this.gameObject.transform.position);
                    }


                }

            }
        }
        if (other.CompareTag("Left"))
        {
            if (isMove)
            {
                shape = other.GetComponentInParent<Shapes>();

                if (shape != null && shape.Floor == floor)
                {
                   
                    if (!(shape.IsMummy && isMummy))
                    {
                        shape.OnLeft(other.gameObject, this.gameObject.transform.position);
                    }
                }

            }
        }
        if (other.CompareTag("Right"))
        {
            if (isMove)
            {
                shape = other.GetComponentInParent<Shapes>();
                if (shape != null && shape.Floor == floor)
                {
                   

                    if (!(shape.IsMummy && isMummy))
                    {
                        shape.OnRight(other.gameObject, this.gameObject.transform.position);
                    }

                }

            }

        }

    }



}
