/*
 * Loads skin sprites from an asset bundle into the shared config tables, then maps colour indices
 * and body positions to sprites. Init fills each WormTexture.sprite, each Skin.head and the sprite
 * of every enabled eye. GetWormTextureBySkin then picks a node's texture from the skin's head,
 * body or tail id arrays. Both colour getters wrap their index by the BaseColor count.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinManager : MonoBehaviour {

	#region 阵营底色图片
	/// <summary>
	/// 阵营底色图片
	/// </summary>
	[SerializeField]
	private List<Sprite> baseColorSprites = new List<Sprite>();
	#endregion
	#region 星球颜色图片
	[SerializeField]
	private List<Sprite> starSprites = new List<Sprite>();

	/// <summary>
	/// 从资源包加载贴图
	/// </summary>
	/// <param name="assetBundle"></param>
	public static void Init(AssetBundle assetBundle){

		foreach (byte key in ConfigManager.wormTextureMap.Keys)
		{
			WormTexture wormTexture = ConfigManager.wormTextureMap[key];
			Sprite sprite = assetBundle.LoadAsset<Sprite>(wormTexture.src);
			if(sprite==null){
				print(wormTexture.src+"miss");
			}
			wormTexture.sprite = sprite;
		}

		foreach (int key in ConfigManager.skins.Keys)
		{
			Skin skin = ConfigManager.skins[key];
			// Each skin's head sprite is looked up by the skin key written as text.
			Sprite eyeSprite = assetBundle.LoadAsset<Sprite>(key.ToString());
			if(eyeSprite == null){
				print(key.ToString()+"miss");
			}
			skin.head = eyeSprite;
			Eye eye = skin.eye;
			if(eye.enable != 0){
				Sprite eyeSkinSprite = assetBundle.LoadAsset<Sprite>(eye.src);
				if(eyeSkinSprite == null){
					print(eye.src+"miss");
				}
				skin.eye.sprite = eyeSkinSprite;
			}
		}
	}

	#endregion

	#region 获得贴图内容方法
	#region 获得底色图片
	public Sprite GetBaseColorSprite(int colorN)
	{
		return baseColorSprites[colorN % ConfigManager.BaseColor.Length];
	}
	#endregion
	public Sprite GetStarSprites(int colorN){
		return starSprites [colorN % ConfigManager.BaseColor.Length];
	}

	#region 获得某条蛇某个贴图
	/// <summary>
	/// Example with head 2, tail 1 and length 10: i 0–1 use head, i 9 uses tail[1-10+9] = tail[0],
	/// and i 2–8 cycle through body from index i-2.
	/// </summary>
	public WormTexture GetWormTextureBySkin(SkinContent skin, int length, int i)
	{
		if (i < skin.head.Length)
		{

			return GetWormSpriteById(skin.head[i]);
		}
		else if (i >= length - skin.tail.Length)
		{
			int id = skin.tail.Length - length + i;
			return GetWormSpriteById(skin.tail[id]);
		}
		else
		{
			int id = (i - skin.head.Length) % skin.body.Length;
			return GetWormSpriteById(skin.body[id]);
		}
	}

	private WormTexture GetWormSpriteById(int id)
	{
		return ConfigManager.wormTextureMap[(byte)id];
	}
	#endregion
	#endregion
}
