/*
 * Drives the sprite of one collectible star. Init picks a random colour sprite, pops it in to a
 * size set by its node width and sets up a random orbit. Update circles it around its logic
 * position, but only while it is visible, alive and online. Being eaten shrinks it while sliding
 * it toward the eater.
 */
using DG.Tweening;
using UnityEngine;

public class StarController : BaseController<Star>
{
	StarManager starManager;
	SkinManager skinManager;
	private float a; //弧度
	private float r; //半径
	private float s; //角速度

	private SpriteRenderer spriteRenderer;
	private Tweener scaleTween;
	private Color c = new Color();

	void Awake()
	{
		spriteRenderer = transform.GetComponent<SpriteRenderer>();
		starManager = GameObject.Find("StarManager").GetComponent<StarManager>();
		skinManager = GameObject.Find("SkinManager").GetComponent<SkinManager>();
	}

	// Update is called once per frame
	void Update()
	{
		if (spriteRenderer.isVisible && logicObject.Alive)
		{
			if (!ConfigManager.isOnline)
				return;
			a += s;
			transform.position = new Vector3(logicObject.X + Mathf.Cos(a) * r, logicObject.Y + Mathf.Sin(a) * r);
		}
	}

	public override void Init()
	{
		spriteRenderer.sprite = skinManager.GetStarSprites((byte)Random.Range(0,12));
		spriteRenderer.sortingOrder = (int)logicObject.Id;
		transform.position = new Vector3(logicObject.X, logicObject.Y);
		// A node width of 25 gives a scale of 25*2/50 = 1.
		float scale = logicObject.NodeWidth * 2 / 50;
		transform.localScale = Vector3.zero;
		scaleTween = transform.DOScale(new Vector3(scale, scale), 0.3f);

		// Orbit radius is 30–60% of the node width, the step is 0.01–0.06 radians per frame, and
		// the start angle can be anywhere round the circle.
		r = Random.Range(logicObject.NodeWidth * 0.3f, logicObject.NodeWidth * 0.6f);
		s = Random.Range(0.01f, 0.06f);
		a = Random.Range(0f, 2 * 3.14f);

		transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(0f, 360f));
		logicObject.OnEaten += Eaten;
	}

	private void Eaten(BaseObject unit)
	{
		// The pop-in tween is completed first so it does not fight the shrink tween.
		scaleTween.Complete();
		transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear);

		float t2 = 0f;
		float x = 0f;
		float y = 0f;
		Transform toTransform = unit.GameObject.transform;
		// Tweens t from 0 to 1 over 0.3 s and reads the eater's current position each step, so the
		// star follows a moving target.
		DOTween.To(() => t2,
				   r =>
				   {
					   t2 = r;
					   x = Mathf.Lerp(logicObject.X, toTransform.position.x, r);
					   y = Mathf.Lerp(logicObject.Y, toTransform.position.y, r);
					   transform.position = new Vector2(x, y);
				   }, 1f, 0.3f);
	}
}
