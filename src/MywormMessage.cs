/*
 * Makes a worm entry button one option in a single-choice list. The entry whose worm id matches
 * ConfigManager.gameWormId starts highlighted, and a click moves the yellow highlight to the
 * clicked entry. The ChangeWormPanel found by name holds the shared selection: the chosen worm and
 * the Image currently highlighted.
 */
using UnityEngine;
using UnityEngine.UI;

public class MywormMessage : MonoBehaviour
{
    public MyWorm worm;
    private Button Self;
    private Image bg;
    private Sprite selected;
    private Sprite noselected; 
    private ChangeWormPanel mobaHeroDisplay;

    void Start()
    {
        Self = GetComponent<Button>();
        bg = gameObject.GetComponent<Image>();
        mobaHeroDisplay = GameObject.Find("ChangeWormPanel").GetComponent<ChangeWormPanel>();
        selected = Resources.Load<Sprite>("shop/roleItem_yellow");
        noselected = Resources.Load<Sprite>("shop/roleItem_white");
        // The matching entry records itself as the panel's selection when Start runs; a later
        // click on another entry replaces that record.
        if (worm.id == ConfigManager.gameWormId)
        {
            bg.sprite = selected;
            mobaHeroDisplay.otherImage = bg;
            mobaHeroDisplay.worm = worm;
        }
        Self.onClick.AddListener(Onclick);
    }


    private void Onclick()
    {
        App.Audio.CommonAudioMgr.Instance.PlayButton();
        // Compares sprite references, so a click on the highlighted entry only plays the sound.
        if (bg.sprite == selected)
            return;
        bg.sprite = selected;
        mobaHeroDisplay.worm = worm;
        // The previous image is reset to white before otherImage is replaced; doing it the other
        // way round would lose that reference and leave two entries yellow.
        if (mobaHeroDisplay.otherImage != null)
        {
            mobaHeroDisplay.otherImage.sprite = noselected;
        }
        mobaHeroDisplay.otherImage = bg;

    }


}
