/*
 * Renders one worm from its logic object every frame. It keeps a pool of node sprites matched to
 * the body length and handles skin textures, eyes on the head, shadows, fading, the rush glow,
 * name size and skill checks. SetLogicObject subscribes to the worm's kill, eat, rush and
 * float-text events; these play sounds or show text only when isCharacte is set. Update runs in a
 * fixed order: resize the node list, update alpha, reskin changed nodes, advance the glow, place
 * visible nodes, rescale and check skills. Later steps index nodeControllers by body position, so
 * ReNodes has to run first.
 */
using App.Audio;
using App.Components;
using System;
using System.Collections.Generic;
using UnityEngine;

public class WormController : BaseController<Worm>
{

	private AudioClip audioClip_kill;
	private AudioClip audioClip_speedUp;
	private AudioClip audioClip_selfDie;
	private AudioClip audioClip_otherDie;
	private AudioClip audioClip_eatFood;
	private AudioClip audioClip_eatFirefly;

	private AudioSource rushAudioSource;

	public ObjectFloatInfo objectFloatInfo;

	public Sprite blackShadow;
	public Sprite redShadow;
	public Sprite blueShadow;
	public Sprite yellowShadow;

	private GameObject eyePrefab;
	private SkinManager skinManager;
	public TextMesh nickname;
	private UnityEngine.SpriteRenderer headAnimation;

	/// <summary>
	/// 星星
	/// </summary>
	public SpriteRenderer starIcon;
	private bool fold = false;
	/// <summary>
	/// Sorting band: nodes count down from orderId*300, shadows sit at (orderId-1)*300 and eyes at
	/// orderId*300+1.
	/// </summary>
	[HideInInspector]
	public int orderId;
	public Sprite shadowSprite;

	public Sprite[] startSprite;
	/// <summary>
	/// 节点控制器
	/// </summary>
	public List<NodeController> nodeControllers = new List<NodeController>();

	public List<EyeController> eyes = new List<EyeController>();
	[HideInInspector]
	public WormManager wormManager
	{
		get;
		set;
	}


	bool isLight;                   //是否是加速闪光
	float rushTweenRate = 0f;		//t时间内亮度变化渐变
	float originAngle = 0f;			//原点
	float lastEat = 0f;				//上次吃的时间

	/// <summary>
	/// Per-frame phase step of the glow wave, scaled by rushTweenRate, and the phase offset between
	/// neighbouring nodes.
	/// </summary>
	float originAngleIncrement = 0.25f;		//原点速度
	float nodeAngleIncrement = 0.3f;		//每个节点偏转

	float alpha = 1f;                  //当前渐变
	float targetAlpha = 1f;            //目标渐变

	void Awake()
	{
		skinManager = GameObject.Find("SkinManager").GetComponent<SkinManager>();
		nickname = GetComponentInChildren<TextMesh>();
		headAnimation = transform.FindChild("HeadAnimation").GetComponentInChildren<SpriteRenderer>();
		eyePrefab = ResourcesLoader.Load("Perfabs/Standalone/Eye");
		audioClip_kill = ResourcesLoader.Load<AudioClip>("sound/kill");
		audioClip_speedUp = ResourcesLoader.Load<AudioClip>("sound/speedUp");
		audioClip_selfDie = ResourcesLoader.Load<AudioClip>("sound/selfDie");
		audioClip_eatFood = ResourcesLoader.Load<AudioClip>("sound/eatFood");
		audioClip_eatFirefly = ResourcesLoader.Load<AudioClip>("sound/yinhuochong");

		audioClip_otherDie = ResourcesLoader.Load<AudioClip>("sound/otherDie");
	}

	private float pitch = 1;

