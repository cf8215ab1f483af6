// The start's finger and mouse: steering by the mouse position (the game's mouse mode), taps as a touch and a
// mouse press, and the finger events of the gesture plug-in.
using UnityEngine;

namespace Example
{
    public static class Finger
    {
        /// <summary>Points the mouse from the screen centre toward the angle (degrees); null leaves it at the centre.</summary>
        public static void Stick(float? degrees)
        {
            var c = new Vector3(Screen.width / 2f, Screen.height / 2f);
            Input.mousePosition = degrees.HasValue ? c + new Vector3(Mathf.Cos(degrees.Value * Mathf.Deg2Rad), Mathf.Sin(degrees.Value * Mathf.Deg2Rad)) * 200 : c;
            Engine.Step();
        }
        public static void Tap(Vector3 pos)
        {
            Input.SetMouse(0, true, pos);
            Input.SetTouches(new Touch { fingerId = 0, position = pos, phase = TouchPhase.Began });
            FingerGestures.RaiseFingerDown(0, pos);
            Engine.Step();
            Input.SetMouse(0, false, pos);
            Input.SetTouches();
            FingerGestures.RaiseFingerUp(0, pos, 0.1f);
            Engine.Step();
        }
    }
}
