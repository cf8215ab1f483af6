using UnityEngine;

public class SetCameraSize : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Half the screen height makes one world unit equal one pixel. Integer division rounds odd
        // heights down, e.g. 751 gives 375.
        Camera.main.orthographicSize = Screen.height/2;
	}
}
