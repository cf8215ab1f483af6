/*
 * Camera rig that follows the character worm and sizes the view from its vision. Update tracks the
 * character each frame. When vision changes, it resizes the orthographic camera and raises
 * OnChangeSight with the visible width and height. SetPosition instead tweens the camera elsewhere
 * and stops following. The class also picks background music by game mode and plays the game-over
 * sound.
 */
using App.Audio;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class View : MonoBehaviour, ViewInterface
{
	private Transform character;
	private Camera gameCamera;
	private Worm worm;
	private ushort lastVision = 0;
	private bool isDidAppear = false;
	private bool followCharacter = false;

	public event OnChangeSightHandler OnChangeSight;


	void Awake()
	{
		gameCamera = Camera.main;
	}

	public void Update()
	{
		if (followCharacter && character != null)
		{
			// Frames where the character's x is exactly 0 are skipped.
			if (character.position.x != 0)
			{

				transform.position = new Vector3(character.position.x, character.position.y, -10);
				if (worm.Alive)
				{
					ushort vision = worm.vision;
					if (vision != lastVision)
					{
						// The first vision after SetCharacter or ClearLastVision applies instantly
						// because lastVision is 0; later changes are tweened.
						SetSightByVision(vision, lastVision > 0);
						lastVision = vision;
						ushort[] sight = GetSightSize();
						if (OnChangeSight != null)
							OnChangeSight(sight[0], sight[1]);
					}
				}
			}
		}

	}

	public Rect GetViewRect(float addR = 0)
	{
		// Half the width is orthographic size times aspect. With size 10, a 16:9 screen and addR
		// 2, the rect spans 2·(2+17.78) = 39.6 by 24 units, centred on the camera.
		return new Rect(transform.position.x - (addR + gameCamera.orthographicSize * Screen.width / Screen.height), transform.position.y - (addR + gameCamera.orthographicSize), (addR + gameCamera.orthographicSize * Screen.width / Screen.height) * 2, (addR + gameCamera.orthographicSize) * 2);
	}

	public void SetCharacter(Worm worm)
	{
		character = worm.GameObject.transform;
		this.worm = worm;
		followCharacter = true;
	}

	public ushort[] GetSightSize()
	{
		var sight = new ushort[2];
		// Full view size in world units, truncated to ushort.
		sight[0] = (ushort)(gameCamera.orthographicSize * 2 * Screen.width / Screen.height);
		sight[1] = (ushort)(gameCamera.orthographicSize * 2);
		return sight;
	}

	public void SetSightByVision(ushort vision, bool smooth = true)
	{

		if (smooth)
		{
			// Tweens the size to the vision over 1 s and reports the new sight only when the tween
			// completes.
			DOTween.To(() => gameCamera.orthographicSize,
					   r =>
					   {
						   gameCamera.orthographicSize = r;
					   }, vision, 1f).OnComplete(() =>
					   {
						   ushort[] sight = GetSightSize();
						   if (OnChangeSight != null)
							   OnChangeSight(sight[0], sight[1]);
					   });
		}
		else
		{
			gameCamera.orthographicSize = vision;
		}
	}

	public void ClearLastVision()
	{
		lastVision = 0;
	}


	public IEnumerator PlayBackAudio()
	{
		if (!AudioMgr.Instance.IsBackgroundMusicPlaying())
		{
			ResourceRequest rr = new ResourceRequest();
			switch (ConfigManager.gameMode)
			{
				case GameMode.Standalone:
					rr = Resources.LoadAsync<AudioClip>("sound/excercise");
					break;
				case GameMode.Normal:
					rr = Resources.LoadAsync<AudioClip>("sound/endless");
					break;
				case GameMode.TA:
					rr = Resources.LoadAsync<AudioClip>("sound/stake");
					break;
				case GameMode.Moba:
					rr = Resources.LoadAsync<AudioClip>("sound/moba");
					break;
			}
			// Waits for the asynchronous load before handing the clip to the audio manager.
			yield return rr;
			AudioMgr.Instance.PlayBackgroundMusic((AudioClip)rr.asset);
		}
	}

	public void PlayGameOverAudio()
	{
		AudioMgr.Instance.PlaySound(Resources.Load<AudioClip>("sound/gameOver"));
		AudioMgr.Instance.StopBackgroundMusic();
	}

	public void SetPosition(Vector2 p)
	{
		transform.DOMove(new Vector3(p.x, p.y, transform.position.z), 0.5f);
		this.followCharacter = false;
	}
}
