// Stands in for HTSpriteSheet (sprite-sheet effect component): only its size setting, nothing is drawn.
using UnityEngine;

public class HTSpriteSheet : MonoBehaviour
{
    public Vector3 size = Vector3.one;
}
