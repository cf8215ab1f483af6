/*
 * Declares an empty class in App.Logic with no members or behavior.
 */
using App.Services.Rpc;

namespace App.Logic
{
    class LogicPlaceholder
    {
    }
}
