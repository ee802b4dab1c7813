using UnityEngine;

public class GameplayCamera : MonoBehaviour
{
    public GameObject cam;
    // Start is called before the first frame update
    void Awake()
    {
        // Stays null when no object carries the MainCamera tag.
        cam = GameObject.FindGameObjectWithTag("MainCamera");
    }
}
