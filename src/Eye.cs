using UnityEngine;

/// <summary>
/// Eye settings of a skin. r 0 means no eyes; y 0 means one eye on the centre line, otherwise two
/// mirrored eyes. sprite is loaded from the skin bundle by src.
/// </summary>
public class Eye
{
    public int enable;
    public string src;
    public float r;
    public float x;
    public float y;
    public Sprite sprite;
}