	void Start()
	{
		nickname.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "float";

		if (ConfigManager.gameStatus == GameStatus.GameBegin || ConfigManager.gameStatus == GameStatus.GameCharacteDead)
		{
			if (ConfigManager.isOnline)
			{
				// star_level counts from 1, so level 1 uses startSprite[0].
				starIcon.sprite = startSprite[logicObject.star_level - 1];
				nickname.text = logicObject.name;
			}
			else
			{
				nickname.gameObject.SetActive(false);
				if (starIcon != null)
				{
					starIcon.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			nickname.gameObject.SetActive(false);
			if (starIcon != null)
			{
				starIcon.gameObject.SetActive(false);
			}
		}

		// Calls Update directly so the body is built and placed as part of Start.
		Update();
	}

	public override void Init()
	{
		// Only Bazaar-identity worms get a team shadow. Teams 1, 2 and 3 map to red, blue and
		// yellow, and any other team keeps the current shadowSprite.
		if (logicObject.identity == Identity.Bazaar)
		{
			if (logicObject.TeamManager.teamId == 1)
			{
				shadowSprite = redShadow;
			}
			else if (logicObject.TeamManager.teamId == 2)
			{
				shadowSprite = blueShadow;
			}
			else if (logicObject.TeamManager.teamId == 3)
			{
				shadowSprite = yellowShadow;
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Nothing can be drawn until SetLogicObject has run.
		if (logicObject == null)
		{
			return;
		}
		transform.position = new Vector3(logicObject.X, logicObject.Y);
		// The old count is taken before ReNodes changes it, so ReSkin knows which nodes are new or
		// have become the tail.
		int oldLength = nodeControllers.Count;
		int bodyLenth = logicObject.GetNoOverlapBodyLength();
		ReNodes(bodyLenth);
		ReAlpha();
		ReSkin(oldLength, bodyLenth);
		ReNodeLight();
		ReAllNode(bodyLenth);
		ReNodeWidth();
		ReNameSize();
		ReSkill();
	}

	public override void SetLogicObject(Worm worm)
	{
		base.SetLogicObject(worm);
		worm.OnKill += Kill;
		worm.OnEat += Eat;
		worm.OnRushBegin += RushBegin;
		worm.OnRushEnd += RushEnd;
		worm.OnFloatInfo += FloatInfo;
	}

	private void FloatInfo(string content)
	{
		if (logicObject.isCharacte)
		{
			objectFloatInfo.CreateContent(content);
		}
	}

	private void Eat(ObjectType type)
	{
		if (logicObject.isCharacte)
		{
			if (type == ObjectType.star)
			{
				// A gap of over a second since the last star resets pitch to 1. Each quicker
				// follow-up adds 0.02, up to about 2.2, so ten stars in one burst end at 1.18.
				if (Time.time - lastEat > 1)
				{
					pitch = 1;
				}
				else if (pitch < 2.2f)
				{
					pitch += 0.02f;
				}
				lastEat = Time.time;
				// The callback sets the pitch on the source the audio manager uses for this clip.
				AudioMgr.Instance.PlaySound(audioClip_eatFood, (AudioSource audioSource) =>
				{
					audioSource.pitch = pitch;
				});
			}
			else if (type == ObjectType.firefly)
			{
				AudioMgr.Instance.PlaySound(audioClip_eatFirefly);
			}
		}

	}


	protected override void Die()
	{
		if (logicObject.isCharacte)
		{
			AudioMgr.Instance.PlaySound(audioClip_selfDie);
		}
		else
		{
			// Other worms' deaths play at their position; the character's own death plays without
			// one.
			AudioMgr.Instance.PlaySound(audioClip_otherDie, logicObject.GameObject.transform.position);
		}
	}

	private void Kill()
	{
		if (logicObject.isCharacte)
		{
			AudioMgr.Instance.PlaySound(audioClip_kill);
		}
	}

	private void RushBegin()
	{
		if (logicObject.isCharacte)
		{
			// The source is kept so RushEnd can stop the speed-up sound if it is still playing.
			rushAudioSource = AudioMgr.Instance.PlaySound(audioClip_speedUp);
		}

	}

	private void RushEnd()
	{
		if (logicObject.isCharacte && rushAudioSource != null && rushAudioSource.isPlaying)
		{
			rushAudioSource.Stop();
		}
	}


	#region 重新计算Nodes
	/// <summary>
	/// 重新计算节点
	/// </summary>
	/// <param name="bodylength"></param>
	private void ReNodes(int bodylength)
	{

		// Growing takes nodes from the manager's pool and appends them. Shrinking returns nodes
		// from the end, so indices keep matching body positions.
		if (bodylength > nodeControllers.Count)
		{
			for (int i = nodeControllers.Count, length = bodylength; i < length; i++)
			{
				GameObject nodePrefab = wormManager.GetNewGameObject();
				nodePrefab.transform.parent = transform;
				NodeController nodeController = nodePrefab.GetComponent<NodeController>();
				// Tags are only set offline, and they split the character's nodes from other
				// worms' nodes.
				if (!ConfigManager.isOnline)
				{
					if (logicObject.isCharacte)
					{
						nodePrefab.tag = "ownSnake";
					}
					else
					{
						nodePrefab.tag = "otherSnake";
					}
				}
				// Earlier nodes draw above later ones: with orderId 2, node 0 gets 600 and node 5
				// gets 595.
				nodeController.nodeSprite.sortingOrder = orderId * 300 - i;
				nodeController.nodeSprite.color = new Color(1f, 1f, 1f, 1f);
				nodeController.alpha = 1f;
				// Every shadow of this worm gets the same order, (orderId-1)*300.
				if (shadowSprite != null)
				{
					nodeController.shadowSprite.gameObject.SetActive(true);
					nodeController.shadowSprite.sprite = shadowSprite;
					nodeController.shadowSprite.color = new Color(1f, 1f, 1f, 1f);
					nodeController.shadowSprite.sortingOrder = (orderId - 1) * 300;
				}
				else
				{
					nodeController.shadowSprite.gameObject.SetActive(false);
				}
				// Only the head node gets eyes, and it is pinned at the worm's own position.
				if (i == 0)
				{
					CreateEye(nodePrefab.transform);
					nodePrefab.transform.localPosition = new Vector3(0, 0);
				}
				// New nodes start with the glow hidden; ReAllNode and ReNodeLight turn it on.
				nodeController.lightSprite.color = new Color(1f, 1f, 1f, 0f);
				nodeController.SetLightActive(false);
				nodeControllers.Add(nodeController);
			}
		}
		else if (bodylength < nodeControllers.Count)
		{
			// Counts down from the end; for example, going from 8 nodes to length 5 removes
			// indices 7, 6 and 5.
			for (int i = nodeControllers.Count, length = bodylength; i > length; i--)
			{
				wormManager.BackNode(nodeControllers[i - 1].gameObject);
				nodeControllers.RemoveAt(i - 1);
			}
		}
	}

	private void CreateEye(Transform parentTransform)
	{
		Eye eye = logicObject.skin.eye;

		// An eye radius of 0 means no eyes. A y of 0 means one eye on the centre line at x.
		// Otherwise two eyes are mirrored across the axis at (x, y) and (x, -y).
		if (eye.r == 0)
		{
			return;
		}
		else if (eye.y == 0)
		{
			GameObject centerEyePrefab = Instantiate(eyePrefab);
			EyeController centerEyeController = centerEyePrefab.GetComponent<EyeController>();
			centerEyeController.eyeSprite.sprite = eye.sprite;
			// One order above the head node, so the eyes draw over it.
			centerEyeController.eyeSprite.sortingOrder = orderId * 300 + 1;
			centerEyePrefab.name = "eye";
			centerEyePrefab.transform.parent = parentTransform;
			centerEyePrefab.transform.localPosition = new Vector3(eye.x, 0);
			centerEyeController.eyeCenter = new Vector3(eye.x, 0);
			centerEyePrefab.transform.localScale = Vector3.one;
			centerEyeController.worm = logicObject;
			eyes.Add(centerEyeController);
		}
		else
		{
			GameObject leftEyePrefab = Instantiate(eyePrefab);
			EyeController leftEyeController = leftEyePrefab.GetComponent<EyeController>();
			leftEyePrefab.name = "leftEye";
			leftEyeController.eyeSprite.sprite = eye.sprite;
			leftEyeController.eyeSprite.sortingOrder = orderId * 300 + 1;
			leftEyePrefab.transform.parent = parentTransform;
			leftEyePrefab.transform.localPosition = new Vector3(eye.x, eye.y);
			leftEyeController.eyeCenter = new Vector3(eye.x, eye.y);
			leftEyePrefab.transform.localScale = Vector3.one;
			leftEyeController.worm = logicObject;
			eyes.Add(leftEyeController);

			GameObject rightEyePresab = Instantiate(eyePrefab);
			EyeController rightEyeController = rightEyePresab.GetComponent<EyeController>();
			rightEyePresab.name = "rightEye";
			rightEyeController.eyeSprite.sprite = eye.sprite;
			rightEyeController.eyeSprite.sortingOrder = orderId * 300 + 1;
			rightEyePresab.transform.parent = parentTransform;
			rightEyePresab.transform.localPosition = new Vector3(eye.x, -eye.y);
			rightEyeController.eyeCenter = new Vector3(eye.x, -eye.y);
			rightEyePresab.transform.localScale = Vector3.one;
			rightEyeController.worm = logicObject;
			eyes.Add(rightEyeController);
		}
	}

	#endregion

	#region 重新计算每个node的位置
	/// <summary>
	/// 重新计算每个node的位置
	/// </summary>
	/// <param name="bodylength"></param>
	private void ReAllNode(int bodylength)
	{

		float nodeWidth = logicObject.NodeWidth;
		// The view rect is widened by one node width, so nodes that are partly on screen still
		// count as visible.
		Rect viewRect = wormManager.view.GetViewRect(nodeWidth);
		float left = viewRect.xMin;
		float right = viewRect.xMax;
		float bottom = viewRect.yMin;
		float top = viewRect.yMax;

		float x = 0f;
		float y = 0f;
		Vector3 rotationZ = Vector3.forward;

		NodeController lastController;
		NodeController currentController = nodeControllers[0];
		float[] lastPosition;
		float[] currentPosition = logicObject.body[0];

		// Node 0 takes the worm's heading D; each later node faces the node before it.
		nodeControllers[0].transform.rotation = Quaternion.AngleAxis(logicObject.D * Mathf.Rad2Deg, rotationZ);
		Color color = new Color(1f, 1f, 1f, alpha);
		for (int i = 1, length = bodylength; i < length; i++)
		{
			lastPosition = currentPosition;
			lastController = currentController;

			currentController = nodeControllers[i];
			currentPosition = logicObject.body[i];

			x = currentPosition[0];
			y = currentPosition[1];
			if (right > x && left < x && top > y && bottom < y)
			{//在显示范围内
				currentController.isHide = false;
				currentController.transform.position = new Vector3(x, y);
				float dx = lastPosition[0] - x;
				float dy = lastPosition[1] - y;

				// Two nodes at the same spot give no direction, so the previous node's rotation is
				// reused.
				if (dx == 0 && dy == 0)
				{
					currentController.transform.rotation = lastController.transform.rotation;
				}
				else
				{
					currentController.transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(dy, dx) * Mathf.Rad2Deg, rotationZ);
				}

				// The glow travels down the body as a cosine wave with phase originAngle + 0.3·i.
				// The negative half gives no light, and the peak alpha is 2/3 times rushTweenRate.
				float lightRate = (float)(Math.Cos(originAngle + nodeAngleIncrement * i) * 2) / 3 * rushTweenRate;
				if (isLight && lightRate > 0.0f)
				{
					currentController.SetLightActive(true);
					currentController.lightSprite.color = new Color(1f, 1f, 1f, lightRate);
				}
				else
				{
					currentController.SetLightActive(false);
				}

				// Colours are only reassigned when this node's stored alpha differs, so steady
				// frames skip the writes.
				if (currentController.alpha != alpha)
				{
					currentController.alpha = alpha;
					currentController.nodeSprite.color = color;
					currentController.shadowSprite.color = color;
				}
			}
			else
			{
				// Off-screen nodes are moved once to the manager's hide position and are not
				// touched again until they come back into view.
				if (!currentController.isHide)
				{
					currentController.isHide = true;
					currentController.transform.position = wormManager.hidePositon;
					if (isLight)
					{
						currentController.SetLightActive(false);
					}
				}
			}
		}
	}

	private void ReNodeWidth()
	{
		// Scale is width·2/150 rounded to 3 places, so a width of 75 gives 1.0. Comparing against
		// the last node's scale avoids rescaling every frame.
		float nodeScale = (float)Math.Round(logicObject.NodeWidth * 2 / 150, 3);
		if (nodeControllers[nodeControllers.Count - 1].transform.localScale.x != nodeScale)
		{
			for (int i = 0, length = nodeControllers.Count; i < length; i++)
			{
				nodeControllers[i].transform.localScale = new Vector3(nodeScale, nodeScale);
			}
		}
	}
	#endregion

	#region 修改贴图
	private void ReSkin(int beforeLength, int afterLength)
	{
		SkinContent skin = logicObject.skin.content;

		int index;
		int end;
		int bodyLength = logicObject.body.Count;
		// Only nodes whose texture can change are redrawn. When growing, that runs from the old
		// tail start to the new end; when shrinking, from the new tail start to the end. This
		// keeps the tail on the last nodes; for example, tail 2 growing from 10 to 12 nodes
		// redraws nodes 8–11.
		if (afterLength > beforeLength)
		{
			index = beforeLength - skin.tail.Length;
			index = index < 0 ? 0 : index;
			end = afterLength;
		}
		else if (afterLength < beforeLength)
		{
			index = afterLength - skin.tail.Length;
			index = index < 0 ? 0 : index;
			end = afterLength;
		}
		else
		{
			return;
		}

		for (; index < end; index++)
		{
			WormTexture wormTexture = skinManager.GetWormTextureBySkin(skin, bodyLength, index);

			nodeControllers[index].nodeSprite.sprite = wormTexture.sprite;
			// The glow sprite comes from this texture's base colour.
			nodeControllers[index].lightSprite.sprite = skinManager.GetBaseColorSprite(wormTexture.colorN);
			nodeControllers[index].wormtexture = wormTexture;
		}
	}
	#endregion

	#region 节点加速灯光
	private void ReNodeLight()
	{
		// Target glow is 1 while rushing, 0.8 once dead and 0 otherwise.
		float targetTweenRate = 0.0f;
		if (!logicObject.Alive)
		{
			targetTweenRate = 0.8f;
		}
		else if (logicObject.Alive && logicObject.rushing)
		{
			targetTweenRate = 1.0f;
		}

		if (rushTweenRate != targetTweenRate)
		{
			if (ConfigManager.isOnline)
			{
				// Online, the rate moves toward the target by deltaTime·1000/RushTweenTime each
				// frame, so with 200 ms going from 0 to 1 takes 0.2 s. Offline it jumps straight
				// to the target.
				rushTweenRate += targetTweenRate > rushTweenRate ? Time.deltaTime * 1000 / ConfigManager.RushTweenTime : -Time.deltaTime * 1000 / ConfigManager.RushTweenTime;
			}
			else
			{
				rushTweenRate = targetTweenRate;
			}
			rushTweenRate = Mathf.Clamp(rushTweenRate, 0f, 1f);
		}

		// The phase only advances on frames where the glow neither starts nor stops.
		if (rushTweenRate > 0f && !isLight)		//加速开始
		{
			isLight = true;
		}
		else if (rushTweenRate == 0f && isLight)		//加速结束
		{
			isLight = false;
		}
		else
		{
			originAngle -= originAngleIncrement * rushTweenRate;
		}

		if (isLight)
		{
			// Head glow is (cos+1)/3 times rushTweenRate, ranging from 0 to 2/3 of the rate.
			float lightRate = (float)(Math.Cos(originAngle) + 1) / 3 * rushTweenRate;
			nodeControllers[0].lightSprite.color = new Color(1f, 1f, 1f, lightRate);
		}
	}
	#endregion

	/// <summary>
	/// Runs the skill manager's item and buff checks once per frame from Update.
	/// </summary>
	private void ReSkill()
	{
		logicObject.SkillManager.CheckItem();
		logicObject.SkillManager.CheckBuff();
	}

	/// <summary>
	/// 处理渐变
	/// </summary>
	private void ReAlpha()
	{
		if (!logicObject.Alive)
		{
			// Dead worms lose one unit of alpha per second, and once it reaches 0 the whole object
			// is deactivated.
			targetAlpha = targetAlpha - Time.deltaTime;
		}
		else if (logicObject.SkillManager.GetRBool(ValueName.isVirtual))
		{
			// The isVirtual skill state holds the worm at 40% opacity.
			targetAlpha = 0.4f;
		}
		else
		{
			targetAlpha = 1;
		}

		if (alpha != targetAlpha)
		{
			if (targetAlpha <= 0f)
			{
				this.gameObject.SetActive(false);
			}
			else
			{
				alpha = targetAlpha;
				Color color = new Color(1f, 1f, 1f, alpha);
				// Only the head and eyes are recoloured here; ReAllNode copies alpha to the other
				// visible nodes.
				nodeControllers[0].alpha = alpha;
				nodeControllers[0].nodeSprite.color = color;
				nodeControllers[0].shadowSprite.color = color;
				for (int i = 0, length = eyes.Count; i < length; i++)
				{
					eyes[i].eyeSprite.color = color;
				}
			}
		}
	}
	public void ReNameSize()
	{
		// Font size is 1.1 times the node width, floored and capped at 30; width 20 gives 22 and
		// width 40 gives 30.
		int nicknameSize = Mathf.FloorToInt(logicObject.NodeWidth * 1.1f);
		if (nicknameSize > 30)
			nicknameSize = 30;
		this.nickname.fontSize = nicknameSize;
	}
}
