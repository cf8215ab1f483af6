/*
 * Toggles the Image sprite between a and b on each click of the Button on the same object. Any
 * sprite other than a switches to a.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectBtn : MonoBehaviour {

    private Button selectBtn;
    private Image selectPic;

    [SerializeField]
    private Sprite a;
    [SerializeField]
    private Sprite b;

    void Awake()
    {
        selectBtn = transform.GetComponent<Button>();
        selectPic = transform.GetComponent<Image>();

        selectBtn.onClick.AddListener(OnclickSelect);
    }
    void OnclickSelect() {
        if (selectPic.sprite == a)
        {
            selectPic.sprite = b;
        }
        else {
            selectPic.sprite = a;
        }
    }
}
