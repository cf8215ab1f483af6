/*
 * Slides a kill message leftward. On enable it is placed relative to the parent's child at index
 * 1, then moves Speed world units per second, and it disables itself once it passes the child at
 * index 2. It starts hidden, and when offline its targets are never set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class KillMessagePro : MonoBehaviour {
    
    private Transform leftTarget;//在上面定下来的左边目标  
    private Transform rightTarget;//同上  
    private float wid;
    private float Speed = 100;

    void Awake()
    {
        if(!ConfigManager.isOnline)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
            leftTarget = transform.parent.GetChild(1);
            rightTarget = transform.parent.GetChild(2);
            // wid is the horizontal distance from this object to its first child, and it offsets
            // both the start position and the end test.
            wid = transform.position.x - transform.GetChild(0).position.x;//取物体的宽  
        }
         
    }

    private void OnEnable()
    {
        transform.localPosition = new Vector3(leftTarget.localPosition.x + wid, transform.localPosition.y, 0);//赋值  
    }

    void Update()
    {
        // Movement uses world position while the start and end checks use local positions, so the
        // parent's scale affects the travel speed.
        transform.position -= new Vector3(Speed * Time.deltaTime, 0, 0);

        if (transform.localPosition.x + wid < rightTarget.localPosition.x)
        {
            gameObject.SetActive(false);
        }
    }
}
