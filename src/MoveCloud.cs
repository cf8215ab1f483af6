/*
 * Moves the cloud right at 30 units per second and jumps it back to point1's x once it reaches
 * point2's x. Both points are children of the parent.
 */
using UnityEngine;

/// <summary>
/// 主城云移动
/// </summary>
public class MoveCloud : MonoBehaviour {
    
    private Transform point1;
    private Transform point2;

    private float speed = 30f;
    
    void Start()
    {
        point1 = transform.parent.FindChild("point1");
        point2 = transform.parent.FindChild("point2");
    }

    void Update()
    {
        transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
        if (transform.position.x >= point2.position.x)
        {
            transform.position = new Vector3(point1.position.x, transform.position.y ,transform.position.z);
        }
    }
}
