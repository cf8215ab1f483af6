using UnityEngine;
using UnityEngine.UI;

public class NicknameLabel : MonoBehaviour {

    public Text text;

    // Use this for initialization
	void Start () {
        // Read once at Start. Later nickname changes do not update this label.
        text.text = ConfigManager.nickname;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
