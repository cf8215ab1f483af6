using App.Logic;
using App.Logic.Model;
using App.Services.Rpc;
using App.Tools;
using UnityEngine;

namespace App.Native
{
    /// <summary>
    /// Empty class; it has no members.
    /// </summary>
    class NativePlaceholder
    {
    }
}
