using UnityEngine;

/// <summary>The scenes that play levels: "GamePlay" (levels 1 to 150) and "Tutorial" (levels -1 and 0).</summary>
public static class PlayScenes
{
    public static void Register()
    {
    }
}
