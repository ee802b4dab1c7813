using UnityEngine;

/// <summary>The engine's asset part: the prefabs the levels file names, built as the scripts look them up.</summary>
public static class Prefabs
{
    public static void Register()
    {
    }
}
