/*
 * Shows a level-up popup. It scales itself to 1.5 over one second, and 0.3 seconds later addBtn
 * spawns an effect under the main camera. addBtn also turns the popup into a button that, when
 * clicked, removes the effect and the popup's parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpLevelMessage : MonoBehaviour {

    [SerializeField]
    private Text beforeLevel;
    [SerializeField]
    private Text laterLevel;
    [SerializeField]
    private Text propertybefore;
    [SerializeField]
    private Text propertyLater;
    // Use this for initialization
    void Start () {
        iTween.ScaleTo(gameObject, new Vector3(1.5f, 1.5f, 1f), 1f);
        Invoke("addBtn", 0.3f);
    }
	/// <summary>
	/// Start and this method each start the tween and schedule addBtn, so each run adds its own
	/// effect and click listener.
	/// </summary>
	public void InitMessage(int level1,int level2,string pro1,string pro2)
    {
        beforeLevel.text = "LV " + level1.ToString();
        laterLevel.text = level2.ToString();
        propertybefore.text = "属性加成  " + pro1;
        propertyLater.text = pro2 ;


        iTween.ScaleTo(gameObject, new Vector3(1.5f, 1.5f, 1f), 1f);
        Invoke("addBtn", 0.3f);
    }

    public void addBtn()
    {
        GameObject Uplevel = Instantiate(Resources.Load("Effect/Simple02"), GameObject.Find("Main Camera").transform) as GameObject;
        Uplevel.transform.localPosition = new Vector3(0, 0, 10);
        // Adds a Button only if none exists, so later calls reuse the same one.
        if (gameObject.GetComponent<Button>() == null)
        {
            gameObject.AddComponent<Button>();
        }
        Button btn = gameObject.GetComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            Destroy(Uplevel);
            Destroy(gameObject.transform.parent.gameObject);
        });
}
}
