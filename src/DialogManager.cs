/*
 * A confirmation dialog: SetDialogMsg fills the text label, and the confirm button wired in Start
 * hides and then destroys the dialog's object.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour {
    public Text text;
    public Button btn_confirm;
	// Use this for initialization
	void Start ()
    {
        btn_confirm.onClick.AddListener(delegate 
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        });
	}

    public void SetDialogMsg(string message)
    {
        this.text.text = message;
    }
}
