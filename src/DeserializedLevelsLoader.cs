using UnityEngine;

/// <summary>
/// Reads a level from the levels file and places its items.
/// </summary>
public class DeserializedLevelsLoader
{
    public void generateItems(int level)
    {
    }
}
