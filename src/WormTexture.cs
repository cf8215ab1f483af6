/*
 * Texture config entry, stored by id in ConfigManager.wormTextureMap, with a src string, a color
 * number and a sprite.
 */
using UnityEngine;




public class WormTexture
{
    public byte id;
    public string src;
    public int colorN;
    public Sprite sprite;
}
