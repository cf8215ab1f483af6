using System;
using System.Collections;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace SimpleFrame.Utils
{
    /// <summary>
    /// Measures the round trip to a host with an ICMP echo, sent off the main thread.
    /// </summary>
    public class PingTool
    {
        public static readonly PingTool Instance = new PingTool();

        private const int timeout = 2000;

        /// <summary>
        /// A coroutine: yields each frame until the reply comes, then answers the time in ms. A
        /// host that does not answer within the timeout gets no answer.
        /// </summary>
        public IEnumerator PingHost(string host, Action<int> ms)
        {
            using (Ping ping = new Ping())
            {
                Task<PingReply> task = ping.SendPingAsync(host, timeout);
                while (!task.IsCompleted)
                {
                    yield return null;
                }
                if (task.Status == TaskStatus.RanToCompletion && task.Result.Status == IPStatus.Success)
                {
                    ms((int)task.Result.RoundtripTime);
                }
            }
        }
    }
}
