/*
 * Handle for one pending RPC whose fields the response fills; Wait ends on the answer or on
 * timeout.
 */
using UnityEngine;
using System.Collections;

public class RpcRequest
{
    public readonly int id;
    public int code;
    public object result;
    public Message content;

    public bool isResult;

    static int lastId = 1;

    public RpcRequest()
    {
        this.id = lastId++;
        // Ids run from 1 to 65534: after 65534 is handed out the counter reaches 65535 and resets
        // to 1.
        if (lastId == ushort.MaxValue)
        {
            lastId = 1;
        }
    }

	public IEnumerator Wait (int waitTime = 0) {
		long beginTime = Helps.GetUnifiedTime ();
		while (!isResult) {
            if (waitTime > 0 && Helps.GetUnifiedTime() > beginTime + waitTime)
            {
				break;
			}
			yield return null;
		}
	}
}
