// The start's finger and mouse: steering by the mouse position (the game's mouse mode), taps as a touch and a
// mouse press, and the finger events of the gesture plug-in (also a drag's).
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
        /// <summary>A finger put down at from, moved to to over five frames, and lifted there.</summary>
        public static void Drag(Vector2 from, Vector2 to)
        {
            FingerGestures.RaiseFingerDown(0, from);
            Engine.Step();
            for (int i = 1; i <= 5; i++)
            {
                FingerGestures.RaiseFingerDragMove(0, from + (to - from) * (i / 5f), (to - from) / 5);
                Engine.Step();
            }
            FingerGestures.RaiseFingerUp(0, to, 0.2f);
            Engine.Step();
        }
    }
}
