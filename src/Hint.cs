/*
 * Plays back a scripted solution for the current level. Awake reads the level's comma-separated
 * cell indices and move codes, where a code's digit picks the first or second cube and its letter
 * picks an arrow. Init, run 1.05 seconds after Start, finds the two cubes and, if a hint is
 * already active, shows the first arrow. After each move CheckRightMove advances to the step for
 * MovesManager.movesMade and sets restart when the player has left the script. HintButton then
 * reloads the level in that case, and otherwise shows the next arrows. Level 0 has no script.
 */
using UnityEngine;

public class Hint : MonoBehaviour
{
    private static Hint hint;
    private GameObject CUBE1;
    private GameObject CUBE2;
    /// <summary>
    /// One entry per level starting at level 1, each a comma-separated list; hintOrder holds grid
    /// indices and hintDirection holds codes such as "1U".
    /// </summary>
    public string[] hintOrder;
    public string[] hintDirection;
    private string[] positions;
    private string[] directions;
    private int index;
    private int move;

    private string direction;
    public string HINTDIRECTION
    {
        get { return direction; }
        set { direction = value; }
    }

    private bool restart;
    public bool RESTART
    {
        get {
            return restart; }
        set { restart = value; }
    }
    
    /// <summary>
    /// Steps to reveal per hint activation; hintcount counts those already shown.
    /// </summary>
    private int hintsToshow; 
    private int hintcount;

    private bool enableUI;

