/*
 * Themes a level at scene start. CheckLevel uses LevelManager's current level to pick a sprite
 * sheet, a platform sprite and a dot sprite, set the camera background colour and activate one
 * child of "Seasons". LoadSprites then applies those sprites to every object named "Platform" or
 * "BlackDot", and SetArrow gives each arrow an image that matches its rotation. The object list is
 * captured after CheckLevel, because FindObjectsOfType skips inactive objects. Taking it later
 * includes anything under the season child that was just activated.
 */
using UnityEngine;
using UnityEngine.U2D;

public class SpriteManager : MonoBehaviour {
    GameObject[] inGameObjects;
    Sprite[] platforms;

    Sprite platform;
    Sprite dot;
    Camera cam;
    GameObject seasons;

    // Use this for initialization
    void Start () {
        // GameObject.Find returns only active objects, and returns null if the name is missing.
        cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        seasons = GameObject.Find("Seasons");
        CheckLevel();
        inGameObjects = FindObjectsOfType<GameObject>();
        LoadSprites();
    }

    void CheckLevel()
    {
        // Each level band chooses a sheet and a pair of indices. Levels outside -1 to 150 leave
        // platform and dot null, and LoadSprites then assigns null sprites.
        if (LevelManager.instance.currentLevel >= -1 && LevelManager.instance.currentLevel <= 0) //Level -1 ~ 0
        {
            platforms = Resources.LoadAll<Sprite>("Sprites/Tutorial_platform");
            platform = platforms[0];
            dot = platforms[1];
           
            CameraColour(32, 32, 32, 255);

            // The tutorial season child is shown only when the next scene name is "GamePlay".
            if (MainManager.instance.nextSceneName == "GamePlay")
            {
                seasons.transform.GetChild(0).gameObject.SetActive(true);          
            }
        }
        else if(LevelManager.instance.currentLevel  >= 1 && LevelManager.instance.currentLevel <= 10)
        {
            // In the Platforms sheet each band's dot index is 5 above its platform index: 0/5,
            // 1/6, 2/7, 3/8 and 4/9.
            platforms = Resources.LoadAll<Sprite>("Sprites/Platforms");
            platform = platforms[0];
            dot = platforms[5];
           
            CameraColour(178, 255, 249, 255);
            seasons.transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (LevelManager.instance.currentLevel >= 11 && LevelManager.instance.currentLevel <= 24)
        {
            platforms = Resources.LoadAll<Sprite>("Sprites/Platforms");
            platform = platforms[1];
            dot = platforms[6];

            CameraColour(218, 218, 255, 255);
            seasons.transform.GetChild(2).gameObject.SetActive(true);
        }
        else if (LevelManager.instance.currentLevel >= 25 && LevelManager.instance.currentLevel <= 40)
        {
            platforms = Resources.LoadAll<Sprite>("Sprites/Platforms");
            platform = platforms[2];
            dot = platforms[7];

            CameraColour(254, 255, 172, 255);
            seasons.transform.GetChild(3).gameObject.SetActive(true);
        }
        else if (LevelManager.instance.currentLevel >= 41 && LevelManager.instance.currentLevel <= 60)
        {
            platforms = Resources.LoadAll<Sprite>("Sprites/Platforms");
            platform = platforms[3];
            dot = platforms[8];

            CameraColour(231, 255, 173, 255);
            seasons.transform.GetChild(4).gameObject.SetActive(true);
        }
        else if(LevelManager.instance.currentLevel >= 61 && LevelManager.instance.currentLevel <= 90)
        {
            platforms = Resources.LoadAll<Sprite>("Sprites/Platforms");
            platform = platforms[4];
            dot = platforms[9];

            CameraColour(245, 245, 245, 255);
            seasons.transform.GetChild(5).gameObject.SetActive(true);
        }
        else if (LevelManager.instance.currentLevel >= 91 && LevelManager.instance.currentLevel <= 120)
        {
            // The 91–120 band activates no Seasons child.
            platforms = Resources.LoadAll<Sprite>("Sprites/TajMahal_platform");
            platform = platforms[0];
            dot = platforms[1];
           
            CameraColour(255, 241, 203, 255);
        }
        else if (LevelManager.instance.currentLevel >= 121 && LevelManager.instance.currentLevel <= 150)
        {
            platforms = Resources.LoadAll<Sprite>("Sprites/Sol_Platfrom");
            platform = platforms[0];
            dot = platforms[1];
            
            CameraColour(139, 241, 255, 255);
            // The 121–150 band uses Seasons child 6.
            seasons.transform.GetChild(6).gameObject.SetActive(true);
        }
    }

    void LoadSprites()
    {
        // Names are matched exactly, so a platform or dot with any other name, such as one ending
        // in "(Clone)", keeps its sprite.
        foreach(GameObject g in inGameObjects)
        {
            if(g.name == "BlackDot")
            {
                g.GetComponent<SpriteRenderer>().sprite = dot;               
            }

            if (g.name == "Platform")
            {
                g.GetComponent<SpriteRenderer>().sprite = platform;                
            }

            if(g.name == "Arrow(Clone)")
            {
                SetArrow(g);               
            }

        }
    }


    /// <summary>
    /// Color32 takes components from 0 to 255; an alpha of 255 is fully opaque.
    /// </summary>
    void CameraColour(byte R, byte G, byte B, byte A)
    {
        cam.backgroundColor = new Color32(R, G, B, A);
    }

    void SetArrow(GameObject arrow)
    {
       // This overwrites the level's sprite array with the Platforms sheet. That is harmless here
       // because platform and dot were already picked, and it means indices 10 to 13 always come
       // from Platforms.
       platforms = Resources.LoadAll<Sprite>("Sprites/Platforms");
    
        // The arrow's image must be its second child (index 1).
        GameObject image = arrow.transform.GetChild(1).gameObject;

        // There are four rotation windows, each ±1° around 145, 326, 212 and 31. Each local angle
        // is chosen so that the arrow's z plus the image's z is 358, for example 145 + 213. Arrows
        // at any other angle keep their current image.
        if (arrow.transform.rotation.eulerAngles.z >= 144 && arrow.transform.rotation.eulerAngles.z <= 146)
        {
            image.transform.localEulerAngles = new Vector3(0, 0, 213);
            image.GetComponent<SpriteRenderer>().sprite = platforms[10];
            
        }

        else if (arrow.transform.rotation.eulerAngles.z >= 325 && arrow.transform.rotation.eulerAngles.z <= 327)
        {
            image.transform.localEulerAngles = new Vector3(0, 0, 32);
            image.GetComponent<SpriteRenderer>().sprite = platforms[11];

        }

        else if (arrow.transform.rotation.eulerAngles.z >= 211 && arrow.transform.rotation.eulerAngles.z <= 213)
        {
            image.transform.localEulerAngles = new Vector3(0, 0, 146);
            image.GetComponent<SpriteRenderer>().sprite = platforms[12];

        }

        else if (arrow.transform.rotation.eulerAngles.z >= 30 && arrow.transform.rotation.eulerAngles.z <= 32)
        {
            image.transform.localEulerAngles = new Vector3(0, 0, 327);
            image.GetComponent<SpriteRenderer>().sprite = platforms[13];

        }
    }
}
