/*
 * A skin's config record. Clone makes a shallow copy, so reference members such as head stay
 * shared with the original.
 */
using UnityEngine;

public class Skin
{

    public int id;
    public int colorN;
    public SkinContent content;
    public Eye eye;
    public Sprite head;
    public string name_zh;
    public string name_en;
    public int wormtype_id;
    public bool free;//免费

    public int price;
    public int gold_price;
    public int exchange_number;
    public int visible;

    public Skin Clone()
    {
        Skin clone = base.MemberwiseClone() as Skin;
        return clone;
    }
}