    private void Awake()
    {
        if(LevelManager.instance.currentLevel != 0)
        {
            // Level 1 reads element 0; move is still 0, so the first step is loaded.
            positions = hintOrder[LevelManager.instance.currentLevel - 1].Split(',');
            directions = hintDirection[LevelManager.instance.currentLevel - 1].Split(',');
            index = int.Parse(positions[move]);
            direction = directions[move];
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        if (LevelManager.instance.currentLevel != 0)
        {
            Invoke("Init", 1.05f);
        }
        // Scheduled on every level; HintButton does nothing until it runs.
        Invoke("EnableUI", 1.2f);
    }

    void EnableUI()
    {
        enableUI = true;
    }

    void Init()
    {
        SetDefaultCube();
        if (HintController.Instance.ISHINT)
        {
            GamePlay._instance.EnablePowerUps(false);
            PostProcessingController.Instance.CURRENTSTATE = PostProcessingController.PowerUpState.Hint;
            ActiveHintDirection();
        }
        SetHintCount();
    }

    /// <summary>
    /// HINTCLICKED lives on the persistent HintController, so the count carries over a reload:
    /// three presses reveal three steps, while zero still reveals one.
    /// </summary>
    void SetHintCount() {
        if (HintController.Instance.HINTCLICKED == 0)
        {
            hintsToshow = 1;
        }
        else
        {
            hintsToshow = HintController.Instance.HINTCLICKED;
        }
    }

    void SetDefaultCube()
    {
        // The cube standing on the first step's cell becomes CUBE1 and is marked ISDEFAULT; every
        // other cube is assigned to CUBE2 in turn, so with more than two cubes the last one in
        // list order remains.
        foreach (GameObject cube in ShapeManager._instance.CUBE_LIST)
        {
            if (cube.transform.position == GridManager.Instance.GridPositions[index])
            {
                CUBE1 = cube;
                CUBE1.GetComponent<Shapes>().ISDEFAULT = true;
            }
            else
            {
                CUBE2 = cube;
            }
        }
    }

    void SetNextMove()
    {
        // The step comes from the global move count. Once that count reaches initialMoves the
        // script is finished, so restart is set, HintClicked is written to PlayerPrefs and the
        // hint is closed.
        move = MovesManager.Instance.movesMade;
        if (move < MovesManager.Instance.initialMoves)
        {
            index = int.Parse(positions[move]);
            direction = directions[move];
        }
        else
        {
            restart = true;
            PlayerPrefs.SetInt("HintClicked", 1);
            DisableHint();
        }
    }

    public void CheckRightMove()
    {
        if (LevelManager.instance.currentLevel != 0)
        {
            SetNextMove(); 
            if (!restart)
            {
                // With a mummy present, the whole swipe history is compared with the script.
                // Otherwise only the position of the cube the next move is for (its code's first
                // character) is checked against the expected cell.
                if (ShapeManager._instance.isMummy)
                {
                    CheckHint();
                }
                else
                if ((direction[0] == '2' ? CUBE2 : CUBE1).transform.position != GridManager.Instance.GridPositions[index])
                {
                    restart = true;
                }
            }
            if (HintController.Instance.ISHINT)
            {
                // With hintsToshow 2, the first move shows the next arrows (1 < 2) and the second
                // closes the hint.
                hintcount++;
                if (hintcount < hintsToshow)
                {
                    ActiveHintDirection();
                }
                else
                {
                    DisableHint();
                }
            }
        }
    }
    void CheckHint()
    {
        string history = ShapeManager._instance.directionMoved;
        // The array is replaced by the split result; the history must hold at least move entries,
        // and any mismatch among the first move of them sets restart.
        string[] swipes = new string[move]; 
        swipes = history.Split(',');
        for(int i=0; i<move; i++)
        {
            if (directions[i] != swipes[i])
            {
                restart = true;
            }
        }
    }

    void DisableHint()
    {
        if (HintController.Instance.ISHINT)
        {
            AudioManager.Instance.StopSoundefx();
        }
        HintController.Instance.ISHINT = false;
        // Arrows and active flags are cleared on both cubes; power-ups come back only if no merge
        // has happened, since a merge keeps them off.
        CheckCUBE1Arrows(0, false);
        CheckCUBE2Arrows(0, false);
        CUBE1.GetComponent<Cubes>().ISACTIVECUBE = false;
        CUBE2.GetComponent<Cubes>().ISACTIVECUBE = false;
        hintsToshow = 0;
        GamePlay._instance.CheckPowerUpButtons();
        if(!ShapeManager._instance.isJoined)
        {
            GamePlay._instance.EnablePowerUps(true);
        }
        PostProcessingController.Instance.CURRENTSTATE = PostProcessingController.PowerUpState.Reset;
        TimeManager.Instance.FreezeTime = false;
    }

    public void DisableTrial()
    {
        // Same arrow and active-cube cleanup as DisableHint, without touching the hint flag,
        // power-ups, post-processing or time.
        CheckCUBE1Arrows(0, false);
        CheckCUBE2Arrows(0, false);
        CUBE1.GetComponent<Cubes>().ISACTIVECUBE = false;
        CUBE2.GetComponent<Cubes>().ISACTIVECUBE = false;
    }

    public void HintButton()
    {
        if (enableUI)
        {
            // Ignored before EnableUI, while GamePlay's Level12Gesture2 or Level12Tutorial object
            // is active, during a move, while paused, or while input is off; HintCount is only
            // checked to be positive here.
            if (!GamePlay._instance.Level12Gesture2.activeSelf && !GamePlay._instance.Level12Tutorial.activeSelf && !ShapeManager._instance.isMove && !GameManager.instance.isPaused && InputManager.Instance.input)
            {
                if (PlayerManager.Instance.HintCount > 0)                 
                {
                    HintController.Instance.HINTCLICKED++;
                    PostProcessingController.Instance.CURRENTSTATE = PostProcessingController.PowerUpState.Hint;
                    TimeManager.Instance.FreezeTime = true;
                    AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.hint, 1f);

                    if (restart)
                    {
                        // ISHINT is set before GenerateLevel, so the reloaded level's Init finds
                        // it and shows the first arrow.
                        GamePlay._instance.EnablePowerUps(false);
                        HintController.Instance.ISHINT = true;
                        LevelManager.instance.GenerateLevel(LevelManager.instance.currentLevel);
                    }
                    else
                    {
                        GamePlay._instance.EnablePowerUps(false);
                        HintController.Instance.ISHINT = true;
                        SetHintCount();
                        ActiveHintDirection();
                    }
                }
            }
        }
    }
    private void ActiveHintDirection()
    {
        // The letter picks the arrow child (U 0, D 1, L 2, R 3) and the digit picks the cube; the
        // other cube's arrow container is hidden. An unknown code changes nothing.
        switch (direction)
        {
            case "1U":
                CheckCUBE2Arrows(0, false);
                CheckCUBE1Arrows(0, true);
                CUBE1.GetComponent<Cubes>().ISACTIVECUBE = true;
                CUBE2.GetComponent<Cubes>().ISACTIVECUBE = false;
                break;
            case "1D":
                CheckCUBE2Arrows(1, false);
                CheckCUBE1Arrows(1, true);
                CUBE1.GetComponent<Cubes>().ISACTIVECUBE = true;
                CUBE2.GetComponent<Cubes>().ISACTIVECUBE = false;
                break;
            case "1L":
                CheckCUBE2Arrows(2, false);
                CheckCUBE1Arrows(2, true);
                CUBE1.GetComponent<Cubes>().ISACTIVECUBE = true;
                CUBE2.GetComponent<Cubes>().ISACTIVECUBE = false;
                break;
            case "1R":
                CheckCUBE2Arrows(3, false);
                CheckCUBE1Arrows(3, true);
                CUBE1.GetComponent<Cubes>().ISACTIVECUBE = true;
                CUBE2.GetComponent<Cubes>().ISACTIVECUBE = false;
                break;
            case "2U":
                CheckCUBE1Arrows(0, false);
                CheckCUBE2Arrows(0, true);
                CUBE1.GetComponent<Cubes>().ISACTIVECUBE = false;
                CUBE2.GetComponent<Cubes>().ISACTIVECUBE = true;
                break;
            case "2D":
                CheckCUBE1Arrows(1, false);
                CheckCUBE2Arrows(1, true);
                CUBE1.GetComponent<Cubes>().ISACTIVECUBE = false;
                CUBE2.GetComponent<Cubes>().ISACTIVECUBE = true;
                break;
            case "2L":
                CheckCUBE1Arrows(2, false);
                CheckCUBE2Arrows(2, true);
                CUBE1.GetComponent<Cubes>().ISACTIVECUBE = false;
                CUBE2.GetComponent<Cubes>().ISACTIVECUBE = true;
                break;
            case "2R":
                CheckCUBE1Arrows(3, false);
                CheckCUBE2Arrows(3, true);
                CUBE1.GetComponent<Cubes>().ISACTIVECUBE = false;
                CUBE2.GetComponent<Cubes>().ISACTIVECUBE = true;
                break;
        }
    }

