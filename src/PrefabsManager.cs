using UnityEngine;

/// <summary>
/// Holds the food prefabs of the snake prototype; Food picks from foodList.
/// </summary>
public class PrefabsManager : MonoBehaviour
{
    public GameObject[] foodList;
}
