using App.Services.Rpc;
using SimpleFrame.Event;
using SimpleFrame.Struct;

namespace App.Logic
{
    /// <summary>
    /// Empty class; it has no members.
    /// </summary>
    class LogicPlaceholder
    {
    }
}
