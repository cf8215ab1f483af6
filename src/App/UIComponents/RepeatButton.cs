using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace App.UIComponents
{
    /// <summary>
    /// Hold button: onPress fires on the press and, while held, again every interval seconds
    /// (interval 0 = once); onRelease fires when the pointer is lifted.
    /// </summary>
    public class RepeatButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public float interval;
        public UnityEvent onPress = new UnityEvent();
        public UnityEvent onRelease = new UnityEvent();

        private bool pressed;
        private float lastPressTime;

        public void OnPointerDown(PointerEventData eventData)
        {
            pressed = true;
            lastPressTime = Time.time;
            onPress.Invoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            pressed = false;
            onRelease.Invoke();
        }

        protected void Update()
        {
            if (pressed && interval > 0 && Time.time - lastPressTime >= interval)
            {
                lastPressTime = Time.time;
                onPress.Invoke();
            }
        }
    }
}
