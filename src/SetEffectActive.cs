/*
 * Drives a looping decorative UI scene from timers in Update, each cycle running as a coroutine. A
 * worm pops up every 5 seconds, a UI worm slides and tower lights step on every 7 seconds, and fog
 * puffs appear every 4 seconds. The particle effect is on only while the anchored x is above 2001.
 * Fog drift is applied every frame, and the worm is hidden when the eye anchor moves away from
 * where the eye animation started.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class SetEffectActive : MonoBehaviour {

	[SerializeField]
	private Image onlineDoor;
	[SerializeField]
	private Transform eyeTra;
	[SerializeField]
	private GameObject[] fogs;
	[SerializeField]
	private GameObject[] towerLights;
    [SerializeField]
    private GameObject UIworm;
	[SerializeField]
	private GameObject effect;
	[SerializeField]
	private GameObject worm;
	/// <summary>
	/// Mirrors the effect's active state so SetActive runs only when the position crosses 2001; at
	/// exactly 2001 neither branch fires and the state holds.
	/// </summary>
	private bool active = false;
	private RectTransform rectTransform;
	private Image image;
	private RectTransform eye;
	/// <summary>
	/// Eye anchor captured when EyeCartoon starts; it is Vector3.zero until then.
	/// </summary>
	private Vector3 target;
    private RectTransform uiwormRect;

    /// <summary>
    /// figTime starts at 0 while the other timers start at Time.time in Awake, so the first fog
    /// cycle can begin at once.
    /// </summary>
    private float figTime = 0;
    private float timer = 0;
    private float time = 0;
    private float speed;

    void Awake()
    {
		// Scaled to screen width against 1334: a 667-wide screen gives 150.
		effect.GetComponent<ParticleSystem> ().startSize = 300f * Screen.width / 1334f;//粒子大小值
        timer = Time.time;
        time = Time.time;
		effect.SetActive (false);
		rectTransform = GetComponent<RectTransform> ();

		worm.transform.localScale = Vector3.zero;
		image = worm.GetComponent<Image> ();
		image.color = new Color (1f, 1f, 1f, 0.3f);
		eye = worm.transform.GetChild (0).GetComponent<RectTransform> ();
        uiwormRect = UIworm.GetComponent<RectTransform> ();

        for(int i = 0; i < towerLights.Length; i++)
        {
            towerLights[i].SetActive(false);
        }

        // Fog drift speed per second is four times the first fog's width; this line and SetFogdir
        // need at least four fogs.
        speed = fogs[0].GetComponent<RectTransform>().sizeDelta.x * 4;
    }
    void Update()
    {
        if (rectTransform.anchoredPosition.x > 2001 && active == false) {
			effect.SetActive (true);
			active = !active;
		}
		if (rectTransform.anchoredPosition.x < 2001 && active == true) {
			effect.SetActive (false);
			active = !active;
		}
        // WormCartoon waits 0.1+0.2+2.5+0.1 = 2.9 s, inside its 5 s period.
        if (Time.time - timer > 5f)
        {
            StartCoroutine(WormCartoon());
            timer = Time.time;
        }
        // UIWormCartoon takes 3.4 s. SetTowerLight takes one second per light plus one, so it
        // stays under 7 s for up to five lights.
        if (Time.time - time > 7f)
        {
            StartCoroutine(UIWormCartoon());
            StartCoroutine(SetTowerLight());
            time = Time.time;
        }

        SetFogdir();
        // SetFog takes 2 + 0.4 seconds per fog, which is 3.6 s with four fogs.
        if (Time.time - figTime > 4f)
        {
            StartCoroutine(SetFog());
            figTime = Time.time;
        }
		// A horizontal shift of more than 3 units calls eyehander every frame until the next
		// EyeCartoon recaptures target.
		if (Mathf.Abs (eyeTra.position.x - target.x) > 3) {
			eyehander ();
		}
    }

	void OnDisable()
	{
		effect.SetActive (false);
	}

	private IEnumerator WormCartoon()//蚯蚓动画
	{
		iTween.ScaleTo (worm, Vector3.one, 0.2f);
		yield return new WaitForSeconds (0.1f);
		image.color = new Color (image.color.r, image.color.g, image.color.b, 1f);
		yield return new WaitForSeconds (0.2f);
		StartCoroutine (EyeCartoon());
		yield return new WaitForSeconds (2.5f);
		iTween.ScaleTo (worm, Vector3.zero, 0.2f);
		yield return new WaitForSeconds (0.1f);
		image.color = new Color (image.color.r, image.color.g, image.color.b, 0.3f);
	}

	/// <summary>
	/// Offsets scale with the eye width. At width 100 the eye goes to +40 in x, arcs through
	/// (+30,+30), sweeps over the top to -40, arcs on the left and returns to the anchor, about 1.7
	/// s in all.
	/// </summary>
	private IEnumerator EyeCartoon()//视线动画
	{
		target = eyeTra.position;
		eye.gameObject.transform.position = target;
		List<Vector3> path = new List<Vector3> ();
		iTween.MoveTo (eye.gameObject, target + new Vector3 (eye.sizeDelta.x*0.4f,0,0), 0.2f);
		yield return new WaitForSeconds (0.2f);
		path.Add (target + new Vector3 (eye.sizeDelta.x*0.4f,0,0));
		path.Add (target + new Vector3 (eye.sizeDelta.x*0.3f, eye.sizeDelta.x*0.3f, 0));
		path.Add (target + new Vector3 (eye.sizeDelta.x*0.4f,0,0));
			
		iTween.MoveTo (eye.gameObject, iTween.Hash (
			"path", path.ToArray(),
			"time", 0.5f,
			"orienttopath", false,
			"looktime", 1f,
			"easetype", iTween.EaseType.easeInOutSine
		));
		yield return new WaitForSeconds (0.5f);
		path.Clear ();


		path.Add (target + new Vector3 (eye.sizeDelta.x*0.4f,0,0));
		path.Add (target + new Vector3 (0, eye.sizeDelta.x*0.3f, 0));
		path.Add (target - new Vector3 (eye.sizeDelta.x*0.4f,0,0));
		iTween.MoveTo (eye.gameObject, iTween.Hash (
			"path", path.ToArray(),
			"time", 0.3f,
			"orienttopath", false,
			"looktime", 1f,
			"easetype", iTween.EaseType.easeInOutSine
		));
		yield return new WaitForSeconds (0.3f);
		path.Clear ();

		path.Add (target + new Vector3 (-eye.sizeDelta.x*0.4f,0,0));
		path.Add (target + new Vector3 (-eye.sizeDelta.x*0.3f, eye.sizeDelta.x*0.3f, 0));
		path.Add (target + new Vector3 (-eye.sizeDelta.x*0.4f,0,0));
		iTween.MoveTo (eye.gameObject, iTween.Hash (
			"path", path.ToArray(),
			"time", 0.5f,
			"orienttopath", false,
			"looktime", 1f,
			"easetype", iTween.EaseType.easeInOutSine
		));
		yield return new WaitForSeconds (0.5f);

		iTween.MoveTo (eye.gameObject, target, 0.2f);
	}
	/// <summary>
	/// Tilts -30 degrees about Y while shifting a quarter of its width right over 0.2 s, holds for
	/// 3 s, then does the reverse.
	/// </summary>
	private IEnumerator UIWormCartoon()
    {
			uiwormRect.rotation = Quaternion.Euler (0,-30,0);
			iTween.MoveBy (UIworm, new Vector3 (uiwormRect.sizeDelta.x/4, 0, 0), 0.2f);
			yield return new WaitForSeconds (0.2f);
			uiwormRect.rotation = Quaternion.Euler (0,0,0);
			yield return new WaitForSeconds (3f);
			uiwormRect.rotation = Quaternion.Euler (0,-30,0);
			iTween.MoveBy (UIworm, new Vector3 (-(uiwormRect.sizeDelta.x/4), 0, 0), 0.2f);
			yield return new WaitForSeconds (0.2f);
			uiwormRect.rotation = Quaternion.Euler (0,0,0);
	}
	/// <summary>
	/// Lights turn on one per second in array order, then all turn off one second after the last.
	/// </summary>
	private IEnumerator SetTowerLight()
	{
		for (int i = 0; i < towerLights.Length; i++) 
		{
			yield return new WaitForSeconds (1);
			towerLights [i].SetActive (true);
		}
		yield return new WaitForSeconds (1);
		for (int i = 0; i < towerLights.Length; i++) 
		{
			towerLights [i].SetActive (false);
		}
	}

    /// <summary>
    /// Each fog is shown at full alpha and grown to scale one, then faded over one second, then
    /// returned to zero position and scale, which SetFogdir treats as idle.
    /// </summary>
    private IEnumerator SetFog()
    {
        for (int i = 0; i < fogs.Length; i++)
        {
            yield return new WaitForSeconds(0.2f);

			fogs[i].GetComponent<Image>().canvasRenderer.SetAlpha(1);
            iTween.ScaleTo(fogs[i], Vector3.one, 0.2f);
        }
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < fogs.Length; i++)
        {
            yield return new WaitForSeconds(0.2f);
            fogs[i].GetComponent<Image>().CrossFadeAlpha(0.0f, 1.0f, true);
        }
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < fogs.Length; i++)
        {
            fogs[i].transform.localPosition = Vector3.zero;
            fogs[i].transform.localScale = Vector3.zero;
        }

        
    }

    /// <summary>
    /// A scale of zero means idle and is skipped. A scale other than zero or one, as during the
    /// grow tween, moves the fog fast along its own diagonal, and full scale drifts it right at
    /// speed/5. With speed 400, fog 0 moves (2000, 400) per second while growing and then drifts 80
    /// per second.
    /// </summary>
    private void SetFogdir()
    {
        if (fogs[0].transform.localScale != Vector3.zero)
        {
            if (fogs[0].transform.localScale != Vector3.one)
            {
                fogs[0].transform.position += new Vector3(5 * speed * Time.deltaTime, speed * Time.deltaTime, 0);
            }
            else
            {
                fogs[0].transform.position += new Vector3(speed / 5 * Time.deltaTime, 0, 0);
            }
        }
        if (fogs[1].transform.localScale != Vector3.zero)
        {
            if (fogs[1].transform.localScale != Vector3.one)
            {
                fogs[1].transform.position += new Vector3(3 * speed * Time.deltaTime, 2 * speed * Time.deltaTime, 0);
            }
            else
            {
				fogs[1].transform.position += new Vector3(speed / 5 * Time.deltaTime, 0, 0);
            }
        }

        if (fogs[2].transform.localScale != Vector3.zero)
        {
            if (fogs[2].transform.localScale != Vector3.one)
            {
                fogs[2].transform.position += new Vector3(1 * speed * Time.deltaTime, 2 * speed * Time.deltaTime, 0);
            }
            else
            {
				fogs[2].transform.position += new Vector3(speed / 5 * Time.deltaTime, 0, 0);
            }
        }

        if (fogs[3].transform.localScale != Vector3.zero)
		{
			if (fogs[3].transform.localScale != Vector3.one)
			{
				fogs[3].transform.position += new Vector3(1.5f * speed * Time.deltaTime, speed * Time.deltaTime, 0);
			}
			else
			{
				fogs[3].transform.position += new Vector3(speed / 5 * Time.deltaTime, 0, 0);
			}
		}
        
    }
	/// <summary>
	/// Shrinks the worm and restores its 30% alpha.
	/// </summary>
	public void eyehander()
	{
		iTween.ScaleTo (worm, Vector3.zero, 0.2f);
		image.color = new Color (image.color.r, image.color.g, image.color.b, 0.3f);
	}
}
