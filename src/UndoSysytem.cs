/*
 * Rewinds the last move over several frames by stepping through object groups in a fixed order:
 * krakens, falling platforms, zombies, moving platforms, mummies, cubes, then a final Reset step.
 * Each Rewind method marks its group's PathDataHandler entries with isUndo and isChecked, starts
 * their reverse motion, and sets currentState so Update polls the matching Check method each
 * frame. A Check method lets the chain continue only when no entry still has both flags set. A
 * group with no entries is skipped within the same call.
 */
using UnityEngine;

public class UndoSysytem : MonoBehaviour
{
    /// <summary>
    /// Idle accepts a new Undo and Reset is the last step. The other values name the group
    /// currently being waited on.
    /// </summary>
    public enum UndoState
    {
        Idle,
        Reset,
        Cubes,
        Mummy,
        MovingPlatform,
        Zombie,
        Falls,
        Kraken,
    }

    public UndoState currentState;
    /// <summary>
    /// Scratch flag for the Check methods. It is set true at the start of each poll and cleared by
    /// any entry still rewinding.
    /// </summary>
    bool changeState;
    /// <summary>
    /// True from the start of an undo until the Reset step finishes.
    /// </summary>
    public bool watchMode;
    private static UndoSysytem undoSystem;

    public UndoState GetState()
    {
        return currentState;
    }
	void Start()
	{

	}

	void Update()
	{
		// Runs one poll per frame for the group named by currentState. Cubes is always entered, so
		// every undo takes at least one Cubes poll and then one Reset frame after Undo.
		switch (currentState)
		{
			case UndoState.Idle:
				break;

			case UndoState.Cubes:
				CheckCubes();
				break;

   			case UndoState.Mummy:
				CheckMummy();
				break;

			case UndoState.MovingPlatform:
				CheckMovingPlatform();
				break;

			case UndoState.Zombie:
				CheckZombie();
				break;

			case UndoState.Falls:
                CheckFalls();
				break;

			case UndoState.Kraken:
                CheckKraken();
				break;

			// The undo finishes here in one frame. Each setting Undo changed is put back: move
			// checking, the post-processing state, the time freeze, watchMode and power-ups. The
			// state then returns to Idle.
			case UndoState.Reset:
				MovesManager.Instance.IncreaseMove(); // add move after undo
				PlatformManager.Instance.ResetRewind(); // plays the second key frames
                changeState = false;
                Dot.EnableMovesChecking();
                currentState = UndoState.Idle;
                // Both branches refresh the power-up buttons. Only the true branch clears
                // GamePlay.isUndo first.
                if (GamePlay._instance.isUndo == true)
                {
                    GamePlay._instance.isUndo = false;
                    GamePlay._instance.CheckPowerUpButtons();
                }
                else
			    {
                    GamePlay._instance.CheckPowerUpButtons();
				}
                Hint.Instance.RESTART = false;
                Hint.Instance.CheckRightMove();//call this last to make sure the right directoin button is correct
                PostProcessingController.Instance.CURRENTSTATE = PostProcessingController.PowerUpState.Reset;
                TimeManager.Instance.FreezeTime = false;
                watchMode = false;
                GamePlay._instance.EnablePowerUps(true);
				break;
		}
	}

