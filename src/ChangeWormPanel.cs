/*
 * Builds a scrollable grid of the player's owned worms when the panel starts. It sizes the list
 * container for rows of four, creates one prefab instance per entry in
 * ConfigManager.myWormList.worms, and fills each instance with its worm's head sprite, Chinese
 * name and star icon. The public worm field is read by DeadPanel when the choice is committed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using App.Audio;
using Action = System.Action;

public class ChangeWormPanel : MonoBehaviour {
    [SerializeField]
    private RectTransform ListRect;
    [SerializeField]
    private Sprite[] starLevels;

    [HideInInspector]
    public MyWorm worm;
    [HideInInspector]
    public Image otherImage;

    private void Start() {
        var wormPerfab = Resources.Load("Perfabs/Prefabs/myworm") as GameObject;
        MyWormStruct mywormList = ConfigManager.myWormList;

        var wormList = mywormList.worms;

        // Rows of four at 224 units each, plus 80: for 5 worms (5-1)/4+1 = 2 rows gives 528. For
        // an empty list, integer division gives (0-1)/4 = 0, so the height is still one row (304).
        int rectHeight = 224 * ((wormList.Length - 1) / 4 + 1) + 80;
        ListRect.sizeDelta = new Vector2(0, rectHeight);

        for (int i = 0; i < wormList.Length; i++) {
            GameObject newWorm = Instantiate(wormPerfab);
            newWorm.transform.SetParent(ListRect.transform, false);
            newWorm.transform.localScale = Vector3.one;
            SetMessage(newWorm, wormList[i]);
        }
    }

    void SetMessage(GameObject wormPerfab, MyWorm worm) {
        wormPerfab.GetComponent<MywormMessage>().worm = worm;
        wormPerfab.name = worm.wormtype_id.ToString();

        var type = ConfigManager.wormtypes[worm.wormtype_id];
        string wormEnName = type.name_en;
        var wormName = type.name_zh;

        // Uses the head sprite of the first skin whose wormtype_id matches, so every owned worm
        // type needs at least one skin entry.
        wormPerfab.transform.FindChild("Image").GetChild(0).GetComponent<Image>().sprite = ConfigManager.skins.Values.FirstOrDefault(j => j.wormtype_id == ConfigManager.wormtypes[worm.wormtype_id].id).head;
        wormPerfab.transform.FindChild("nameText").GetComponent<Text>().text = wormName;
        // star_level is 1-based, so it must lie between 1 and starLevels.Length.
        wormPerfab.transform.FindChild("StarIcon").GetComponent<Image>().sprite = starLevels[worm.star_level - 1];
    }
}
