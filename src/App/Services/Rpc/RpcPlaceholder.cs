/*
 * Declares an empty class in App.Services.Rpc with no members or behavior.
 */
namespace App.Services.Rpc
{
    class RpcPlaceholder
    {
    }
}
