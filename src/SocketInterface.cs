/// <summary>
/// Socket contract: connect, send and receive byte arrays, close, clear, check connection and read
/// the error.
/// </summary>
public interface SocketInterface
{
    void Connect();
    void Send(byte[] buffer);
    void Close();
    bool IsConnected();
    byte[] Recv();
    void Clear();
    string error
    {
        get;
    }
}
