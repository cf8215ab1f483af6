namespace SimpleFrame.Utils
{
    /// <summary>
    /// Datagram channel to the game server's UDP address. Nothing creates one yet: GameRpc is
    /// given null and useUdp stays false.
    /// </summary>
    public class UdpClient
    {
        private System.Net.Sockets.UdpClient client = new System.Net.Sockets.UdpClient();

        public void Send(byte[] data)
        {
            client.Send(data, data.Length);
        }
    }
}
