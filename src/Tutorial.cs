/*
 * Shows the tutorial panel and level layout that match the current level and plays their
 * completion animation. Level -1 uses index 0, level 0 uses index 1 and level 25 uses index 2 in
 * all three arrays, so each array needs at least three entries.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    private static Tutorial tutorial;

    public GameObject[] tutorialUI;
    public GameObject[] tutorialLevel;
    public Animator[] tutorialAnim;

    int level;

	private void Awake()
	{
        // Cached in Awake so Start and its index math use the level in effect when the scene
        // loaded.
        level = LevelManager.instance.currentLevel;

     
  
	}

    private void Start()
    {
        if(level == -1 || level == 0) // tutorial 1&2
        {
            tutorialUI[(level + 1)].SetActive(true);
            tutorialLevel[(level + 1)].SetActive(true);
        }

        if (level == 25) // character tutorial
        {
            tutorialUI[(level-23)].SetActive(true);
            tutorialLevel[(level - 23)].SetActive(true);
        }
    }

    /// <summary>
    /// Uses its parameter, which hides the level field, so the caller picks which animation
    /// completes. Any other value does nothing.
    /// </summary>
    public void CompleteTutorail(int level)
    {
        if (level == -1)
        {
            tutorialAnim[(level + 1)].SetTrigger("Completed");
        }
        if (level == 0)
        {
            tutorialAnim[(level + 1)].SetTrigger("Completed");
        }

        if (level == 25) // character tutorial
        {
            tutorialAnim[(level - 23)].SetTrigger("Completed");
        }
    }
    
    public void GenerateNextTutorial()
	{
		LevelManager.instance.GenerateLevel(0);
	}

	public void GenerateLevel()
	{
		MainManager.SwitchScene("GamePlay");
        
        GameManager.instance.SetGameState(GameManager.GameState.GamePlay);
	}

    public static Tutorial Instance
    {
        get
        {
            if (tutorial == null)
            {
                tutorial = GameObject.FindObjectOfType<Tutorial>();
            }
            return tutorial;
        }
    }
}
