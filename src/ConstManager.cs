/*
 * Holds the protocol version and decides whether the running app is older than a forced-update
 * version, by packing major.minor.patch into a single integer.
 */
using UnityEngine;


static class ConstManager
{
    public readonly static int protocolVersion = 2;
    public static bool IsUpdateGame(string forcedUpdateVersion)
    {
        Helps.Print("当前版本:" + Application.version);
        Helps.Print("最新版本:" + forcedUpdateVersion);

        string[] v1 = Application.version.Split('.');
        string[] v2 = forcedUpdateVersion.Split('.');


        // Weights of 10000, 100 and 1 turn 1.2.3 into 10203, so the order is kept while minor and
        // patch stay below 100. A version with fewer than three parts, or a part that is not a
        // number, throws.
        int version1 = int.Parse(v1[0]) * 10000 + int.Parse(v1[1]) * 100 + int.Parse(v1[2]) * 1;
        int version2 = int.Parse(v2[0]) * 10000 + int.Parse(v2[1]) * 100 + int.Parse(v2[2]) * 1;


        if (version1 < version2)
        {
            return true;
        }
        else
        {
            return false;
        }

    }


}
