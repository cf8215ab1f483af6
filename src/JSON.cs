/*
 * Wraps LitJson's JsonMapper for parsing and serialising. Before the first Parse it registers,
 * once, an importer that turns JSON ints into longs, so long members can be filled from small
 * numbers.
 */
using LitJson;
using UnityEngine;
internal static class JSON {
    private static ImporterFunc<int, long> jr;
    private static bool isRegisterImporters = false;

    private static void RegisterImporters()
    {
        if (jr == null) {
            jr = js;
        }
        JsonMapper.RegisterImporter(jr);
    }

    public static T Parse<T>(string str)
    {
        if (!isRegisterImporters)
        {
            RegisterImporters();
            isRegisterImporters = true;
        }
        return JsonMapper.ToObject<T>(str);
       
    }
    public static string Stringify(object obj)
    {
        return JsonMapper.ToJson(obj);
    }
    static long js(int value) {
        return value;
    }
}
