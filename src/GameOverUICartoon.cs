/*
 * Drops the panel to screen centre with a bouncing iTween move lasting 1.3 seconds each time it is
 * enabled.
 */
using UnityEngine;

public class GameOverUICartoon : MonoBehaviour {

    // Use this for initialization 
    void OnEnable()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(Screen.width / 2, Screen.height / 2, 0), "easetype", iTween.EaseType.easeOutBounce, "time", 1.3f));
    }

    //ugui面板啥时候被隐藏的自动回到屏幕顶部 
    void OnDisable()
    {
        // Parks it half a screen above the top, so the next enable falls in from out of view.
        transform.position = new Vector3(Screen.width / 2, Screen.height * 3 / 2, 0);
    }
}
