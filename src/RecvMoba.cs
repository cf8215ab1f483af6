public struct RecvMoba
{
	/// <summary>
	/// Only 0 is success; read record only when code is 0.
	/// </summary>
	public int code; // 0:success; 1:err 
	public RecvMobaRecord record;
}
