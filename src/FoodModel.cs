/*
 * Holds the hp and position that Food.RandomFood writes onto each spawned food object.
 */
using UnityEngine;
using LitJson;

public class FoodModel : MonoBehaviour
{
    public int hp;
    public float x;
    public float y;
}
