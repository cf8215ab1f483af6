/*
 * Shows network latency in milliseconds with an icon and coloured text, and is visible only when
 * online.
 */
using UnityEngine;
using UnityEngine.UI;

public class PingPanel : MonoBehaviour {

    public Image image;
    public Text valueText;

    public GameObject net_bad;

    public Sprite[] imageSprites;

    void Awake() {
        valueText.text = string.Empty;
    }

    void Start() {

        if (ConfigManager.isOnline)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void SetValue(int value) {

        // Four bands, below 80, 80–139, 140–199 and 200 or more, pick sprites 0 to 3. The
        // bad-network marker shows from 140.
        if (value < 80)
        {
            image.sprite = imageSprites[0];
            net_bad.SetActive(false);
        }
        else if (value >= 80 && value < 140)
        {
            image.sprite = imageSprites[1];
            net_bad.SetActive(false);
        }
        else if (value >= 140 && value < 200)
        {
            image.sprite = imageSprites[2];
            net_bad.SetActive(true);
        }
        else {
            image.sprite = imageSprites[3];
            net_bad.SetActive(true);
        }

        // Integer division maps 40 ms to hue 120 (green), 100 ms to 90 and 280 ms to 0 (red). It
        // is clamped to 0–120 and scaled to 0–1 for HSVToRGB.
        float hue = 120 - (value - 40) / 2;
        hue = Mathf.Clamp(hue, 0, 120);
        valueText.color = Color.HSVToRGB(hue/360, 1, 1);
        valueText.text = value + "ms";
    }
}
