/*
 * Tap toolbox component that reacts only when the reported tap count equals its configured
 * tapCount.
 */
using UnityEngine;

[AddComponentMenu("FingerGestures/Toolbox/Tap")]
public class TBTap : TBComponent
{
	public int tapCount = 1;

	public Message message = new Message( "OnTap" );

	public event EventHandler<TBTap> OnTap;

	public bool RaiseTap( int fingerIndex, Vector2 fingerPos, int tapCount )
	{
		// With tapCount 2, a single tap returns false here, leaving the stored finger data
		// unchanged and raising nothing.
		if( tapCount != this.tapCount )
			return false;

		FingerIndex = fingerIndex;
		FingerPos = fingerPos;

		if( OnTap != null )
			OnTap( this );

		// The message is sent after the C# event, whether or not OnTap has any subscribers.
		Send( message );

		return true;
	}
}
