/*
 * Caches objects from Resources by path so each path is loaded once. Two named groups of prefab,
 * effect and sound paths can be loaded together before a scene needs them and released together
 * later. PreloadingGroup and Load both fill the cache through Preloading. UnloadGroup removes
 * entries and asks Unity to free assets that nothing else references.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ResourcesLoader
{
    /// <summary>
    /// Group name to paths; the groups are fixed in the static constructor, and unknown names are
    /// ignored by both group methods.
    /// </summary>
    static readonly Dictionary<string, string[]> preloadingItems;
    /// <summary>
    /// Path to loaded object. While an entry is held here, UnloadUnusedAssets cannot free that
    /// asset.
    /// </summary>
    static Dictionary<string, UnityEngine.Object> cache;
    static ResourcesLoader()
    {
        preloadingItems = new Dictionary<string, string[]>();
        preloadingItems.Add("GameScene_Awake", new string[]{
            "Perfabs/Field",
            "Perfabs/Star",
            "Perfabs/Building",
            "Perfabs/Firefly",
            "Perfabs/Flyer",
            "Perfabs/Standalone/Eye",
            "Perfabs/Standalone/Ornament",
            "Perfabs/Standalone/OrnamentNode"
        });

        preloadingItems.Add("GameScene_Start", new string[]{
            "Effect/iceShell",
            "Effect/waterShell",
            "Effect/fireArrow",
            "Effect/boomerang",
            "Effect/energy",
            "Effect/ghost",
            "Effect/ghost1",
            "Effect/shell",
            "Effect/blueShell",
            "Effect/AvoidFlyer",
            "Effect/tansuo",
            "Effect/chaofeng",
            "Effect/ele",
            "Effect/zhuiji",
            "Effect/jingong",
            "Effect/Silence",
            "Effect/foodPoisoning",
            "Effect/curse",
            "Effect/zixuan",
            "Effect/heidong",
            "Effect/nest",
            "Effect/withered",
            "Effect/weilan",
            "Effect/konghe",
            "Effect/xue",
            "Effect/cuoluan",
            "Effect/BuildingEffect",
            "Effect/buildingDestory",
            "Effect/RedtakeinOther",
            "Effect/BluetakeinOther",
            "Effect/takeinOther",
            "Effect/getoutShell",
            "Effect/baofa",
            "Effect/BKB",
            "Effect/doubleFood",
            "Effect/fear",
            "Effect/greed",
            "Effect/LoseMagnetic",
            "Effect/slow",
            "Effect/SafeBuff",
            "Effect/slicence",
            "Effect/jiansuBuff",
            "Effect/SpeedUp",
            "Effect/tollage",
            "Effect/KillHint",
            "Effect/Sneer",
            "Effect/Reverse",
            "Effect/Spin",
            "sound/kill",
            "sound/speedUp",
            "sound/selfDie",
            "sound/eatFood",
            "sound/otherDie",
            "sound/yinhuochong",
            "sound/tansuo",
            "sound/chaofeng",
            "sound/jingong",
            "sound/foodPoisoning",
            "sound/curse",
            "sound/zixuan",
            "sound/konghe",
            "Effect/red",
            "Effect/blue",
            "Effect/yellow",
        });
        cache = new Dictionary<string, UnityEngine.Object>();
    }

    public static void PreloadingGroup(string groupName)
    {
        if (preloadingItems.ContainsKey(groupName))
        {
            for (int i = 0, l = preloadingItems[groupName].Length; i < l; i++)
            {
                var path = preloadingItems[groupName][i];
                if (!cache.ContainsKey(path))
                {
                    Preloading(path);
                }
            }
            // After loading, assets that nothing references are freed, while cached ones stay
            // alive through the dictionary.
            Resources.UnloadUnusedAssets();
        }
    }

    public static void UnloadGroup(string groupName)
    {
        if (preloadingItems.ContainsKey(groupName))
        {
            for (int i = 0, l = preloadingItems[groupName].Length; i < l; i++)
            {
                var path = preloadingItems[groupName][i];
                if (cache.ContainsKey(path))
                {
                    // Dropping the reference lets the UnloadUnusedAssets call below free the
                    // asset, unless another object still uses it.
                    cache.Remove(path);
                }
            }
            Resources.UnloadUnusedAssets();
        }
    }

    private static void Preloading(string path)
    {
        if (cache.ContainsKey(path))
        {
            Helps.Print(path + "重复");
            return;
        }
        // Resources.Load returns null for a missing path. That null is cached, so later Load calls
        // for the path return null without trying again.
        cache.Add(path, Resources.Load(path));
        if (cache[path] is GameObject)
        {
            InstantiateAndDestroy(cache[path] as GameObject);
        }

    }

    private static void InstantiateAndDestroy(GameObject gameObject)
    {
    }

    public static T Load<T>(string path) where T : UnityEngine.Object
    {
        if (!cache.ContainsKey(path))
        {
            Preloading(path);
        }
        // The as cast gives null when the cached object is not a T, for example Load<AudioClip> on
        // a prefab path.
        return cache[path] as T;
    }

    public static GameObject Load(string path)
    {
        return Load<GameObject>(path);
    }
}
