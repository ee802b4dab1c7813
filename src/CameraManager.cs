/*
 * Moves, scales and tints the world view to the monument region that matches the focused level,
 * and switches the music with it. SetCameraPos(bool) maps LevelSelection.levelFocused to a target
 * offset, zoom, background colour, track and a single active child of Phase1. It then either snaps
 * to the target at once or sets isCameraMove so that Update eases toward it frame by frame. The
 * world overload records the state, sets a dark colour and sets isWorld so that Update keeps
 * blending the colour. Phase1 is translated and scaled while the Camera itself stays put.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {

    #region "Singleton"
    private static CameraManager cameraManager;

    /// <summary>
    /// The order follows the level ranges in SetCameraPos; World is used only by the overload for
    /// the world scene.
    /// </summary>
    public enum BuildingState
    {
        Nothing, House, ToriiGate, Pyramid, GreatWall, BigBen, TajMahal, SOL, World
    }
    public static CameraManager instance
    {
        get
        {
            if (cameraManager == null)
            {
                cameraManager = FindObjectOfType<CameraManager>();
            }
            return cameraManager;
        }
    }
    #endregion
    /// <summary>
    /// Targets rebuilt from CameraX, CameraY and Zoom on every UpdateCamera and UpdateZoom call.
    /// </summary>
    private Vector3 newCamPosition;
    private Vector3 newCamZoom;
    public Camera cam;
    public float CameraX;
    public float CameraY;
    public float Zoom;
    public Transform Phase1;
    /// <summary>
    /// While true, Update eases position, scale and colour each frame. UpdateCamera clears it once
    /// the position is within 0.05 units of the target.
    /// </summary>
    public bool isCameraMove;
    public bool isWorld;
    Color32 newColor;
    /// <summary>
    /// Guards each branch of SetCameraPos, so a repeat call for the region already shown does
    /// nothing. It starts as Nothing, the enum's first value.
    /// </summary>
    BuildingState currentBuilding;

    /// <summary>
    /// Applies the current level's region immediately with no easing, so the first rendered frame
    /// already shows it.
    /// </summary>
    private void Awake()
    {
        SetCameraPos(true);
    }
 
    private void Update()
    {
        // Zoom and colour stop easing when UpdateCamera clears the flag, and that depends on
        // position alone.
        if(isCameraMove == true)
        {
            UpdateCamera(true);
            UpdateZoom(true);
            UpdateCameraColor(true);
        }
        // Nothing in this class clears isWorld, so after the world overload runs, colour blending
        // continues every frame.
        if(isWorld == true)
        {
            UpdateCameraColor(true);
        }
    }
    public void SetCameraPos(bool isWorldUI)
    {
        // Each branch covers one range: 0–10 House, 11–24 ToriiGate, 25–40 Pyramid, 41–60
        // GreatWall, 61–90 BigBen, 91–120 TajMahal and 121–151 SOL. For example, level 30 sets
        // offset -42, zoom 1 and the egypt track, and enables child 2. A level outside every
        // range, or one in the region already current, changes nothing.
        int CurrentLevel = LevelSelection.levelFocused;
        
        if (CurrentLevel >= 0 && CurrentLevel <= 10 && currentBuilding != BuildingState.House)
        {
            CameraX = 0;
            CameraY = 0;
            Zoom = 1;
            SetCameraColor(178,255,249,255);
            AudioManager.Instance.ChangeMusic(AudioManager.Instance.mainTheme);
            // Phase1 needs at least seven children. The loop activates only the child whose index
            // matches the region and disables the other six.
            for (int i = 0; i < 7; i++)
            {
                if (i == 0)
                {
                    Phase1.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    Phase1.GetChild(i).gameObject.SetActive(false);
                }
            }
            currentBuilding = BuildingState.House;
            // From the world UI the view snaps at once; otherwise easing starts on the next
            // Update.
            if (!isWorldUI)
            {
                isCameraMove = true;
            }
            else
            {
                UpdateCamera(false);
                UpdateZoom(false);
                UpdateCameraColor(false);
            }
        }
        else if(CurrentLevel > 10 && CurrentLevel <= 24 && currentBuilding != BuildingState.ToriiGate)
        {
            CameraX = -20;
            CameraY = 0;
            Zoom = 1;
            SetCameraColor(218,218,255,255);
            AudioManager.Instance.ChangeMusic(AudioManager.Instance.windmill);
            for (int i = 0; i < 7; i++)
            {
                if (i == 1)
                {
                    Phase1.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    Phase1.GetChild(i).gameObject.SetActive(false);
                }
            }
            currentBuilding = BuildingState.ToriiGate;
            if (!isWorldUI)
            {
                isCameraMove = true;
            }
            else
            {
                UpdateCamera(false);
                UpdateZoom(false);
                UpdateCameraColor(false);
            }
        }
        else if(CurrentLevel > 24 && CurrentLevel <= 40 && currentBuilding != BuildingState.Pyramid)
        {
            CameraX = -42;
            CameraY = 0;
            Zoom = 1;
            SetCameraColor(254,255,172,255);
            AudioManager.Instance.ChangeMusic(AudioManager.Instance.egypt);
            for (int i = 0; i < 7; i++)
            {
                if (i == 2)
                {
                    Phase1.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    Phase1.GetChild(i).gameObject.SetActive(false);
                }
            }
            currentBuilding = BuildingState.Pyramid;
            if (!isWorldUI)
            {
                isCameraMove = true;
            }
            else
            {
                UpdateCamera(false);
                UpdateZoom(false);
                UpdateCameraColor(false);
            }
        }
        else if(CurrentLevel > 40 && CurrentLevel <= 60 && currentBuilding != BuildingState.GreatWall)
        {
            // From this region on, the zoom drops to 0.8 and the view shifts down.
            CameraX = -54.6f;
            CameraY = -2;
            Zoom = 0.8f;
            SetCameraColor(231,255,173,255);
            AudioManager.Instance.ChangeMusic(AudioManager.Instance.greatwall);
            for (int i = 0; i < 7; i++)
            {
                if (i == 3)
                {
                    Phase1.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    Phase1.GetChild(i).gameObject.SetActive(false);
                }
            }
            currentBuilding = BuildingState.GreatWall;
            if (!isWorldUI)
            {
                isCameraMove = true;
            }
            else
            {
                UpdateCamera(false);
                UpdateZoom(false);
                UpdateCameraColor(false);
            }
        }
        else if(CurrentLevel > 60 && CurrentLevel <= 90 && currentBuilding != BuildingState.BigBen)
        {
            CameraX = -79;
            CameraY = -2;
            Zoom = 0.8f;
            SetCameraColor(245,245,245,255);
            AudioManager.Instance.ChangeMusic(AudioManager.Instance.bigBen);
            for (int i = 0; i < 7; i++)
            {
                if (i == 4)
                {
                    Phase1.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    Phase1.GetChild(i).gameObject.SetActive(false);
                }
            }
            currentBuilding = BuildingState.BigBen;
            if (!isWorldUI)
            {
                isCameraMove = true;
            }
            else
            {
                UpdateCamera(false);
                UpdateZoom(false);
                UpdateCameraColor(false);
            }
        }
        else if(CurrentLevel > 90 && CurrentLevel <= 120 && currentBuilding != BuildingState.TajMahal)
        {
            CameraX = -105;
            CameraY = -1;
            Zoom = 0.8f;
            SetCameraColor(255,241,203,255);
            AudioManager.Instance.ChangeMusic(AudioManager.Instance.tajMahal);
            for (int i = 0; i < 7; i++)
            {
                if (i == 5)
                {
                    Phase1.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    Phase1.GetChild(i).gameObject.SetActive(false);
                }
            }
            currentBuilding = BuildingState.TajMahal;
            if (!isWorldUI)
            {
                isCameraMove = true;
            }
            else
            {
                UpdateCamera(false);
                UpdateZoom(false);
                UpdateCameraColor(false);
            }
        }
        else if (CurrentLevel > 120 && CurrentLevel <= 151 && currentBuilding != BuildingState.SOL)
        {
            CameraX = -163;
            CameraY = .8f;
            Zoom = 1;
            SetCameraColor(139, 241, 255, 255);
			AudioManager.Instance.ChangeMusic(AudioManager.Instance.sol);

            for (int i = 0; i < 7; i++)
            {
                if (i == 6)
                {
                    Phase1.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    Phase1.GetChild(i).gameObject.SetActive(false);
                }
            }
            currentBuilding = BuildingState.SOL;
            if (!isWorldUI)
            {
                isCameraMove = true;
            }
            else
            {
                UpdateCamera(false);
                UpdateZoom(false);
                UpdateCameraColor(false);
            }
        }
    }
    //Overloaded for World Scene
    public void SetCameraPos(BuildingState newState)
    {
        // Any state other than World is only recorded. That also makes the matching level range in
        // SetCameraPos(bool) skip until the region changes.
        currentBuilding = newState;
        if (currentBuilding == BuildingState.World)
        {
            SetCameraColor(32,32,32,255);
            AudioManager.Instance.ChangeMusic(AudioManager.Instance.mainTheme);
            isWorld = true;
        }
    }
    void SetCameraColor(byte r, byte g , byte b, byte a)
    {
        // Only stores the target; the camera's colour changes later in UpdateCameraColor.
        newColor = new Color32(r, g, b, a);
    }

    void UpdateCamera(bool isMove)
    {
        newCamPosition = new Vector3(CameraX, CameraY, 0);
        if (isMove)
        {
            float speed = 5;
            // Each frame closes a fixed fraction of the remaining gap, so progress slows near the
            // target. At 60 fps that is about 5/60, or roughly 8%, per frame. The 0.05 threshold
            // ends the approach with a snap.
            Phase1.position = Vector3.Lerp(Phase1.position, newCamPosition, speed * Time.deltaTime);
            if (Vector3.Distance(Phase1.position, newCamPosition) < .05f)
            {
                Phase1.position = newCamPosition;
                isCameraMove = false;
            }
        }
        else
        {
            // In the world scene the snap is skipped, and Phase1 stays where it is.
            if (!isWorld)
            {
               Phase1.position = newCamPosition;
            }
               
        }
    }
    void UpdateCameraColor(bool isMove)
    {
        if (isMove)
        {
            float speed = 10f;
            // Uses the same fraction-per-frame easing at speed 10. There is no arrival check, so
            // the colour approaches the target without being snapped to it.
            cam.backgroundColor = Color32.Lerp(cam.backgroundColor, newColor, speed * Time.deltaTime);
        }
        else
        {
            cam.backgroundColor = newColor;
        }
    }
    void UpdateZoom(bool isMove)
    {
        newCamZoom = new Vector3(Zoom, Zoom, 1);
        if (isMove)
        {
            float speed = 5;
            Phase1.localScale = Vector3.Lerp(Phase1.localScale, newCamZoom, speed * Time.deltaTime);
        }
        else
        {
            Phase1.localScale = newCamZoom;
        }
    }
}