    /// <summary>
    /// Ignored unless Idle, so a tap during a rewind cannot start a second pass over the same
    /// groups. Power-ups are disabled, time is frozen and move checking is paused before the chain
    /// starts with krakens.
    /// </summary>
    public void Undo()
    {
        if(currentState == UndoState.Idle)
        {
            GamePlay._instance.EnablePowerUps(false);
            watchMode = true;
            AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.undo);
            TimeManager.Instance.FreezeTime = true;
            PostProcessingController.Instance.CURRENTSTATE = PostProcessingController.PowerUpState.Rewind;
            Dot.DisableMovesChecking();
            RewindKraken();
        }
    }
    /// <summary>
    /// With no krakens the chain goes straight to falls. Otherwise an active kraken is reversed. An
    /// inactive one is respawned and reversed only when its KEYPOINTS count minus one equals
    /// movesMade and its wrathAttack is false; for example, 4 keypoints with movesMade 3 gives 3 ==
    /// 3, so it returns. PlatformManager.isKraken, not whether any kraken was marked, decides
    /// whether the chain then waits.
    /// </summary>
    void RewindKraken()
    {
        if(PlatformManager.Instance.KRAKEN_LIST.Count == 0)
        {
            RewindFalls();
        }
        else
        {
            foreach (GameObject kraken in PlatformManager.Instance.KRAKEN_LIST)
            {
                PathDataHandler krakenData = kraken.GetComponent<PathDataHandler>();
                
            
                    if (kraken.activeSelf)
                    {
                        krakenData.SetFrames();
                        krakenData.isUndo = true;
                        krakenData.isChecked = true;
                        kraken.GetComponent<Kraken>().ReverseMoves();

                    }
                    else if (krakenData.KEYPOINTS.Count - 1 == MovesManager.Instance.movesMade && kraken.GetComponent<Kraken>().wrathAttack == false) // don't respawn the enemy that has been flipped
                                                                                                        // make sure the enemy is already dead
                    {
                        kraken.SetActive(true);
                        krakenData.isUndo = true;
                        krakenData.SetFrames();
                        kraken.GetComponent<Enemy>().SetState(Enemy.EnemyState.Respawn);
                        krakenData.isChecked = true;
                        kraken.GetComponent<Kraken>().ReverseMoves();
                    }

                
            }
            if (PlatformManager.Instance.isKraken)
            {
                currentState = UndoState.Kraken;
            }
            else
            {
                RewindFalls();
            }
        }
    }
    void CheckKraken()
    {
        changeState = true;
        foreach (GameObject kraken in PlatformManager.Instance.KRAKEN_LIST)
        {
            PathDataHandler krakenData = kraken.GetComponent<PathDataHandler>();

            // Any kraken still rewinding holds the chain. isUndo false with isChecked true marks a
            // kraken as finished; isChecked and death are cleared so they do not carry into the
            // next undo.
            if (krakenData.isUndo == true && krakenData.isChecked == true)
            {
                changeState = false;
            }
            else if (krakenData.isUndo == false && krakenData.isChecked == true)
            {
                krakenData.isChecked = false;
                krakenData.death = false;
            }

        }
        // When no kraken is left rewinding, falls begin in this same frame.
        if (changeState == true)
        {
            RewindFalls();
        }
    }

    /// <summary>
    /// Only active falling platforms are reversed, and each has its own movesMade stepped back by
    /// one. A platform is reset when the global movesMade equals its fallmove or dropMove, or while
    /// firstFall is true. A non-empty list always waits in the Falls state.
    /// </summary>
    void RewindFalls()
    {
        if(PlatformManager.Instance.FALLS_PLATFORM.Count == 0)
        {
            RewindZombie();
        }
        else
        {
            foreach (GameObject falls in PlatformManager.Instance.FALLS_PLATFORM)
            {
                PathDataHandler fallsData = falls.GetComponent<PathDataHandler>();
               
                    if (falls.activeSelf)
                    {
                        fallsData.SetFrames();
                        fallsData.isUndo = true;
                        fallsData.isChecked = true;
                        falls.GetComponent<Platform>().ReverseFallsMoves();
                        falls.GetComponent<FallsPlatform>().movesMade--;
                        if (MovesManager.Instance.movesMade == falls.GetComponent<FallsPlatform>().fallmove || MovesManager.Instance.movesMade == falls.GetComponent<FallsPlatform>().dropMove || falls.GetComponent<FallsPlatform>().firstFall == true)
                            // reset the falling platform
                        {
                            falls.GetComponent<FallsPlatform>().ResetMoves();

                        }

                    }
                

            }
                currentState = UndoState.Falls;
          
        }
    }

    /// <summary>
    /// Same wait as the kraken poll, but death is not cleared for falling platforms.
    /// </summary>
    void CheckFalls()
    {
        changeState = true;
        foreach (GameObject falls in PlatformManager.Instance.FALLS_PLATFORM)
        {
            PathDataHandler fallsData = falls.GetComponent<PathDataHandler>();

            if (fallsData.isUndo == true && fallsData.isChecked == true)
            {
                changeState = false;
            }
            else if (fallsData.isUndo == false && fallsData.isChecked == true)
            {
                fallsData.isChecked = false;
            }

        }
        if (changeState == true)
        {
            RewindZombie();
        }
    }

    /// <summary>
    /// Mirrors RewindKraken for zombies with the same respawn rule. PlatformManager.isZombie
    /// decides whether the chain waits on them or moves to moving platforms.
    /// </summary>
    void RewindZombie()
    {
        if(PlatformManager.Instance.ZOMBIE_LIST.Count == 0)
        {
            RewindMovingPlatforms();
        }
        else
        {
            foreach (GameObject zombie in PlatformManager.Instance.ZOMBIE_LIST)
            {
                PathDataHandler zombieData = zombie.GetComponent<PathDataHandler>();

                
                    if (zombie.activeSelf)
                    {
                        zombieData.SetFrames();
                        zombieData.isUndo = true;
                        zombieData.isChecked = true;
                        zombie.GetComponent<Zombie>().ReverseMoves();

                    }
                    else if (zombieData.KEYPOINTS.Count - 1 == MovesManager.Instance.movesMade && zombie.GetComponent<Zombie>().wrathAttack == false) // don't respawn the enemy that has been flipped
                                                                                                        // make sure the enemy is already dead
                    {
                        zombie.SetActive(true);
                        zombieData.isUndo = true;
                        zombieData.SetFrames();
                        zombie.GetComponent<Enemy>().SetState(Enemy.EnemyState.Respawn);
                        zombieData.isChecked = true;
                        zombie.GetComponent<Zombie>().ReverseMoves();
                    }

                
            }
            if (PlatformManager.Instance.isZombie)
                currentState = UndoState.Zombie;
            else
            {
                RewindMovingPlatforms();
            }
        }
    }

    /// <summary>
    /// Clears isChecked and death on finished zombies and hands over to moving platforms once none
    /// is still rewinding.
    /// </summary>
    void CheckZombie()
    {

        changeState = true;
        foreach (GameObject zombie in PlatformManager.Instance.ZOMBIE_LIST)
        {
            PathDataHandler zombieData = zombie.GetComponent<PathDataHandler>();

            if (zombieData.isUndo == true && zombieData.isChecked == true)
            {
                changeState = false;
            }
            else if (zombieData.isUndo == false && zombieData.isChecked == true)
            {
                zombieData.isChecked = false;
                zombieData.death = false;
            }

        }
        if (changeState == true)
        {
            RewindMovingPlatforms();
        }
    }
    /// <summary>
    /// Only active platforms are reversed, and none is respawned. A non-empty list always waits in
    /// the MovingPlatform state.
    /// </summary>
    void RewindMovingPlatforms()
    {
      
        if(PlatformManager.Instance.MOVING_PLATFORM.Count == 0)
        {
            RewindMummy();
        }
        else
        {
            foreach (GameObject movingPlatform in PlatformManager.Instance.MOVING_PLATFORM)
            {
                PathDataHandler movingData = movingPlatform.GetComponent<PathDataHandler>();
               
                    if (movingPlatform.activeSelf)
                    {
                        movingData.SetFrames();
                        movingData.isUndo = true;
                        movingData.isChecked = true;
                        movingPlatform.GetComponent<Platform>().ReverseMoves();

                    }
                

            }
            currentState = UndoState.MovingPlatform;
        }
    }

    /// <summary>
    /// Like CheckFalls, it clears only isChecked before handing over to mummies.
    /// </summary>
    void CheckMovingPlatform()
    {
        changeState = true;
        foreach (GameObject movingPlatform in PlatformManager.Instance.MOVING_PLATFORM)
        {
            PathDataHandler movingData = movingPlatform.GetComponent<PathDataHandler>();

            if (movingData.isUndo == true && movingData.isChecked == true)
            {
                changeState = false;
            }
            else if (movingData.isUndo == false && movingData.isChecked == true)
            {
                movingData.isChecked = false;
            }

        }
        if (changeState == true)
        {
            RewindMummy();
        }
    }
    /// <summary>
    /// Mummies are marked and given frames, but no reverse call is made here. Respawning one sets
    /// ShapeManager.isMummy, so the check below sends the chain into the Mummy wait. With isMummy
    /// false it goes straight to cubes.
    /// </summary>
    void RewindMummy()
    {
        if(ShapeManager._instance.MUMMY_LIST.Count == 0)
        {
            RewindCubes();
        }
        else
        {
            foreach (GameObject mummy in ShapeManager._instance.MUMMY_LIST)
            {
                PathDataHandler mummyData = mummy.GetComponent<PathDataHandler>();
               
                    if (mummy.activeSelf)
                    {
                        mummyData.SetFrames();
                        mummyData.isUndo = true;
                        mummyData.isChecked = true;

                    }
                    else if (mummyData.KEYPOINTS.Count - 1 == MovesManager.Instance.movesMade && mummy.GetComponent<Shapes>().wrathAttack == false) // don't respawn the enemy that has been flipped
                                                                                                           // make sure the enemy is already dead
                    {
                        mummy.SetActive(true);
                        ShapeManager._instance.isMummy = true;
                        mummyData.isUndo = true;
                        mummyData.SetFrames();
                        mummy.GetComponent<Shapes>().SetState(Shapes.ShapeState.Respawn);
                        mummyData.isChecked = true;
                    }

                
            }
            if (ShapeManager._instance.isMummy)
                currentState = UndoState.Mummy;
            else
            {
                RewindCubes();
            }
        }
    }

    /// <summary>
    /// Clears isChecked and death on finished mummies before moving on to cubes.
    /// </summary>
    void CheckMummy()
    {

        changeState = true;
        foreach (GameObject mummy in ShapeManager._instance.MUMMY_LIST)
        {
            PathDataHandler mummyData = mummy.GetComponent<PathDataHandler>();

            if (mummyData.isUndo == true && mummyData.isChecked == true)
            {
                changeState = false;
            }
            else if (mummyData.isUndo == false && mummyData.isChecked == true)
            {
                mummyData.isChecked = false;
                mummyData.death = false;
            }

        }
        if (changeState == true)
        {
            RewindCubes();
        }
    }

    /// <summary>
    /// Has no empty-list check. An empty list marks nothing and still sets Cubes, so CheckCubes
    /// reaches Reset on the next frame.
    /// </summary>
    void RewindCubes()
    {
        foreach (GameObject cube in ShapeManager._instance.CUBE_LIST)
        {
            PathDataHandler cubeData = cube.GetComponent<PathDataHandler>();
        
                if (cube.activeSelf)
                {
                    cubeData.SetFrames();
                    cubeData.isUndo = true;
                    cubeData.isChecked = true;

                }
                else if (cubeData.KEYPOINTS.Count - 1 == MovesManager.Instance.movesMade) // don't respawn the enemy that has been flipped
                                                                               // make sure the enemy is already dead
                {
                    // A respawned cube gets isUndo and isChecked, and has no wrathAttack check.
                    cube.SetActive(true);
                    cubeData.isUndo = true;
                    cubeData.SetFrames();
                    cube.GetComponent<Shapes>().SetState(Shapes.ShapeState.Respawn);
                    cubeData.isChecked = true;
                }

        
        }
        currentState =  UndoState.Cubes;
    }

    /// <summary>
    /// Last wait of the chain. Once no cube is rewinding, it sets Reset so the next Update restores
    /// the game.
    /// </summary>
    void CheckCubes()
    {

        changeState = true;
        foreach (GameObject cube in ShapeManager._instance.CUBE_LIST)
        {
            PathDataHandler cubeData = cube.GetComponent<PathDataHandler>();

            if (cubeData.isUndo == true && cubeData.isChecked == true)
            {
                changeState = false;
            }
            else if (cubeData.isUndo == false && cubeData.isChecked == true)
            {
                cubeData.isChecked = false;
                cubeData.death = false;
            }

        }
        if (changeState == true)
        {
            currentState = UndoState.Reset;
        }
    }
    /// <summary>
    /// Lazily found with FindObjectOfType and cached in undoSystem. Returns null if the scene has
    /// none.
    /// </summary>
    public static UndoSysytem Instance
    {
        get
        {
            if (undoSystem == null)
            {
                undoSystem = GameObject.FindObjectOfType<UndoSysytem>();
            }
            return undoSystem;
        }
    }
}
