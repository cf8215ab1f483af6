/*
 * Relays joystick moves to subscribers of the static onJoystickMoveHandle event, passing the
 * own-snake manager's transform and the stick vector. The start, speed and end callbacks do
 * nothing.
 */
using UnityEngine;
using System;

public class JoystickController : MonoBehaviour {

	public GameObject ownSnakeManager;
    public static event Action<Transform,Vector2> onJoystickMoveHandle;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnJoystickMoveStart()
    {
    }

    public void OnJoystickMove(Vector2 v2)
    {
        // A static event with no subscribers is null, so it is checked before raising.
        if(onJoystickMoveHandle!=null)
        {
            onJoystickMoveHandle(ownSnakeManager.transform,v2);
        }
    }

	public void OnJoystickMoveSpeed(Vector2 v2)
	{
	}

    public void OnJoystickMoveEnd()
    {
    }
}
