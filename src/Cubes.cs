/*
 * Drives one player cube: swipes on its sprite child become moves, every other cube answers a move
 * through ShapeManager.OnMove, and two cubes on the same floor merge when their triggers meet.
 * OnEnable subscribes to input, platform and shape-manager events, and OnDisable removes them
 * while skipping any manager that is null. A merge deactivates the partner and grows this sprite
 * from the size ShapeManager shares with all cubes. It also freezes time, turns power-ups off and
 * plays the join animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cubes : Shapes
{
    private float _increaseSize;
    public GameObject cube;
    public bool isDestroyed;
    // Start is called before the first frame update
    void Start()
    {
        // Child 4 is the sprite that carries the cube's color and scale; the other methods read it
        // again from the transform rather than through this field.
        cube = transform.GetChild(4).gameObject;
        anim = GetComponent<Animator>();
        _increaseSize = 0.1f;
        PlayerManager.Instance.CurrentCubeColor = cube.GetComponent<SpriteRenderer>().color;
    }

    private void OnEnable()
    {
        InputManager.Instance.OnClick += OnClick;
        InputManager.Instance.OnRelease += OnRelease;
        InputManager.Instance.OnDrag += SetMoveDirection;
        PlatformManager.Instance.OnPlatformStop += ResetChecks;
        ShapeManager._instance.OnMove += MoveOtherCubes;
    }

    private void OnDisable()
    {
        if (InputManager.Instance != null)
        {
            InputManager.Instance.OnClick -= OnClick;
            InputManager.Instance.OnRelease -= OnRelease;
            InputManager.Instance.OnDrag -= SetMoveDirection;
        }
        if (ShapeManager._instance != null)
        {
            ShapeManager._instance.OnMove -= MoveOtherCubes;
        }
        if (PlatformManager.Instance != null)
        {
            PlatformManager.Instance.OnPlatformStop -= ResetChecks;
        }
    }

    /// <summary>
    /// Outside a hint, any swipe on this cube's sprite is checked; during a hint only the cube
    /// marked ISACTIVECUBE by the hint arrows responds. Setting isOpposite false marks this cube as
    /// the one moved directly, and the other cube's OnTriggerEnter2D reads that flag.
    /// </summary>
    void SetMoveDirection(GameObject g, float swipeAngle)
    {
        if (!HintController.Instance.ISHINT)
        {
            if (g == transform.GetChild(4).gameObject)
            {
                isOpposite = false;
                CheckMoveAvailabilty(g, swipeAngle, true);
                Dot.DisableMovesChecking();
            }
            return;
        }
        if (g == transform.GetChild(4).gameObject && ISACTIVECUBE)
        {
            isOpposite = false;
            CheckMoveAvailabilty(g, swipeAngle, true);
            Dot.DisableMovesChecking();
            if (LevelManager.instance.currentLevel == -1 && GamePlay._instance.isTutorial )
            {
                Tutorial.Instance.tutorialAnim[LevelManager.instance.currentLevel + 1].SetTrigger("Moved");
            }
        }
    }

    void MoveOtherCubes(GameObject g, Color colorToMove)
    {
        if (g != transform.GetChild(4).gameObject)
        {
            MoveOpposite(true, true);
        }
    }

    void OnClick(GameObject g)
    {
    }

    void OnRelease(GameObject g)
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Cube"))
        {
            Shapes otherCube = other.gameObject.GetComponent<Shapes>();
            
            if(otherCube.Floor == Floor)
            {
                // Both halves require otherCube.isOpposite, so the test reduces to that flag alone
                // whatever this cube's own isOpposite is; the merge runs on the cube whose partner
                // has isOpposite set.
                if ((otherCube.isOpposite && !isOpposite) || (otherCube.isOpposite && isOpposite))
                {
                    // Fire sets isDestroyed before burning a cube, so a burning cube never merges.
                    if (!isDestroyed)
                    {
                        ShapeManager._instance.isJoined = true;
                        // Disable power ups. Can not enable while in join animation.
                        GamePlay._instance.EnablePowerUps(false);
                        TimeManager.Instance.FreezeTime = true;
                        StartCoroutine(AnimateJoin());
                        // Deactivating the partner runs its OnDisable, which drops its event
                        // subscriptions.
                        other.gameObject.SetActive(false);
                        // Size grows from the shared value, not from this sprite's own scale:
                        // CurrentSize 1.0 gives 1.1 on x and y, and 1.1 is written back for the
                        // next merge.
                        float size = ShapeManager._instance.CurrentSize + _increaseSize;
                        gameObject.transform.GetChild(4).localScale = new Vector3(size, size, 1);
                        ShapeManager._instance.CurrentSize = transform.GetChild(4).localScale.x;

                        // For the listed levels the tutorial gets "Joined" and the Level0 animator
                        // flag is cleared; level 0 gets "Level1" with the flag set; level 150 only
                        // sets EndStory to 1.
                        if (LevelManager.instance.currentLevel == -1 || LevelManager.instance.currentLevel == 1
                    || LevelManager.instance.currentLevel == 6 || LevelManager.instance.currentLevel == 11
                    || LevelManager.instance.currentLevel == 19 || LevelManager.instance.currentLevel == 25
                    || LevelManager.instance.currentLevel == 41 || LevelManager.instance.currentLevel == 42
                    || LevelManager.instance.currentLevel == 61 || LevelManager.instance.currentLevel == 91
                    || LevelManager.instance.currentLevel == 121)
                        {
                            TutorialManager.Instance.Level1("Joined");
                            anim.SetBool("Level0", false);
                        }
                        else if (LevelManager.instance.currentLevel == 0)
                        {
                            TutorialManager.Instance.Level1("Level1");
                            anim.SetBool("Level0", true);
                        }
                        else if (LevelManager.instance.currentLevel == 150)
                        {
                            PlayerManager.Instance.EndStory = 1;
                        }
                    }
                }
            }
        }
        if (other.CompareTag("Tutorial1"))
        {
            Tutorial.Instance.CompleteTutorail(LevelManager.instance.currentLevel);
        }
    }

    /// <summary>
    /// Loss sequence: vibration when VibrationSettings is 0, input off, the Kraken trigger and Idle
    /// state, then after 0.65 seconds the game is set to GameOver with Lose.
    /// </summary>
    IEnumerator ChangeGameState(GameObject other)
    {
        if(PlayerManager.Instance.VibrationSettings == 0)
        {
            Handheld.Vibrate();
        }
        InputManager.Instance.inputDisable = true;
        gameObject.GetComponent<Animator>().SetTrigger("Kraken");
        SetState(ShapeState.Idle);
        yield return new WaitForSeconds(0.65f);
        GameManager.instance.SetGameState(GameManager.GameState.GameOver, GameManager.GameOverState.Lose);
        StopCoroutine("ChangeGameState");
    }
    public void ChangeSmokeColour()
    {
        // Copies the sprite color onto the first six children of child 5's child 2; Fire greys the
        // sprite first and then calls this so the smoke matches.
        Color cubeColor = gameObject.transform.GetChild(4).GetComponent<SpriteRenderer>().color;
        for(int i=0; i<6; i++)
        {
            gameObject.transform.GetChild(5).GetChild(2).GetChild(i).GetComponent<SpriteRenderer>().color = cubeColor;
        }
    }
    IEnumerator AnimateJoin()
    {
        ChangeSmokeColour();   
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.clipJoining, 1f);
        // Show join animation for merging of forward and backward cube.
        anim.SetBool("isJoin", true);
        yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
        anim.SetBool("isJoin", false);
    }

}
