/*
 * Starts the animated tutorial overlay for the current level. Start finds an object named "Level"
 * followed by the level number and takes its Animator; for every level except 1 it enables the
 * animator and plays the start animation. Level1 maps state strings to animation states on that
 * animator.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

    private static TutorialManager tutorialManager;
    private int currentLevel;
    private GameObject tutorial;

    public Animator anim;

    // Use this for initialization
    private void Start()
    {
        currentLevel = LevelManager.instance.currentLevel;
        // GameObject.Find returns null when no active object has this name, and in that case
        // nothing is set up.
        tutorial = GameObject.Find("Level" + currentLevel);

        if(tutorial != null)
        {
            anim = tutorial.GetComponent<Animator>();

            // For level 1 the animator is neither enabled nor started here.
            if(currentLevel != 1)
            {
                anim.enabled = true;
                Level1("Start");
                
            }
        }
    }

    public void Level1(string state)
    {
        // Unknown state strings are ignored, and anim must already be set or the Play calls throw.
        switch (state)
        {
            
            case "Start":
                anim.Play("1");
                break;

            case "Moved":
                anim.Play("SwipeFadeOut");      
                break;

            case "Joined":
                anim.Play("2");
                break;

            case "Level1":
                anim.Play("Level1");
                break;
        }
    }

    /// <summary>
    /// Caches the first TutorialManager found in the scene.
    /// </summary>
    public static TutorialManager Instance
    {
        get
        {
            if (tutorialManager == null)
            {
                tutorialManager = FindObjectOfType<TutorialManager>();
            }


            return tutorialManager;
        }

    }
}
