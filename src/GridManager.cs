/*
 * Builds a fixed table of 2D cell positions sized by the public TotalGirds field, exposed through
 * GridPositions and a lazily found static Instance. Start allocates the array and fills it from a
 * hand-written layout for that exact count, so reading it before Start gives null. A count with no
 * layout leaves every entry at the zero vector. Most layouts step 1.55 in x and 0.89 in y along a
 * row, and each new row starts 1.55 right and 0.89 lower.
 */
using UnityEngine;

public class GridManager : MonoBehaviour
{
    /// <summary>
    /// Must equal one of the counts handled in SettingGridPosition (6, 9 to 13, 16, 24 or 59) for
    /// positions to be filled; a negative value makes the allocation in Start throw.
    /// </summary>
    public int TotalGirds;

    /// <summary>
    /// Every entry has z = 0, since the Vector2 values are widened to Vector3 on assignment.
    /// </summary>
    private Vector3[] gridPositions;

    private static GridManager gridManager;

    /// <summary>
    /// Returns the array itself rather than a copy, so a caller's edits are seen by every reader.
    /// </summary>
    public Vector3[] GridPositions
    {
        get
        {
            return gridPositions;
        }
    }

    private void Awake()
    {
        

    }
    // Start is called before the first frame update
    void Start()
    {
        // Must come before SettingGridPosition, which writes by index into this array.
        gridPositions = new Vector3[TotalGirds];
        SettingGridPosition();
    }

