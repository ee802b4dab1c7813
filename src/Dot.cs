/*
 * A point object that guides overlapping pieces, but only while the undo system is idle and no
 * join is in progress. Each trigger contact marks the dot as holding a mummy or not and hands its
 * position to Arrow and Line objects touching it. It also calls the matching direction handler on
 * Shapes for Up, Down, Left and Right colliders. A static list of all live dots lets the whole set
 * switch these move checks off and on together.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dot : MonoBehaviour {
	#region test
	
    /// <summary>
    /// Shared by every instance: created by the first Awake and set back to null when the last dot
    /// is destroyed.
    /// </summary>
    static List<Dot> allDots;

	/// <summary>
	/// When false, Check ignores direction colliders, while the mummy, arrow and line handling
	/// still runs.
	/// </summary>
	bool CheckMoves ;
	#endregion
    public bool isMummy;
    int floor;
	// Use this for initialization
	protected void Awake ()
	{
		if (allDots == null)
        {
            allDots = new List<Dot>();
        }

        allDots.Add(this);
        isMummy = false;
        floor = 0;
        CheckMoves = true;

    }

    public int Floor
    {
        get
        {
            return floor;
        }

        set
        {
            floor = value;
        }
    }

    protected void OnDestroy()
    {
        allDots.Remove(this);
        if (allDots.Count == 0)
        {
            allDots = null;
        }
    }


	#region test
	/// <summary>
	/// Changes only dots whose own object is active, so an inactive dot keeps its old flag until a
	/// later call finds it active. Both toggles return null, and callers get nothing from the
	/// return value.
	/// </summary>
	public static Dot DisableMovesChecking()
    {
        foreach (Dot dot in allDots)
        {
            if (dot.gameObject.activeSelf)
            {
                dot.CheckMoves = false;
            }
        }

        return null;
    }


    public static Dot EnableMovesChecking()
    {
        foreach (Dot dot in allDots)
        {
            if (dot.gameObject.activeSelf)
            {
                dot.CheckMoves = true;
            }
        }

        return null;
    }

	#endregion

    private void OnTriggerStay2D(Collider2D other)
    {
        // Every stay callback re-runs all checks, so the positions and flags written to arrows,
        // lines and shapes are refreshed for as long as contact lasts.
        if (UndoSysytem.Instance.GetState() == UndoSysytem.UndoState.Idle && !ShapeManager._instance.isJoined)
        {
            #region For Mummies
            if (other.CompareTag("Mummy"))
            {
                isMummy = true;
            }

            // A Fire contact clears the mummy mark. If a Mummy contact is staying at the same
            // time, the order of the trigger calls decides the value for that frame.
            if (other.CompareTag("Fire"))
            {
                isMummy = false;
            }

            if (other.CompareTag("ArrowD"))
            {
                Arrow arrow = other.GetComponentInParent<Arrow>();

                // Only arrows on the same floor react. A mummy dot flags the arrow instead of
                // giving it this dot as its destination.
                if (arrow.Floor == floor)
                {
                    if (isMummy)
                    {
                        arrow.IsMummy = true;
                    }
                    else
                    {
                        arrow.IsMummy = false;
                        arrow.Destination = gameObject.transform.position;
                    }
                }


            }

            if (other.CompareTag("Start"))
            {
                Line line = other.GetComponentInParent<Line>();
                line.StartPos = gameObject.transform.position;
                if (!isMummy)
                {
                    line.IsMummyS = true;
                }
            }
            if (other.CompareTag("End"))
            {
                Line line = other.GetComponentInParent<Line>();
                line.EndPos = gameObject.transform.position;
                if (!isMummy)
                {
                    line.IsMummyE = true;
                }
            }
            #endregion




            Check(other.gameObject);
        }
        
    }

    private void Check(GameObject other)
    {
        if (other.gameObject != null)
        {
            if (other.CompareTag("Up") && CheckMoves)
            {
                Shapes tempShape = other.GetComponentInParent<Shapes>();
                // The move is passed on unless both the shape and this dot are marked mummy.
                if (!tempShape.IsMummy || !isMummy)
                {
                    tempShape.OnUp(other.gameObject, gameObject.transform.position);
                }

            }
            if (other.CompareTag("Down") && CheckMoves)
            {
                Shapes tempShape = other.GetComponentInParent<Shapes>();
                if (!tempShape.IsMummy || !isMummy)
                {
                    tempShape.OnDown(other.gameObject, gameObject.transform.position);
                }

            }
            if (other.CompareTag("Left") && CheckMoves)
            {
                Shapes tempShape = other.GetComponentInParent<Shapes>();
                if (!tempShape.IsMummy || !isMummy)
                {
                    tempShape.OnLeft(other.gameObject, gameObject.transform.position);
                }

            }
            if (other.CompareTag("Right") && CheckMoves)
            {
                Shapes tempShape = other.GetComponentInParent<Shapes>();
                if (!tempShape.IsMummy || !isMummy)
                {
                    tempShape.OnRight(other.gameObject, gameObject.transform.position);
                }

            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Leaving a Mummy trigger clears the mark, while Fire clears it during contact.
        if (other.CompareTag("Mummy"))
        {
            isMummy = false;
        }
    }

}
