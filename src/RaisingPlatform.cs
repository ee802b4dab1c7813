/*
 * A platform that acts on PlatformManager's OnElementMove event by reading its current script
 * entry: N holds still, G returns to groundPos, and D or U move down or up by 0.67 units, with
 * floor counting the steps. Any other entry, including grid indices and F, changes nothing here
 * but still advances the cursor. Trigger contacts attach cubes, mummies, fire, arrows and lines so
 * the base class carries them, and a Dot child receives the floor value.
 */
using UnityEngine;

public class RaisingPlatform : Platform {

    //Lower or Higher from its default position
    public float groundLevel;

    //Platform in between D(lower) and U(Higher)
    float raisingPoint = 0.67f;

    Dot dot;
    bool isDot;

    Vector2 groundPos;

    #region Monobehavior

    public override void Start()
    {
        base.Start();
        // Unity appends "(Clone)" to instantiated copies, so only spawned instances look up the
        // Dot on child index 1 and pass it the floor.
        if (gameObject.name == "RaisingPlatform(Clone)")
        {
            dot = gameObject.transform.GetChild(1).GetComponent<Dot>();
            isDot = true;
        }
        
        // groundLevel is an absolute y, used by G to return the platform to the ground of this
        // column.
        groundPos = new Vector2(gameObject.transform.position.x, groundLevel);
        CheckGroundLevel();
    }

    void CheckGroundLevel()
    {
        if (isDot)
        {
            dot.Floor = floor;
        }
    }

    void OnEnable()
    {
        // Subscribes while enabled and unsubscribes in OnDisable, so a disabled platform ignores
        // element moves; PlatformManager.Instance must exist at both points.
        PlatformManager.Instance.OnElementMove += Move;
    }

    void OnDisable()
    {
        PlatformManager.Instance.OnElementMove -= Move;
    }

    #endregion

    void Move()
    {
        PlatformSpeed = 8.0f;
        switch (Pos)
        {
            case "N":
                NewPosition = transform.position;
                SetState(PlatformState.Move);
                break;
            case "G":
                NewPosition = groundPos;
                SetState(PlatformState.Move);
                floor = 0;
                break;
            case "D":
                // D and U move relative to the current y, e.g. y 2.0 gives 1.33 for D and 2.67 for
                // U.
                NewPosition = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y - raisingPoint);
                SetState(PlatformState.Move);
                floor -= 1;
                break;
            case "U":
                NewPosition = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y + raisingPoint);
                SetState(PlatformState.Move);
                floor += 1;
                break;
        }
        CheckGroundLevel();
        CheckMoves();
    }

    #region Collision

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
            Arrow = other.gameObject;
        }
        else if (other.CompareTag("Line"))
        {
            // Horizontal lines go to Line1 and any other direction to Line2.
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
    /// Only cubes and mummies are detached on exit; the fire, arrow and line links stay set.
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

    #endregion

}
