/*
 * Handles the status view's hide button: it clears the followed worm, rotates the status pivot
 * and, over one second, tweens the main camera back to its starting zoom and to the fixed farm
 * position.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StatusController : MonoBehaviour {
    [SerializeField]
    private Button hideBtn;
    private float targetCameraSize;
    private WormFarmController controller;
    [SerializeField]
    public Text nickName;
    [SerializeField]
    public LoadProgress[] loadProgress;
    [SerializeField]
    public Text[] property;
    // Use this for initialization

	void Start () {
        controller = GameObject.Find("MainController").GetComponent<WormFarmController>();
        // The size captured at Start is the zoom that hiding returns to.
        this.targetCameraSize = Camera.main.orthographicSize;
        hideBtn.onClick.AddListener(HideOnclick);
	}
    void HideOnclick()
    {
        // WormFarmController reads -1 as having no worm to follow, so its LateUpdate stops
        // tweening the camera toward a worm and these tweens take over.
        controller.cameraWormNum = -1;
        iTween.RotateTo(GameObject.Find("statusRotationPoint"), new Vector3(0, 0, -179), 1);
        DOTween.To(() => Camera.main.orthographicSize, r => Camera.main.orthographicSize = r, targetCameraSize, 1.0f);
        Vector3 a = controller.GetWorldPos(new Vector2(Camera.main.pixelWidth / 2, Camera.main.pixelHeight / 2));
        DOTween.To(() => Camera.main.transform.position, r => Camera.main.transform.position = r, new Vector3(1334, 750, -10), 1.0f);
    }
}
