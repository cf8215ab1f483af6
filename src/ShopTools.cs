using UnityEngine;
using UnityEngine.UI;

public class ShopTools : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Sums the cost of each level step from currentLevel up to currentLevel + D_value - 1; D_value
    /// of zero or less gives 0.
    /// </summary>
    public static int CalculateGrowthCost(float currentLevel, int D_value)
    {
        int D_Cost = 0;
        for (int i = 0; i < D_value; i++)
        {
            // Each step costs ceil(30 * level^0.7); for level 1 that is 30, for level 2 ceil(48.7)
            // = 49.
            D_Cost += Mathf.CeilToInt(30 * Mathf.Pow(currentLevel + i, 0.7f));
        }
        return D_Cost;
    }
}