    private void CheckCUBE1Arrows(int child, bool Enable)
    {
        // Child 12 holds the four arrows; hiding turns only the container off and leaves each
        // arrow's own state, while showing enables just the chosen arrow.
        CUBE1.transform.GetChild(12).gameObject.SetActive(Enable);
        if (Enable)
        {
            for (int i = 0; i < 4; i++)
            {
                if (i == child)
                {
                    CUBE1.transform.GetChild(12).GetChild(i).gameObject.SetActive(Enable);
                }
                else
                {
                    CUBE1.transform.GetChild(12).GetChild(i).gameObject.SetActive(!Enable);
                }
            }
        }
    }
    private void CheckCUBE2Arrows(int child, bool Enable)
    {

        CUBE2.transform.GetChild(12).gameObject.SetActive(Enable);
        if (Enable)
        {
            for (int i = 0; i < 4; i++)
            {
                if (i == child)
                {
                    CUBE2.transform.GetChild(12).GetChild(i).gameObject.SetActive(Enable);
                }
                else
                {
                    CUBE2.transform.GetChild(12).GetChild(i).gameObject.SetActive(!Enable);
                }
            }
        }
    }

    public static Hint Instance
    {
        get
        {
            if (hint == null)
            {
                // Found on first use and cached.
                hint = FindObjectOfType<Hint>();
            }
            return hint;
        }
    }
}
