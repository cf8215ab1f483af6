/*
 * One static id-keyed store for each object type, because each closed generic type gets its own
 * dict. Push replaces any object with the same id, and Get returns null when the id is absent.
 */
using System.Collections.Generic;

static class ObjectManager<T> where T : BaseObject
{
    public static Dictionary<uint, T> dict = new Dictionary<uint, T>();

    public static void Delete(uint id)
    {
        if (dict.ContainsKey(id)) { dict.Remove(id); }
    }

    public static T Get(uint id)
    {
        if (dict.ContainsKey(id)) { return dict[id]; }

        return null;
    }

    public static void Push(T obj)
    {
        if (dict.ContainsKey(obj.Id)) { dict.Remove(obj.Id); }

        dict.Add(obj.Id, obj);
    }
}
