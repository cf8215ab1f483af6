/*
 * Declares an empty class in App.Native with no members or behavior.
 */
using App.Logic;
using App.Services.Rpc;
using UnityEngine;

namespace App.Native
{
    class NativePlaceholder
    {
    }
}
