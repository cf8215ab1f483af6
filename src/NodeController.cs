/*
 * Holds one worm body node's sprites; SetLightActive toggles the glow sprite only when the
 * requested state differs from the cached flag.
 */
using UnityEngine;
using DG.Tweening;

public class NodeController : MonoBehaviour
{
	public SpriteRenderer nodeSprite;
	public SpriteRenderer lightSprite;
	public SpriteRenderer shadowSprite;
	public WormTexture wormtexture;

	// 两种显示模式。1：发光。2：无发光
	public void SetLightActive(bool active)
	{
		if (_lightSpriteActive != active)
		{
			_lightSpriteActive = active;

			lightSprite.gameObject.SetActive(active);
		}
	}

	private bool _lightSpriteActive = false;
	public bool isHide = true;
	
	public float alpha = 1f;
}
