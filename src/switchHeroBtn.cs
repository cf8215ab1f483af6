/*
 * The switch button shows the Hub UI layer and the scroll view and deactivates the "TouchInput"
 * object. That object is found by name in Start, so it must already be active then.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchHeroBtn : MonoBehaviour {

    [SerializeField]
    private GameSceneUIController gameSceneUIController;
    [SerializeField]
    private Button btn;

    [SerializeField]
    private GameObject ScrollView;
    private GameObject touchInput;

	// Use this for initialization
	void Start () {
        btn.onClick.AddListener(SwitchBtnOnclick);
        touchInput = GameObject.Find("TouchInput");
    }
    private void SwitchBtnOnclick()
    {
        gameSceneUIController.ShowLayer(GameSceneUILayer.Hub);
        ScrollView.SetActive(true);
        touchInput.SetActive(false);
    }

}
