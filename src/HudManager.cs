/*
 * Awake stores this instance statically; LoadScene hands scene names to MainManager.SwitchScene.
 */
using UnityEngine;

public class HudManager : MonoBehaviour
{
    public static HudManager _instance;

    void Awake()
    {
        _instance = this;
    }

    public void LoadScene(string scene)
    {
        MainManager.SwitchScene(scene);
    }

}
