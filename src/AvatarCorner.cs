using UnityEngine;
using UnityEngine.UI;

public class AvatarCorner : MonoBehaviour
{

	public Image userAvatar;
	// Use this for initialization
	void Start ()
	{
		// Sets the avatar material's _Radius shader property to 0.5 when the corner starts.
		userAvatar.GetComponent<Image> ().material.SetFloat ("_Radius", 0.5f);


	}
	
	// Update is called once per frame
	void Update ()
	{

	}


}
