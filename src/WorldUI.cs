/*
 * Switches the level-selection screen between the level list and the world view. The world view is
 * shown once 150 or more levels are unlocked, either in Start when GameManager.isStart is true or
 * through Back. Below 150, Back resets level counters and returns to the Title scene.
 */
using UnityEngine;

public class WorldUI : MonoBehaviour
{
    public Animator WorldAnim;
    public Animator Phase1Anim;
    public GameObject worldUI, LevelUI, Phase1;

    void Start()
    {
        if (PlayerManager.Instance.LevelsUnlocked >= 150 && GameManager.instance.isStart == true)
        {
            Phase1Anim.SetBool("isOpen", true);
            LevelUI.SetActive(false);
            worldUI.SetActive(true);
            WorldAnim.SetBool("isOpenUI", true);
            CameraManager.instance.SetCameraPos(CameraManager.BuildingState.World);
        }
    }

    public void Back()
    {
        AudioManager.Instance.PlaySoundEfx(AudioManager.Instance.click2, 1);
        if (PlayerManager.Instance.LevelsUnlocked >= 150)
        {
            Phase1Anim.SetBool("isOpen", true);
            LevelUI.SetActive(false);
            worldUI.SetActive(true);
            WorldAnim.SetBool("isOpenUI", true);
            CameraManager.instance.SetCameraPos(CameraManager.BuildingState.World);
        }
        else
        {
            // The current and next level indices and GameStart are cleared, and isStart is set
            // true, before leaving for Title.
            LevelManager.instance.currentLevel = 0;
            LevelManager.instance.nextLevel = 0;
            PlayerManager.Instance.GameStart = 0;
            GameManager.instance.isStart = true;
            MainManager.SwitchScene("Title");
        }
    }

    public void Level()
    {
        // Undoes the world view opened by Start and Back, and calls SetCameraPos(true).
        CameraManager.instance.SetCameraPos(true);
        Phase1Anim.SetBool("isOpen", false);
        LevelUI.SetActive(true);
        WorldAnim.SetBool("isOpenUI", false);
        worldUI.SetActive(false);
    }

    public void Home()
    {
        MainManager.SwitchScene("Title");
    }
}
