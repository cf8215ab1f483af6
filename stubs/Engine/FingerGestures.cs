// Stands in for FingerGestures: the static finger events (raised by the start's input) and the toolbox base TBComponent.
using UnityEngine;

public static class FingerGestures
{
    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
    public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);

    public static event FingerDownEventHandler OnFingerDown;
    public static event FingerUpEventHandler OnFingerUp;
    public static event FingerDragMoveEventHandler OnFingerDragMove;

    public static void RaiseFingerDown(int fingerIndex, Vector2 fingerPos) { if (OnFingerDown != null) OnFingerDown(fingerIndex, fingerPos); }
    public static void RaiseFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) { if (OnFingerUp != null) OnFingerUp(fingerIndex, fingerPos, timeHeldDown); }
    public static void RaiseFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta) { if (OnFingerDragMove != null) OnFingerDragMove(fingerIndex, fingerPos, delta); }
    // A run's end drops the listeners with the objects, as a new process starts with none.
    internal static void Reset() { OnFingerDown = null; OnFingerUp = null; OnFingerDragMove = null; }
}

public class TBComponent : MonoBehaviour
{
    public delegate void EventHandler<T>(T sender) where T : TBComponent;

    // A method name sent to the component's own object with the component as argument.
    public class Message
    {
        public string methodName;

        public Message(string methodName) { this.methodName = methodName; }
    }

    public int FingerIndex { get; set; }
    public Vector2 FingerPos { get; set; }

    protected bool Send(Message msg)
    {
        if (!enabled) return false;
        gameObject.SendMessage(msg.methodName, this, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}
