/*
 * Declares an empty class; it has no fields or methods.
 */
using UnityEngine;
using System.Net.Sockets;
using SimpleFrame.Utility;

namespace SimpleFrame.Network
{
    class SocketMgr
    {
    }
}
