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

        public static void Cleanup()
        {
            eventTable.Clear();
        }
    }
}
