/*
 * Tracks the cubes and mummies in the scene and uses their states each frame to start and stop
 * PlatformManager's objects. InitShapes collects objects by their clone names. DestroyShape and
 * AddShape toggle an object's activity and keep the counts in step; losing down to one cube ends
 * the game as a loss. In Update, a latch in isStop makes MoveObjects fire once after the cubes
 * settle and StopObjects fire once after the mummies finish. CheckGameState schedules a win 0.6 s
 * after shapes join, except in the tutorial.
 */
using Pathfinding;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ShapeManager : MonoBehaviour {
    private static ShapeManager shapeManager;

    /// <summary>
    /// This nested enum hides the global Shapes class inside this type, which is why the state
    /// checks below write global::Shapes.
    /// </summary>
    public enum Shapes { Cube, Triangle };

    public delegate void MoveOpposite(GameObject g, Color c);
    public event MoveOpposite OnMove;

    private List<GameObject> cubeList;
    private List<GameObject> mummyList;

    private int cubeCount;
    private int mummyCount;

    private float currentSize = 5.0f / 10.0f;

    public float CurrentSize { get { return currentSize; } set { currentSize = value; } }
    public bool isMummy;
    public bool isMummyStop;
    public bool isJoined;
    public GameObject shapeToFollow;
    public Color colourtoMove;

    public string currentDirection;
    public string directionMoved;
    public bool isMove;
    public bool isStop;

    public List<GameObject> CUBE_LIST { get { return cubeList; } }
    public List<GameObject> MUMMY_LIST { get { return mummyList; } }

    protected void Awake()
    {

        if (cubeList == null)
        {
            cubeList = new List<GameObject>();
        }

        if (mummyList == null)
        {
            mummyList = new List<GameObject>();
        }

        // Both flags start false, so MoveObjects can fire on the first frame in which no active
        // cube is moving or idle.
        isStop = false;
        isMove = false;
    }

    protected void Start()
    {
        InitShapes();
    }

    protected void InitShapes()
    {
        // FindObjectsOfType returns only active objects, and only the exact names "Cube(Clone)"
        // and "Mummy(Clone)" are counted.
        GameObject[] objects = FindObjectsOfType<GameObject>();
        foreach (GameObject g in objects)
        {
            if (g.name == "Cube(Clone)")
            {
                cubeList.Add(g);
                cubeCount += 1;
            }

            if (g.name == "Mummy(Clone)")
            {
                mummyList.Add(g);
                mummyCount += 1;
                // CheckMummy runs once for each mummy found, and each run also calls
                // PlatformManager.CheckEnemy.
                CheckMummy();
            }
        }

    }

    /// <summary>
    /// The counts change on every call, whatever the object's current active state was.
    /// </summary>
    public void DestroyShape(GameObject shape)
    {
        if (shape.CompareTag("Cube"))
        {
            cubeCount -= 1;
        }

        if (shape.CompareTag("Mummy"))
        {
            mummyCount -= 1;
            CheckMummy();
        }

        shape.SetActive(false);

        // The loss fires when one cube or none is left; for example, starting from 3 cubes, the
        // second destruction brings the count to 1 and ends the game.
        if (cubeCount <= 1)
        {
            GameManager.instance.SetGameState(GameManager.GameState.GameOver, GameManager.GameOverState.Lose);
        }

        // Any destruction switches wrath mode off and clears enemyStriked.
        if (Wrath.Instance.WRATHMODE)
        {
            Wrath.Instance.WRATHMODE = false;
            Wrath.Instance.enemyStriked = false;
        }
    }

    public void AddShape(GameObject shape)
    {
        if (shape.CompareTag("Cube"))
        {
            cubeCount += 1;
        }

        if (shape.CompareTag("Mummy"))
        {
            mummyCount += 1;
            CheckMummy();
        }

        shape.SetActive(true);
    }

    void CheckMummy()
    {
        // Only a count of exactly 0 clears isMummy; a negative count still counts as mummies
        // present.
        if (mummyCount == 0)
        {
            isMummy = false;
        }
        else
        {
            isMummy = true;
        }

        PlatformManager.Instance.CheckEnemy();

    }

    void Update()
    {
        // isMove starts each frame as true, and CheckCubeState clears it if any active cube is in
        // the Move or Idle state.
        isMove = true;

        CheckCubeState();
        CheckMummyState();

        // Without the isStop latch, MoveObjects and StopObjects would be called every frame while
        // their conditions hold.
        if (!isStop && isMove)
        {
            isStop = true;

            // MoveObjects is called only when there is a mummy or a moving platform. The latch is
            // set either way.
            if (isMummy || PlatformManager.Instance.movingPlatforms)
            {
                PlatformManager.Instance.MoveObjects();
            }
        }
        else if (isStop && isMummyStop)
        {
            isStop = false;
            PlatformManager.Instance.StopObjects();
        }
    }
    void CheckCubeState()
    {
        foreach (GameObject g in cubeList)
        {
            if (g.GetComponent<Cubes>().GetState() == global::Shapes.ShapeState.Move && g.activeSelf)
            {
                isMove = false;
            }

            if (g.GetComponent<Cubes>().GetState() == global::Shapes.ShapeState.Idle && g.activeSelf)
            {
                isMove = false;
            }
        }
    }

    void CheckMummyState()
    {
        // With no mummies, isMummyStop keeps whatever value it last had, starting from false.
        if (isMummy)
        {
            isMummyStop = true;

            // isMummyStop stays true only if no active mummy is in the Idle, Move or Destroy
            // state; inactive mummies are ignored.
            foreach (GameObject g in mummyList)
            {
                if (g.GetComponent<Mummy>().GetState() == global::Shapes.ShapeState.Idle && g.activeSelf)
                {
                    isMummyStop = false;
                }

                if (g.GetComponent<Mummy>().GetState() == global::Shapes.ShapeState.Move && g.activeSelf)
                {
                    isMummyStop = false;
                }

                if (g.GetComponent<Mummy>().GetState() == global::Shapes.ShapeState.Destroy && g.activeSelf)
                {
                    isMummyStop = false;
                }
            }
        }
    }

    public void CheckGameState()
    {
        if (isJoined && !GamePlay._instance.isTutorial)
        {
            InputManager.Instance.inputDisable = true;
            // Invoke finds the method by its name, so renaming ChangeGameState silently stops the
            // win from firing.
            Invoke("ChangeGameState", 0.6f);
        }
        else
        {
            InputManager.Instance.inputDisable = false;
        }
    }

    void ChangeGameState()
    {
        GameManager.instance.SetGameState(GameManager.GameState.GameOver, GameManager.GameOverState.Win);
    }

    public void MoveOtherShapes()
    {
        // Raising OnMove with no subscribers throws a NullReferenceException.
        OnMove(shapeToFollow, colourtoMove);
        MovesManager.Instance.DecreaseMove();
    }

    public void MovedDirection(string direction)
    {
        // Only these four strings update currentDirection; any other value leaves the previous
        // direction in place.
        switch (direction)
        {
            case "Right":

                currentDirection = direction;
                break;
            case "Left":
                currentDirection = direction;
                break;
            case "Up":
                currentDirection = direction;
                break;
            case "Down":
                currentDirection = direction;
                break;
        }

    }

    /// <summary>
    /// Caches the first ShapeManager found in the scene.
    /// </summary>
    public static ShapeManager _instance
    {
        get
        {
            if (shapeManager == null)
            {
                shapeManager = FindObjectOfType<ShapeManager>();
            }

            return shapeManager;
        }
    }

}
