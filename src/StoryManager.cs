/*
 * Persistent singleton storing the current story state, from Nothing through the intro and chapter
 * values to End. It lives across scene loads. The StoryClips delegate type is declared here, but
 * no event uses it in this class.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StoryManager : MonoBehaviour {

    public enum StoryState
    {
        Nothing,Intro1,Intro2,Chapter2,Chapter3,Chapter4,Chapter5,Chapter6,Chapter7,End
    };

    private static StoryManager storyManager;

    public delegate void StoryClips();

    private StoryState currentStory;

    public StoryManager.StoryState CurrentStory { get { return currentStory; } set { currentStory = value; } }

    public static StoryManager instance
    {
        get
        {

            // Unity's overloaded bool conversion treats a destroyed instance as missing, so a
            // destroyed manager is looked up again.
            if (!storyManager)
            {
                storyManager = FindObjectOfType<StoryManager>();
            }
            return storyManager;
        }
    }

    // Use this for initialization
    private void Awake()
    {
        // A second StoryManager placed in a later scene is not removed here.
        DontDestroyOnLoad(this.gameObject);


    }
}
