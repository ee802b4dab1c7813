/*
 * Subclass of Story whose Notification starts level -1 through LevelManager when passed true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TabletInteraction : Story
{
    private void StartTutorial()
    {
        LevelManager.instance.GenerateLevel(-1);
    }
    public void Notification(bool tutorial)
    {
        if(tutorial)
            StartTutorial();

    }
}
