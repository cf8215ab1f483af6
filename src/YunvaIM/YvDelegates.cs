/*
 * Declares a generic one-argument callback and a channel command callback.
 */
namespace YunvaIM
{
    public delegate void Callback<T>(T arg1);

    public delegate void YvCallBack(CmdChannel type, uint cmdid, uint parser, uint context);
}
