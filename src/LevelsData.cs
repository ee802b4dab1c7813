using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The levels file (Resources/Levels.xml) as read by DeserializedLevelsLoader.
/// </summary>
[XmlRoot("Levels")]
public class LevelsData
{
    [XmlElement("Level")]
    public List<LevelData> levels = new List<LevelData>();
}

/// <summary>
/// One level: its grid size (GridManager.TotalGirds), the moves its solution takes, the seconds
/// of its clock, and its items.
/// </summary>
public class LevelData
{
    [XmlAttribute] public int number;
    [XmlAttribute] public int grids;
    [XmlAttribute] public int moves;
    [XmlAttribute] public int time;

    [XmlElement("Item")]
    public List<ItemData> items = new List<ItemData>();
}

/// <summary>
/// One placed prefab with the values its scripts read. Items nested in a platform ride on it.
/// </summary>
public class ItemData
{
    [XmlAttribute] public string prefab;
    [XmlAttribute] public float x;
    [XmlAttribute] public float y;
    /// <summary>
    /// Degrees about z.
    /// </summary>
    [XmlAttribute] public float rotation;
    /// <summary>
    /// A line scaled by 2 reaches two grid steps.
    /// </summary>
    [XmlAttribute] public float scale = 1f;
    [XmlAttribute] public int floor;
    [XmlAttribute] public string gridOrder;
    [XmlAttribute] public string turnOrder;
    [XmlAttribute] public int movesToWait;
    [XmlAttribute] public string direction;
    /// <summary>
    /// A cube's colour as RRGGBB.
    /// </summary>
    [XmlAttribute] public string colour;

    [XmlElement("Item")]
    public List<ItemData> items = new List<ItemData>();
}
