/*
 * Tracks the scene's moving, raising and falling platforms, krakens, zombies and fires, and
 * decides when a turn's motion has finished. Start calls Init, which sorts spawned objects by name
 * into lists and counters and sets the movingPlatforms, isKraken, isZombie and isFire flags.
 * DestroyList and AddEnemy later adjust those counters and flags as enemies leave or return.
 * MoveObjects raises a move event while anything can still move; otherwise StopElements ends the
 * turn by recording path keys, raising OnPlatformStop and re-enabling input. Flag changes are
 * passed to CheckEnemy, which updates GamePlay's enemy flag and power-up buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlatformManager : MonoBehaviour
{
    /// <summary>
    /// Each of these accessors returns the live list rather than a copy, so anything a caller adds
    /// or removes changes what CheckPlatformState and Reset walk over.
    /// </summary>
    public List<GameObject> MOVING_PLATFORM
    {
        get { return movingPlatformList; }
    }

    public List<GameObject> FALLS_PLATFORM
    {
        get { return fallsPlatformList; }
    }

    public List<GameObject> KRAKEN_LIST
    {
        get { return krakenList; }
    }

    public List<GameObject> ZOMBIE_LIST
    {
        get { return zombieList; }
    }

    public List<GameObject> FIRE_LIST
    {
        get { return fireList; }
    }

    private List<GameObject> movingPlatformList;

    /// <summary>
    /// Filled by Init and read by CheckPlatformState; unlike the other lists it has no public
    /// accessor.
    /// </summary>
    private List<GameObject> raisingPlatformList;

    private List<GameObject> fallsPlatformList;

    private List<GameObject> krakenList;

    private List<GameObject> zombieList;

    private List<GameObject> fireList;

    /// <summary>
    /// Cache behind Instance; it stays null until the first Instance read finds a component in the
    /// scene.
    /// </summary>
    private static PlatformManager platformManager;

    /// <summary>
    /// krakenCount, zombieCount and fireCount rise in Init and fall in DestroyList, and AddEnemy
    /// raises the first two; platformCount only ever rises, in Init.
    /// </summary>
    private int krakenCount;

    private int platformCount;

    private int zombieCount;

    private int fireCount;

    /// <summary>
    /// Chooses between MoveElements and StopElements in MoveObjects and StopObjects, and gates the
    /// per-frame checks in CheckPlatformState.
    /// </summary>
    public bool movingPlatforms;

    public bool isKraken;

    public bool isZombie;

    public bool isFire;

    /// <summary>
    /// platformStop is recomputed each frame by CheckPlatformState; Update latches platformIdle
    /// once platformStop turns true, and Reset clears both.
    /// </summary>
    public bool platformStop = false, platformIdle;

    /// <summary>
    /// Raised by MoveElements so subscribers take their move; OnMummyMove is raised instead when
    /// ShapeManager reports a mummy.
    /// </summary>
    public event OnElementsMove OnElementMove;

    public delegate void OnElementsMove();

    public event OnObjectMove OnMummyMove;

    public delegate void OnObjectMove();

    // Singleton

    public static PlatformManager Instance
    {
        get
        {
            // Looks up the scene's PlatformManager on first use and caches it; the result is null
            // when the scene has none.
            if (platformManager == null)
            {
                platformManager = FindObjectOfType<PlatformManager>();
            }
            return platformManager;
        }
    }

    private void Awake()
    {
        // Awake runs before Start, so the lists exist by the time Init fills them.
        if (movingPlatformList == null)
            movingPlatformList = new List<GameObject>();

        if (raisingPlatformList == null)
            raisingPlatformList = new List<GameObject>();

        if (fallsPlatformList == null)
            fallsPlatformList = new List<GameObject>();

        if (krakenList == null)
            krakenList = new List<GameObject>();

        if (zombieList == null)
            zombieList = new List<GameObject>();

        if (fireList == null)
            fireList = new List<GameObject>();
    }

    // Start is called before the first frame update
    private void Start()
    {
        Init();
    }

    protected void Init()
    {
        // Scans each active GameObject once. Unity names instantiated prefab copies with a
        // "(Clone)" suffix, so only spawned objects match the names below.
        GameObject[] gameObjects = FindObjectsOfType<GameObject>();
        foreach (GameObject sceneObject in gameObjects)
        {
            //Platform
            if (sceneObject.name == "MovingPlatform(Clone)" || sceneObject.name == "EmptyMoving(Clone)")
            {
                movingPlatformList.Add(sceneObject);
                platformCount++;
                movingPlatforms = true;
            }

            if (sceneObject.name == "RaisingPlatform(Clone)" || sceneObject.name == "EmptyRaising(Clone)")
            {
                raisingPlatformList.Add(sceneObject);
                platformCount++;
                movingPlatforms = true;
            }

            if (sceneObject.name == "FallsPlatform(Clone)" || sceneObject.name == "EmptyFalls(Clone)")
            {
                fallsPlatformList.Add(sceneObject);
                // Moving, raising and falling platforms add to platformCount, which DestroyList
                // and AddEnemy consult before clearing or setting movingPlatforms.
                platformCount++;
                movingPlatforms = true;
            }

            //Enemy
            if (sceneObject.name == "Kraken(Clone)" || sceneObject.name == "KrakenLeft(Clone)")
            {
                // Enemies set movingPlatforms too, so a level with krakens or zombies but no
                // platforms still runs the move phase.
                krakenList.Add(sceneObject);
                krakenCount++;
                movingPlatforms = true;
                isKraken = true;
            }

            if (sceneObject.name == "Zombie(Clone)")
            {
                zombieList.Add(sceneObject);
                zombieCount++;
                movingPlatforms = true;
                isZombie = true;
            }

            //Obstacle
            if (sceneObject.name == "Fire1(Clone)")
            {
                // Fire sets only isFire; it never turns movingPlatforms on.
                fireList.Add(sceneObject);
                fireCount++;
                isFire = true;
            }
        }
        // Reports the flags just set, so GamePlay's power-up buttons match the loaded level.
        CheckEnemy();
    }

    /// <summary>
    /// Called when an element leaves play. Its tag picks which counter drops, the flags are
    /// recomputed, and the element is deactivated. Example: one kraken, no zombie, no platform; the
    /// kraken drops krakenCount to 0, so movingPlatforms and isKraken become false, and the zombie
    /// branch also clears isZombie because zombieCount is already 0.
    /// </summary>
    public void DestroyList(GameObject element)
    {
        if (element.CompareTag("Kraken"))
        {
            krakenCount--;
        }

        if (element.CompareTag("Zombie"))
        {
            zombieCount--;
        }

        if (element.CompareTag("Fire"))
        {
            fireCount--;
        }

        // movingPlatforms is cleared only when no kraken, zombie or moving, raising or falling
        // platform remains.
        if (krakenCount == 0)
        {
            if (platformCount == 0 && zombieCount == 0)
            {
                movingPlatforms = false;
            }
            isKraken = false;
        }
        if (zombieCount == 0)
        {
            if (platformCount == 0 && krakenCount == 0)
            {
                movingPlatforms = false;
            }
            isZombie = false;
        }
        if (fireCount == 0)
        {
            isFire = false;
        }

        CheckEnemy();

        // The object is deactivated but not removed from its list, so CheckPlatformState and Reset
        // still query its components.
        element.SetActive(false);

        // Outside Wrath mode, a removal ends the turn through StopElements. Inside Wrath mode,
        // Wrath's WRATHMODE and enemyStriked are cleared instead.
        if (!Wrath.Instance.WRATHMODE)
        {
            StopElements();
        }

        if (Wrath.Instance.WRATHMODE)
        {
            Wrath.Instance.WRATHMODE = false;
            Wrath.Instance.enemyStriked = false;
        }
    }

    /// <summary>
    /// Counterpart to DestroyList for a returning zombie or kraken: it raises the counter matching
    /// the tag, sets the flags and reactivates the object. Fire is not counted here, so isFire only
    /// reflects fire counted earlier. Example: the last zombie returns with no platforms, so
    /// zombieCount becomes 1 and movingPlatforms and isZombie become true.
    /// </summary>
    public void AddEnemy(GameObject enemy)
    {
        if (enemy.CompareTag("Zombie"))
        {
            zombieCount++;
        }

        if (enemy.CompareTag("Kraken"))
        {
            krakenCount++;
        }

        if (krakenCount > 0)
        {
            // movingPlatforms is forced on only when no platform was counted, because Init already
            // set it whenever it counted one.
            if (platformCount == 0 && krakenCount > 0)
            {
                movingPlatforms = true;
            }
            isKraken = true;
        }
        if (zombieCount > 0)
        {
            if (platformCount == 0 && zombieCount > 0)
            {
                movingPlatforms = true;
            }
            isZombie = true;
        }
        if (fireCount > 0)
        {
            isFire = true;
        }

        enemy.SetActive(true);

        CheckEnemy();
    }

    /// <summary>
    /// An enemy counts as active when ShapeManager flags a mummy or any fire, zombie or kraken flag
    /// is set. The power-up buttons are refreshed in both branches, after GamePlay's flag is
    /// written.
    /// </summary>
    public void CheckEnemy()
    {
        if (ShapeManager._instance.isMummy || isFire || isZombie || isKraken)
        {
            GamePlay._instance.isEnenmyactive = true;
            GamePlay._instance.CheckPowerUpButtons();
        }
        else
        {
            GamePlay._instance.isEnenmyactive = false;
            GamePlay._instance.CheckPowerUpButtons();
        }
    }

    // Update is called once per frame
    private void Update()
    {
        CheckPlatformState();
        if (platformStop && !platformIdle)
        {
            platformIdle = true;
        }
    }

    /// <summary>
    /// platformStop starts true, and any tracked object still in an active state clears it. For
    /// moving and raising platforms that means Move and Idle; for falling platforms Spawn, Crash
    /// and Fall as well; for krakens Move, Attack and Idle; for zombies Move and Idle. Any other
    /// state leaves it true. When movingPlatforms is false, nothing here runs and platformStop
    /// keeps its last value. Each object must carry the component that matches its list.
    /// </summary>
    private void CheckPlatformState()
    {
        if (movingPlatforms)
        {
            platformStop = true;
            foreach (GameObject platform in movingPlatformList)
            {
                if ((platform.GetComponent<MovingPlatform>().GetState() == Platform.PlatformState.Move))
                {
                    platformStop = false;
                }

                // Idle also counts as still moving, besides the named Move state.
                if (platform.GetComponent<MovingPlatform>().GetState() == Platform.PlatformState.Idle)
                {
                    platformStop = false;
                }
            }
            foreach (GameObject platform in raisingPlatformList)
            {
                if ((platform.GetComponent<RaisingPlatform>().GetState() == Platform.PlatformState.Move))
                {
                    platformStop = false;
                }

                if (platform.GetComponent<RaisingPlatform>().GetState() == Platform.PlatformState.Idle)
                {
                    platformStop = false;
                }
            }
            foreach (GameObject platform in fallsPlatformList)
            {
                if ((platform.GetComponent<FallsPlatform>().GetState() == Platform.PlatformState.Move))
                {
                    platformStop = false;
                }

                if ((platform.GetComponent<FallsPlatform>().GetState() == Platform.PlatformState.Spawn))
                {
                    platformStop = false;
                }

                if ((platform.GetComponent<FallsPlatform>().GetState() == Platform.PlatformState.Crash))
                {
                    platformStop = false;
                }

                if ((platform.GetComponent<FallsPlatform>().GetState() == Platform.PlatformState.Fall))
                {
                    platformStop = false;
                }

                if (platform.GetComponent<FallsPlatform>().GetState() == Platform.PlatformState.Idle)
                {
                    platformStop = false;
                }
            }

            foreach (GameObject kraken in krakenList)
            {
                if (kraken.GetComponent<Kraken>().GetState() == Enemy.EnemyState.Move)
                {
                    platformStop = false;
                }

                if (kraken.GetComponent<Kraken>().GetState() == Enemy.EnemyState.Attack)
                {
                    platformStop = false;
                }

                if (kraken.GetComponent<Kraken>().GetState() == Enemy.EnemyState.Idle)
                {
                    platformStop = false;
                }
            }

            foreach (GameObject zombie in zombieList)
            {
                if (zombie.GetComponent<Zombie>().GetState() == Enemy.EnemyState.Move)
                {
                    platformStop = false;
                }

                if (zombie.GetComponent<Zombie>().GetState() == Enemy.EnemyState.Idle)
                {
                    platformStop = false;
                }
            }
        }
    }

    /// <summary>
    /// Starts the next move. A mummy move takes priority over element moves, and when nothing can
    /// move the turn ends at once through StopElements.
    /// </summary>
    public void MoveObjects()
    {
        if (ShapeManager._instance.isMummy)
        {
            OnMummyMove();
        }
        else if (movingPlatforms)
        {
            MoveElements();
        }
        else
        {
            StopElements();
        }
    }

    /// <summary>
    /// Same choice as MoveObjects, minus the mummy check.
    /// </summary>
    public void StopObjects()
    {
        if (movingPlatforms)
        {
            MoveElements();
        }
        else
        {
            StopElements();
        }
    }

    private void MoveElements()
    {
        OnElementMove();
    }

    /// <summary>
    /// Ends a turn. Reset runs first, so flags are cleared and path keys recorded before
    /// OnPlatformStop subscribers and ShapeManager's game-state check run. Input is re-enabled
    /// after that, and the hint check runs only when a Hint instance exists.
    /// </summary>
    public void StopElements()
    {
        Reset();
        OnPlatformStop();
        ShapeManager._instance.CheckGameState();
        InputManager.Instance.input = true;

        if (Hint.Instance != null)
        {
            Hint.Instance.CheckRightMove();
        }
    }

    public event OnElementsMove OnPlatformStop;

    /// <summary>
    /// Records one path key for cubes, mummies, moving and falling platforms, zombies and krakens.
    /// Every object walked here must have a PathDataHandler.
    /// </summary>
    private void Reset()
    {
        ShapeManager._instance.isStop = false;
        ShapeManager._instance.isMove = false;
        platformStop = false;
        platformIdle = false;
        ShapeManager._instance.isMummyStop = false;

        foreach (GameObject cube in ShapeManager._instance.CUBE_LIST)
        {
            cube.GetComponent<PathDataHandler>().RecordSingleKey();
        }

        foreach (GameObject mummy in ShapeManager._instance.MUMMY_LIST)
        {
            mummy.GetComponent<PathDataHandler>().RecordSingleKey();
        }

        foreach (GameObject platform in movingPlatformList)
        {
            platform.GetComponent<PathDataHandler>().RecordSingleKey();
        }

        foreach (GameObject zombie in zombieList)
        {
            zombie.GetComponent<PathDataHandler>().RecordSingleKey();
        }

        foreach (GameObject platform in fallsPlatformList)
        {
            platform.GetComponent<PathDataHandler>().RecordSingleKey();
        }

        foreach (GameObject kraken in krakenList)
        {
            kraken.GetComponent<PathDataHandler>().RecordSingleKey();
        }
    }

    /// <summary>
    /// Ends a rewind by raising OnPlatformStop and re-enabling input without calling Reset, so no
    /// path key is recorded and the game state is not rechecked.
    /// </summary>
    public void ResetRewind()
    {
        OnPlatformStop();
        InputManager.Instance.input = true;
    }
}
