using System;
using System.Collections.Generic;

namespace SimpleFrame.GameEventSystem
{
    /// <summary>
    /// Static event bus: listeners are kept by event name until Cleanup, which MessengerHelper
    /// calls after each level load.
    /// </summary>
    public static class Messenger
    {
        private static Dictionary<string, Action> eventTable = new Dictionary<string, Action>();

        public static void AddListener(string eventType, Action handler)
        {
            Action d;
            eventTable.TryGetValue(eventType, out d);
            eventTable[eventType] = d + handler;
        }

        public static void Broadcast(string eventType)
        {
            Action d;
            if (eventTable.TryGetValue(eventType, out d) && d != null)
            {
                d();
            }
        }

        public static void Cleanup()
        {
            eventTable.Clear();
        }
    }
}
