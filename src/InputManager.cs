using UnityEngine;

/// <summary>
/// Turns the first touch, or the mouse, into a click and a release on the object pressed, and one
/// swipe per drag. Nothing is raised while input is disabled or a turn is being played.
/// </summary>
public class InputManager : MonoBehaviour
{
    private static InputManager inputManager;

    public delegate void InputEvent(GameObject g);
    public delegate void DragEvent(GameObject g, float swipeAngle);
    public event InputEvent OnClick;
    public event InputEvent OnRelease;
    public event DragEvent OnDrag;

    /// <summary>
    /// A turn may be played: cleared when a move starts, set again when the turn ends.
    /// </summary>
    public bool input = true;
    /// <summary>
    /// Set while panels and tutorials lock play.
    /// </summary>
    public bool inputDisable;

    GameObject pressed;
    Vector2 firstPosition;
    bool swiped;
    /// <summary>
    /// World units the finger must move before a drag counts as a swipe.
    /// </summary>
    float swipeResist = 0.5f;

    void Update()
    {
        if (inputDisable || !input)
            return;

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    Press(touch.position);
                    break;
                case TouchPhase.Moved:
                    Drag(touch.position);
                    break;
                case TouchPhase.Ended:
                    Release();
                    break;
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            Press(Input.mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            Drag(Input.mousePosition);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Release();
        }
    }

    void Press(Vector2 screenPosition)
    {
        firstPosition = Camera.main.ScreenToWorldPoint(screenPosition);
        Collider2D hit = Physics2D.OverlapPoint(firstPosition);
        pressed = hit != null ? hit.gameObject : null;
        swiped = false;
        if (pressed == null)
            return;
        OnClick?.Invoke(pressed);

        // In wrath mode a press on a lit enemy, its highlight named after the enemy, strikes it
        // once; the mode and enemyStriked are cleared when the turn ends.
        string name = pressed.name;
        if (Wrath.Instance.WRATHMODE && !Wrath.Instance.enemyStriked && (name == "Fire1" || name == "Mummy" || name == "Zombie" || name == "Kraken"))
        {
            Wrath.Instance.enemyStriked = true;
            Wrath.Instance.WrathStrike(pressed, name);
        }
    }

    /// <summary>
    /// The angle is in degrees, 0 to 360 counter-clockwise from +x.
    /// </summary>
    void Drag(Vector2 screenPosition)
    {
        if (pressed == null || swiped)
            return;

        Vector2 position = Camera.main.ScreenToWorldPoint(screenPosition);
        if (Vector2.Distance(firstPosition, position) > swipeResist)
        {
            swiped = true;
            float swipeAngle = Mathf.Atan2(position.y - firstPosition.y, position.x - firstPosition.x) * Mathf.Rad2Deg;
            if (swipeAngle < 0)
                swipeAngle += 360;
            OnDrag?.Invoke(pressed, swipeAngle);
        }
    }

    void Release()
    {
        if (pressed != null)
            OnRelease?.Invoke(pressed);
        pressed = null;
    }

    public static InputManager Instance
    {
        get
        {
            if (inputManager == null)
            {
                inputManager = FindObjectOfType<InputManager>();
            }

            return inputManager;
        }
    }
}
