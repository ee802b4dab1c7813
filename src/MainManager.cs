using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Switches scenes and shows the loading and processing panels. Kept across scene loads, so the
/// panels, which are its children, are kept too.
/// </summary>
public class MainManager : MonoBehaviour
{
    private static MainManager mainManager;

    public GameObject loadingScreen;
    public GameObject processingScreen;

    /// <summary>
    /// Set in the inspector; PostProcessingController reads it to keep effects light.
    /// </summary>
    public bool oldDevice;

    /// <summary>
    /// currentSceneName is the scene now running; nextSceneName is the one last asked for, and
    /// both are the same once it is in.
    /// </summary>
    public string currentSceneName;
    public string nextSceneName;

    public static MainManager instance
    {
        get
        {
            if (mainManager == null)
            {
                mainManager = FindObjectOfType<MainManager>();
            }

            return mainManager;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        currentSceneName = SceneManager.GetActiveScene().name;
    }

    public static void SwitchScene(string sceneName)
    {
        instance.nextSceneName = sceneName;
        SceneManager.LoadScene(sceneName);
        instance.StartCoroutine(instance.SceneLoaded());
    }

    /// <summary>
    /// The load is done at the end of the frame, so one frame later the new scene is in.
    /// </summary>
    IEnumerator SceneLoaded()
    {
        yield return null;
        currentSceneName = nextSceneName;
        loadingScreen.SetActive(false);
    }

    public void LoadingScreen(bool show)
    {
        loadingScreen.SetActive(show);
    }

    public void ProcessingScreen(bool show)
    {
        processingScreen.SetActive(show);
    }
}
