/*
 * Makes a platform follow the shared move cycle, and records which tagged objects are standing on
 * it. While enabled, its Move is subscribed to PlatformManager's OnElementMove event. Each time
 * that event fires, Move sets the speed, takes the grid position at NextPos as the target,
 * switches to the Move state, plays a sound and calls CheckMoves. The trigger callbacks store
 * references to overlapping objects by tag, and those fields are what the rest of the platform
 * logic reads.
 */
using UnityEngine;

public class MovingPlatform : Platform {
    void OnEnable()
    {
        // The subscription exists only while the component is enabled, so a disabled platform
        // ignores move events until it is enabled again.
        PlatformManager.Instance.OnElementMove += Move;
    }

    void OnDisable()
    {
        PlatformManager.Instance.OnElementMove -= Move;
    }


    void Move()
    {
        PlatformSpeed = 8f;

        // GridPositions is indexed by NextPos, so NextPos must be a valid index into that
        // collection when the event fires.
        NewPosition = GridManager.Instance.GridPositions[NextPos];
        SetState(PlatformState.Move);

        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.PlatformMove, 1.0f);
        CheckMoves();
    }


    void OnTriggerStay2D(Collider2D other)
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
            this.Arrow = other.gameObject;
        }
        else if (other.CompareTag("Line"))
        {
            // Line objects are sorted by their direction text: exactly "Horizontal" goes to Line1,
            // and any other value goes to Line2.
            if (other.gameObject.GetComponent<Line>().direction == "Horizontal")
            {
                Line1 = other.gameObject;
            }
            else
            {
                Line2 = other.gameObject;
            }
        }
    }

    /// <summary>
    /// Only the Cube and Mummy references and their flags are cleared on exit; Fire, Arrow and Line
    /// references stay set after those objects leave.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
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
