/*
 * Long-press toolbox component: RaiseLongPress stores the finger index and position, fires the
 * OnLongPress event, then sends its configured message, and it always returns true.
 */
using UnityEngine;

[AddComponentMenu("FingerGestures/Toolbox/LongPress")]
public class TBLongPress : TBComponent
{
	public Message message = new Message( "OnLongPress" );

	public event EventHandler<TBLongPress> OnLongPress;

	public bool RaiseLongPress( int fingerIndex, Vector2 fingerPos )
	{
		// Set before raising so handlers, which receive only this component, can read the finger
		// data from it.
		FingerIndex = fingerIndex;
		FingerPos = fingerPos;

		if( OnLongPress != null )
			OnLongPress( this );

		Send( message );

		return true;
	}
}
