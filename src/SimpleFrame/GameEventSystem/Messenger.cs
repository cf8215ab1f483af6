namespace SimpleFrame.GameEventSystem
{
    /// <summary>
    /// Static event bus. MessengerHelper calls Cleanup after each level load; no listener is
    /// registered anywhere yet, so there is nothing to clear.
    /// </summary>
    public static class Messenger
    {
        public static void Cleanup()
        {
        }
    }
}