    void SettingGridPosition()
    {
        // Each case writes exactly indices 0 to TotalGirds - 1.
        switch (TotalGirds)
        {
            // Two rows of three: 0-2 climb from (-2.27, -0.19), and 3-5 start one step right and
            // down at (-0.72, -1.08).
            case 6:
                gridPositions[0] = new Vector2(-2.27f, -0.19f);
                gridPositions[1] = new Vector2(-0.72f, 0.7f);
                gridPositions[2] = new Vector2(0.816f, 1.6f);
                gridPositions[3] = new Vector2(-0.72f, -1.08f);
                gridPositions[4] = new Vector2(0.816f, -0.19f);
                gridPositions[5] = new Vector2(2.358f, 0.7f);
                break;
            // Three rows of three starting at (-3.1, 0), (-1.55, -0.89) and (0, -1.78), so index 4
            // lands on the origin.
            case 9:
                gridPositions[0] = new Vector2(-3.1f, 0f);
                gridPositions[1] = new Vector2(-1.55f, 0.89f);
                gridPositions[2] = new Vector2(0f, 1.78f);
                gridPositions[3] = new Vector2(-1.55f, -0.89f);
                gridPositions[4] = new Vector2(0f, 0f);
                gridPositions[5] = new Vector2(1.55f, 0.89f);
                gridPositions[6] = new Vector2(0f, -1.78f);
                gridPositions[7] = new Vector2(1.55f, -0.89f);
                gridPositions[8] = new Vector2(3.1f, 0f);
                break;
            // The nine cells of the 9 case plus index 9 at (-3.1, -1.78).
            case 10:
                gridPositions[0] = new Vector2(-3.1f, 0f);
                gridPositions[1] = new Vector2(-1.55f, 0.89f);
                gridPositions[2] = new Vector2(0f, 1.78f);
                gridPositions[3] = new Vector2(-1.55f, -0.89f);
                gridPositions[4] = new Vector2(0f, 0f);
                gridPositions[5] = new Vector2(1.55f, 0.89f);
                gridPositions[6] = new Vector2(0f, -1.78f);
                gridPositions[7] = new Vector2(1.55f, -0.89f);
                gridPositions[8] = new Vector2(3.1f, 0f);
                gridPositions[9] = new Vector2(-3.1f, -1.78f);
                break;
            // The 10 layout plus index 10 at (3.1, 1.78), opposite index 9 through the origin.
            case 11:
                gridPositions[0] = new Vector2(-3.1f, 0f);
                gridPositions[1] = new Vector2(-1.55f, 0.89f);
                gridPositions[2] = new Vector2(0f, 1.78f);
                gridPositions[3] = new Vector2(-1.55f, -0.89f);
                gridPositions[4] = new Vector2(0f, 0f);
                gridPositions[5] = new Vector2(1.55f, 0.89f);
                gridPositions[6] = new Vector2(0f, -1.78f);
                gridPositions[7] = new Vector2(1.55f, -0.89f);
                gridPositions[8] = new Vector2(3.1f, 0f);
                gridPositions[9] = new Vector2(-3.1f, -1.78f);
                gridPositions[10] = new Vector2(3.1f, 1.78f);
                break;
            // Three rows of four starting at (-3.1, -0.89), (-1.55, -1.78) and (0, -2.67); e.g.
            // index 3 = (-3.1 + 3×1.55, -0.89 + 3×0.89) = (1.55, 1.78).
            case 12:
                gridPositions[0] = new Vector2(-3.1f, -0.89f);
                gridPositions[1] = new Vector2(-1.55f, 0f);
                gridPositions[2] = new Vector2(0f, 0.89f);
                gridPositions[3] = new Vector2(1.55f, 1.78f);
                gridPositions[4] = new Vector2(-1.55f, -1.78f);
                gridPositions[5] = new Vector2(0f, -0.89f);
                gridPositions[6] = new Vector2(1.55f, 0f);
                gridPositions[7] = new Vector2(3.1f, 0.89f);
                gridPositions[8] = new Vector2(0f, -2.67f);
                gridPositions[9] = new Vector2(1.55f, -1.78f);
                gridPositions[10] = new Vector2(3.1f, -0.89f);
                gridPositions[11] = new Vector2(4.65f, 0f);
                break;
            // The 12 layout shifted by (-0.81, +0.89), so index 0 moves from (-3.1, -0.89) to
            // (-3.91, 0), plus index 12 set apart above at (-0.725, 3.51).
            case 13:
                gridPositions[0] = new Vector2(-3.91f, 0f);
                gridPositions[1] = new Vector2(-2.36f, 0.89f);
                gridPositions[2] = new Vector2(-0.810f, 1.78f);
                gridPositions[3] = new Vector2(0.740f, 2.67f);
                gridPositions[4] = new Vector2(-2.36f, -0.89f);
                gridPositions[5] = new Vector2(-0.81f, 0f);
                gridPositions[6] = new Vector2(0.74f, 0.89f);
                gridPositions[7] = new Vector2(2.29f, 1.78f);
                gridPositions[8] = new Vector2(-0.81f, -1.78f);
                gridPositions[9] = new Vector2(0.74f, -0.89f);
                gridPositions[10] = new Vector2(2.29f, 0f);
                gridPositions[11] = new Vector2(3.84f, 0.89f);
                gridPositions[12] = new Vector2(-0.725f, 3.51f);
                break;
            // Four rows of four starting at (-4.65, 0), (-3.1, -0.89), (-1.55, -1.78) and (0,
            // -2.67), ending at index 15 = (4.65, 0).
            case 16:
                gridPositions[0] = new Vector2(-4.65f, 0f);
                gridPositions[1] = new Vector2(-3.1f, 0.89f);
                gridPositions[2] = new Vector2(-1.55f, 1.78f);
                gridPositions[3] = new Vector2(0f, 2.67f);
                gridPositions[4] = new Vector2(-3.1f, -0.89f);
                gridPositions[5] = new Vector2(-1.55f, 0);
                gridPositions[6] = new Vector2(0f, 0.89f);
                gridPositions[7] = new Vector2(1.55f, 1.78f);
                gridPositions[8] = new Vector2(-1.55f, -1.78f);
                gridPositions[9] = new Vector2(0f, -0.89f);
                gridPositions[10] = new Vector2(1.55f, 0f);
                gridPositions[11] = new Vector2(3.1f, 0.89f);
                gridPositions[12] = new Vector2(0f, -2.67f);
                gridPositions[13] = new Vector2(1.55f, -1.78f);
                gridPositions[14] = new Vector2(3.1f, -0.89f);
                gridPositions[15] = new Vector2(4.65f, 0f);
                break;
            // Indices 0-8 form a three-by-three block above the origin starting at (-3.27, 4.67);
            // 10-18 form a second block below starting at (-3.24, -3.15); index 9 and 19-23 are
            // single cells in the y range between the blocks.
            case 24:
                gridPositions[0] = new Vector2(-3.27f, 4.67f);
                gridPositions[1] = new Vector2(-1.72f, 5.56f);
                gridPositions[2] = new Vector2(-0.17f, 6.45f);
                gridPositions[3] = new Vector2(-1.72f, 3.78f);
                gridPositions[4] = new Vector2(-0.17f, 4.67f);
                gridPositions[5] = new Vector2(1.38f, 5.56f);
                gridPositions[6] = new Vector2(-0.17f, 2.89f);
                gridPositions[7] = new Vector2(1.38f, 3.78f);
                gridPositions[8] = new Vector2(2.93f, 4.67f);

                // Sits between the two blocks in the list, so the lower block runs 10-18 rather
                // than 9-17.
                gridPositions[9] = new Vector2(2.94f, -1.42f);
                gridPositions[10] = new Vector2(-3.24f, -3.15f);
                gridPositions[11] = new Vector2(-1.69f, -2.26f);
                gridPositions[12] = new Vector2(-0.14f, -1.37f);
                gridPositions[13] = new Vector2(-1.69f, -4.04f);
                gridPositions[14] = new Vector2(-0.20f, -3.15f);
                gridPositions[15] = new Vector2(1.40f, -2.27f);
                gridPositions[16] = new Vector2(-0.14f, -4.93f);
                gridPositions[17] = new Vector2(1.41f, -4.04f);
                gridPositions[18] = new Vector2(2.96f, -3.15f);

                gridPositions[19] = new Vector2(-3.16f, -1.44f);
                gridPositions[20] = new Vector2(2.96f, -1.37f);
                gridPositions[21] = new Vector2(1.41f, -0.48f);
                gridPositions[22] = new Vector2(-4.80f, -0.64f);
                gridPositions[23] = new Vector2(-4.79f, -2.26f);
                break;
            // Starts with the nine cells of the 9 case, then adds bands around them: 9-22, 23-36
            // and 37-50 hold 14 cells each and 51-58 hold 8, giving 9 + 3×14 + 8 = 59.
            case 59:
                gridPositions[0] = new Vector2(-3.1f, 0f);
                gridPositions[1] = new Vector2(-1.55f, 0.89f);
                gridPositions[2] = new Vector2(0f, 1.78f);
                gridPositions[3] = new Vector2(-1.55f, -0.89f);
                gridPositions[4] = new Vector2(0f, 0f);
                gridPositions[5] = new Vector2(1.55f, 0.89f);
                gridPositions[6] = new Vector2(0f, -1.78f);
                gridPositions[7] = new Vector2(1.55f, -0.89f);
                gridPositions[8] = new Vector2(3.1f, 0f);

                // Each band lists an upper arc from x = -4.65 to 4.65, peaking at x = 0, then the
                // matching lower arc back from right to left with y negated, so index 15 (4.65,
                // 0.89) pairs with index 16 (4.65, -0.89).
                gridPositions[9] = new Vector2(-4.65f, 0.89f); // Left outer side from 0 to 8
                gridPositions[10] = new Vector2(-3.1f, 1.78f);
                gridPositions[11] = new Vector2(-1.55f, 2.67f);
                gridPositions[12] = new Vector2(0f, 3.56f);
                gridPositions[13] = new Vector2(1.55f, 2.67f);
                gridPositions[14] = new Vector2(3.1f, 1.78f);
                gridPositions[15] = new Vector2(4.65f, 0.89f);
                gridPositions[16] = new Vector2(4.65f, -0.89f);
                gridPositions[17] = new Vector2(3.1f, -1.78f);
                gridPositions[18] = new Vector2(1.55f, -2.67f);
                gridPositions[19] = new Vector2(0f, -3.56f);
                gridPositions[20] = new Vector2(-1.55f, -2.67f);
                gridPositions[21] = new Vector2(-3.1f, -1.78f);
                gridPositions[22] = new Vector2(-4.65f, -0.89f);

                // Each y here is 1.78 further from the x axis than in the band before, e.g. index
                // 9 (-4.65, 0.89) becomes index 23 (-4.65, 2.67).
                gridPositions[23] = new Vector2(-4.65f, 2.67f); // Left outer side from 9 to 22
                gridPositions[24] = new Vector2(-3.1f, 3.56f);
                gridPositions[25] = new Vector2(-1.55f, 4.45f);
                gridPositions[26] = new Vector2(0f, 5.34f);
                gridPositions[27] = new Vector2(1.55f, 4.45f);
                gridPositions[28] = new Vector2(3.1f, 3.56f);
                gridPositions[29] = new Vector2(4.65f, 2.67f);
                gridPositions[30] = new Vector2(4.65f, -2.67f);
                gridPositions[31] = new Vector2(3.1f, -3.56f);
                gridPositions[32] = new Vector2(1.55f, -4.45f);
                gridPositions[33] = new Vector2(0f, -5.34f);
                gridPositions[34] = new Vector2(-1.55f, -4.45f);
                gridPositions[35] = new Vector2(-3.1f, -3.56f);
                gridPositions[36] = new Vector2(-4.65f, -2.67f);

                // Again 1.78 further out, so the peak at x = 0 rises from 5.34 (index 26) to 7.12
                // (index 40).
                gridPositions[37] = new Vector2(-4.65f, 4.45f); // Left outer side from 23 to 36
                gridPositions[38] = new Vector2(-3.1f, 5.34f);
                gridPositions[39] = new Vector2(-1.55f, 6.23f);
                gridPositions[40] = new Vector2(0f, 7.12f);
                gridPositions[41] = new Vector2(1.55f, 6.23f);
                gridPositions[42] = new Vector2(3.1f, 5.34f);
                gridPositions[43] = new Vector2(4.65f, 4.45f);
                gridPositions[44] = new Vector2(4.65f, -4.45f);
                gridPositions[45] = new Vector2(3.1f, -5.34f);
                gridPositions[46] = new Vector2(1.55f, -6.23f);
                gridPositions[47] = new Vector2(0f, -7.12f);
                gridPositions[48] = new Vector2(-1.55f, -6.23f);
                gridPositions[49] = new Vector2(-3.1f, -5.34f);
                gridPositions[50] = new Vector2(-4.65f, -4.45f);

                // Keeps only x = ±4.65 and ±3.1 in each arc, dropping the cells at -1.55, 0 and
                // 1.55, which is why this band holds 8 cells rather than 14.
                gridPositions[51] = new Vector2(-4.65f, 6.23f); // Left outer side from 37 to 50
                gridPositions[52] = new Vector2(-3.1f, 7.12f);
                gridPositions[53] = new Vector2(3.1f, 7.12f);
                gridPositions[54] = new Vector2(4.65f, 6.23f);
                gridPositions[55] = new Vector2(4.65f, -6.23f);
                gridPositions[56] = new Vector2(3.1f, -7.12f);
                gridPositions[57] = new Vector2(-3.1f, -7.12f);
                gridPositions[58] = new Vector2(-4.65f, -6.23f);
                break;
        }
    }

    /// <summary>
    /// Searches the scene on first access and caches the result; returns null if no GridManager
    /// exists, and because Unity treats a destroyed object as null, a destroyed instance triggers a
    /// new search.
    /// </summary>
    public static GridManager Instance
    {
        get
        {
            if (gridManager == null)
            {
                gridManager = FindObjectOfType<GridManager>();
            }

            return gridManager;
        }
    }
}
