using UnityEngine;


namespace SimpleFrame.GameEventSystem
{
    /// <summary>
    /// Persists across scene loads and calls Messenger.Cleanup after each level load.
    /// </summary>
    public sealed class MessengerHelper : MonoBehaviour
    {
        void Awake()
        {
            // Set the game object to not get destroyed on load.
            // This can be a bad idea for memory management since everything that this
            // referenced is likely not to be destroyed either unless certain procautions are in place.
            // All messages that exist and are waiting to be performed will still persist as well
            // since the cleanup is in the length of time added to the control loop.
            DontDestroyOnLoad(this.gameObject);
        }
        // Helps control cleanups at very end of Unity control loop
        public void OnLevelWasLoaded(int unused)
        {
            Messenger.Cleanup();
        }
    }
}
