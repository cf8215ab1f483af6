/*
 * One minimap marker, made of a main image, an avatar child and an attack-marker child. MiniMap
 * positions, sizes and paints it through these setters, and MapFlagManager calls HideChildren when
 * pooling it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapFlag : MonoBehaviour
{
    [SerializeField]
    private RectTransform rectTransform;
    [SerializeField]
    private GameObject avatar;
    [SerializeField]
    private GameObject attack;
    [SerializeField]
    private Image mainImage;
    [SerializeField]
    private Image avatarImage;

    public void HideChildren()
    {
        avatar.SetActive(false);
        attack.SetActive(false);
    }

    public void SetPosition(Vector2 pos)
    {
        rectTransform.anchoredPosition = pos;
    }

    public void SetMainSprite(Sprite s)
    {
        mainImage.sprite = s;
    }

    public void SetSizeDelta(Vector2 s)
    {
        rectTransform.sizeDelta = s;
    }

    public void SetAvatarSprite(Sprite s)
    {
        // SetAvatarSprite is the only place the avatar child is shown; HideChildren hides it
        // again.
        avatar.SetActive(true);
        avatarImage.sprite = s;
    }

    // 建筑受到攻击
    public void SetAttackStatus(bool beAttacked) {
        if (beAttacked)
        {
            attack.SetActive(true);
            // Size pulses between 30.4 and 40.4, with a period of about 0.63 s, and alpha follows
            // the same sine. It changes only when this method is called again.
            attack.GetComponent<RectTransform>().sizeDelta = new Vector2(35.4f + 5 * Mathf.Sin(10 * Time.time), 35.4f + 5 * Mathf.Sin(10 * Time.time));
            attack.GetComponent<Image>().color = new Color(1, 1, 1, Mathf.Sin(10 * Time.time));

        }
        else {
            attack.SetActive(false);
        }
    }
}
