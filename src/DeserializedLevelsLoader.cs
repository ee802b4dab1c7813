/*
 * Builds one level from the "Levels" data: the level record is found by number, its grid count,
 * move count and clock go to the singleton managers, and each item is instantiated. Place sets the
 * per-script fields on whatever components the new object has, then places the items a platform
 * carries, with the same parent and grid count, linking each one to that platform through Carry.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads a level from the levels file and places its items.
/// </summary>
public class DeserializedLevelsLoader
{
    public void generateItems(int level)
    {
        // Places the items at the scene root.
        generateItems(level, null);
    }

    /// <summary>
    /// Sets the level's grid size, moves and clock, then instantiates each item's prefab under
    /// parent (the scene root when null). A level missing from the file throws.
    /// </summary>
    public void generateItems(int level, Transform parent)
    {
        LevelData data = XmlIO.LoadXml<LevelsData>("Levels").levels.Find(l => l.number == level);

        GridManager.Instance.TotalGirds = data.grids;
        MovesManager.Instance.SetMoves(data.moves);
        TimeManager.Instance.seconds = data.time;
        // Set after seconds, so the timer starts from this level's time.
        TimeManager.Instance.StartTimer = true;

        foreach (ItemData item in data.items)
        {
            Place(item, parent, data.grids);
        }
    }

    GameObject Place(ItemData item, Transform parent, int grids)
    {
        // The item's x and y give the position with z 0; its rotation is in degrees around z.
        GameObject g = Object.Instantiate(Resources.Load<GameObject>(item.prefab), new Vector3(item.x, item.y), Quaternion.Euler(0, 0, item.rotation), parent);
        // Scale is uniform in x and y; z stays 1.
        g.transform.localScale = new Vector3(item.scale, item.scale, 1);

        Shapes shape = g.GetComponent<Shapes>();
        if (shape != null)
        {
            shape.Floor = item.floor;
            if (item.colour != null)
            {
                // The colour is hex red, green, blue: "FF8000" becomes 0xFF8000, giving 255, 128
                // and 0 once each shift is cut to a byte; alpha is always 255. Child 4 is the body
                // sprite.
                int rgb = int.Parse(item.colour, NumberStyles.HexNumber);
                g.transform.GetChild(4).GetComponent<SpriteRenderer>().color = new Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);
            }
        }

        Line line = g.GetComponent<Line>();
        if (line != null)
        {
            line.Floor = item.floor;
            line.direction = item.direction;
        }

        Arrow arrow = g.GetComponent<Arrow>();
        if (arrow != null)
        {
            arrow.Floor = item.floor;
        }

        Fire fire = g.GetComponent<Fire>();
        if (fire != null)
        {
            fire.Floor = item.floor;
        }

        Zombie zombie = g.GetComponent<Zombie>();
        if (zombie != null)
        {
            zombie.gridOrder = item.gridOrder;
            zombie.TurnOrder = item.turnOrder;
        }

        Kraken kraken = g.GetComponent<Kraken>();
        if (kraken != null)
        {
            kraken.gridOrder = item.gridOrder;
            kraken.direction = item.direction;
            kraken.totalGrids = grids;
        }

        // A platform's dot shares its floor; a raising platform's ground is where it is placed.
        foreach (Transform child in g.transform)
        {
            // Only direct children are checked.
            Dot dot = child.GetComponent<Dot>();
            if (dot != null)
            {
                dot.Floor = item.floor;
            }
        }

        Platform platform = g.GetComponent<Platform>();
        if (platform != null)
        {
            platform.gridOrder = item.gridOrder;
            platform.movesToWait = item.movesToWait;
            platform.floor = item.floor;
            // The placed y becomes the raising platform's ground level.
            if (platform is RaisingPlatform)
            {
                ((RaisingPlatform)platform).groundLevel = item.y;
            }
            if (platform is FallsPlatform)
            {
                ((FallsPlatform)platform).direction = item.direction;
            }

            foreach (ItemData carried in item.items)
            {
                // Carried items go under the same parent, not the platform, and may themselves
                // carry items, placed the same way.
                Carry(platform, Place(carried, parent, grids));
            }
        }

        return g;
    }

    /// <summary>
    /// Links an item placed on a platform so it moves with it.
    /// </summary>
    void Carry(Platform platform, GameObject g)
    {
        // The tag picks the slot; a second item with the same tag replaces the first, and an item
        // with any other tag is placed but not linked.
        if (g.CompareTag("Cube"))
        {
            platform.Cube = g;
            platform.isCube = true;
        }
        else if (g.CompareTag("Mummy"))
        {
            platform._Mummy = g;
            platform.isMummy = true;
        }
        else if (g.CompareTag("Fire"))
        {
            platform.Object = g;
        }
        else if (g.CompareTag("Arrow"))
        {
            platform.Arrow = g;
        }
        else if (g.CompareTag("Line"))
        {
            // "Horizontal" goes to Line1; any other direction goes to Line2.
            if (g.GetComponent<Line>().direction == "Horizontal")
            {
                platform.Line1 = g;
            }
            else
            {
                platform.Line2 = g;
            }
        }
    }
}
