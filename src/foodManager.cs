using System.Collections.Generic;

/// <summary>
/// Grid of the standalone food. A cell is gridSize wide; its key is xCell*100+yCell, so a world
/// may be at most 100 cells high. energyGrid holds the summed hp of the stars in each cell.
/// </summary>
public static class foodManager
{
    public static float gridSize = 100;
    public static Dictionary<int, List<Star>> Grids = new Dictionary<int, List<Star>>();
    public static Dictionary<int, int> energyGrid = new Dictionary<int, int>();

    public static int GetKey(float x, float y)
    {
        return (int)(x / gridSize) * 100 + (int)(y / gridSize);
    }

    /// <summary>
    /// Keys of the cells that the square around (x, y) with half-side r touches.
    /// </summary>
    public static int[] GetOverGridKeys(float x, float y, float r)
    {
        int x0 = (int)(System.Math.Max(0, x - r) / gridSize), x1 = (int)(System.Math.Max(0, x + r) / gridSize);
        int y0 = (int)(System.Math.Max(0, y - r) / gridSize), y1 = (int)(System.Math.Max(0, y + r) / gridSize);
        List<int> keys = new List<int>();
        for (int i = x0; i <= x1; i++)
        {
            for (int j = y0; j <= y1; j++)
            {
                keys.Add(i * 100 + j);
            }
        }
        return keys.ToArray();
    }

    public static void Add(Star star)
    {
        int key = GetKey(star.X, star.Y);
        if (!Grids.ContainsKey(key))
        {
            Grids[key] = new List<Star>();
            energyGrid[key] = 0;
        }
        Grids[key].Add(star);
        energyGrid[key] += (int)star.Hp;
    }

    public static void Clear()
    {
        Grids.Clear();
        energyGrid.Clear();
    }
}
