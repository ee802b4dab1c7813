/*
 * Keeps, across scene loads, whether a hint is showing and how many times the hint button has been
 * pressed; HintReset always clears the flag and clears the count only when asked.
 */
using UnityEngine;

public class HintController : MonoBehaviour
{
    private static HintController hintController;
    private bool isHint;
    private int hintClicked;

    #region exposed data
    public bool ISHINT
    {
        get { return isHint; }
        set { isHint = value; }
    }

    public int HINTCLICKED
    {
        get { return hintClicked; }
        set { hintClicked = value; }
    }
    #endregion

    private void Awake()
    {
        // A copy in a scene loaded again gives way to the one already kept.
        if (Instance != this)
        {
            // Destroy(this) removes only this component from its GameObject.
            Destroy(this);
            return;
        }
        // Passing the component keeps its GameObject alive across scene loads.
        DontDestroyOnLoad(this);
    }

    #region exposed methods
    public void HintReset(bool hintClick)
    {
        if (hintClick)
        {
            hintClicked = 0;
        }
        isHint = false;
    }
    #endregion

    #region instance
    public static HintController Instance
    {
        get
        {
            if (hintController == null)
            {
                hintController = FindObjectOfType<HintController>();
            }
            return hintController;
        }
    }
    #endregion
}
