/*
 * Keeps downloaded asset bundles in persistentDataPath up to date. Update reads the local JSON map
 * of file name to hash name, fetches the server's map, and queues each file that is missing
 * locally or has a different hash. It then downloads each queued file by its hash name and
 * rewrites the local map. Load opens a bundle asynchronously from the same folder, so Update must
 * finish before freshly updated files are loaded. The instance keeps both maps and the queue
 * between these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = System.Object;


public class ResHandler
{
    // 本地版本目录
    public static readonly string LOCAL_RES_PATH = Application.persistentDataPath + "/";

    // 服务器地址
    public static readonly string SERVER_RES_PATH = ConfigManager.assetBundlePath;

    // 默认服务器版本文件名
    public static readonly string VERSION_FILE = ConfigManager.androidVersionFileName;

    // 默认本地版本文件名
    public static readonly string LOCAL_VERSION_FILE = "version.txt";
    
    /// <summary>
    /// File name to hash name, read from version.txt and changed after each successful download.
    /// </summary>
    private Dictionary<string, string> LocalResVersion;
    private Dictionary<string, string> ServerResVersion;
    private List<string> NeedDownFiles;
    private bool NeedUpdateLocalVersionFile;

    public IEnumerator Update()
    {
        // 需要下载的资源
        NeedDownFiles = new List<string>();

        // 读取本地 version
        string localText = string.Empty;

        if (File.Exists(LOCAL_RES_PATH + LOCAL_VERSION_FILE))
        {
            localText = File.ReadAllText(LOCAL_RES_PATH + LOCAL_VERSION_FILE);
        }

        // A missing or empty version file starts from an empty map, so every server file that
        // passes the path check is downloaded.
        if (localText == null || localText.Length == 0)
        {
            LocalResVersion = new Dictionary<string, string>();
        }
        else
        {
            LocalResVersion = JSON.Parse<Dictionary<string, string>>(localText);
        }

        // 读取服务器version
        WWW wwwServer = new WWW(SERVER_RES_PATH + VERSION_FILE);
        yield return wwwServer;
        ServerResVersion = JSON.Parse<Dictionary<string, string>>(wwwServer.text);

        // 进行版本比对
        CompareVersion();

        // When nothing differs, the local version file is left as it is.
        if (NeedDownFiles.Count != 0)
        {
            // 下载需要更新的资源
            yield return DownLoadRes();
            // 更新本地version
            UpdateLocalVersionFile();
        }
    }
    //获取资源对象
    public AssetBundleCreateRequest Load(string assetBundleName)
    {
        // Opens a bundle from the local folder by its plain file name.
        return AssetBundle.LoadFromFileAsync(LOCAL_RES_PATH + assetBundleName);
    }


    // 下载资源 - 同步
    private IEnumerator DownLoadRes()
    {
        // Downloads one file at a time. A failed download is skipped without touching the local
        // file or its version entry, so the hash still differs and the file is queued again on the
        // next Update.
        while (NeedDownFiles.Count > 0)
        {
            string file = NeedDownFiles[0];
            NeedDownFiles.RemoveAt(0);
            // Files are fetched from the server by hash name but saved locally under their plain
            // file name.
            string fileHashName = ServerResVersion[file];
            
            Helps.Print("下载资源:" + SERVER_RES_PATH + fileHashName);

            var www = new WWW(SERVER_RES_PATH + fileHashName);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                continue;
            }
            
            // 替换本地资源
            ReplaceLocalRes(file, www.bytes);
            // 替换本地版本信息
            UpdateLocalVersion(file, fileHashName);
        }
    }


    private void ReplaceLocalRes(string fileName, byte[] data)
    {
        File.WriteAllBytes(LOCAL_RES_PATH + fileName, data);
    }

    private void UpdateLocalVersion(string fileName, string fileHashName)
    {
        if (LocalResVersion.ContainsKey(fileName))
        {
            LocalResVersion[fileName] = fileHashName;
        }
        else
        {
            LocalResVersion.Add(fileName, fileHashName);
        }
    }

    private void UpdateLocalVersionFile()
    {
        // Set by CompareVersion whenever anything was queued, so the map is rewritten even if
        // every download failed.
        if (NeedUpdateLocalVersionFile)
        {
            string data = JSON.Stringify(LocalResVersion);
            File.WriteAllText(LOCAL_RES_PATH + LOCAL_VERSION_FILE, data);
        }
    }

    private void CompareVersion()
    {
        foreach (var item in ServerResVersion)
        {
            string fileName = item.Key;
            string hashName = item.Value;
            // Names that resolve outside the local folder are ignored.
            if (!IsInsideLocalResPath(fileName))
            {
                continue;
            }
            // 如果本地没有此资源
            if (!LocalResVersion.ContainsKey(fileName))
            {
                NeedDownFiles.Add(fileName);
            }
            else
            {
                string localHashName;
                LocalResVersion.TryGetValue(fileName, out localHashName);
                // 哈希不一致则替换更新
                if (!hashName.Equals(localHashName))
                {
                    NeedDownFiles.Add(fileName);
                }
            }
        }

        NeedUpdateLocalVersionFile = NeedDownFiles.Count > 0 ? true : false;
    }

    /// <summary>
    /// Resolves both paths fully, which collapses segments such as "..", then requires the file
    /// path to start with the base path and be longer than it. Example: "a/b.bundle" resolves under
    /// the base and passes, "../x" resolves to the parent folder and fails, and an empty name fails
    /// before any resolving.
    /// </summary>
    private static bool IsInsideLocalResPath(string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            return false;
        }
        string basePath = Path.GetFullPath(LOCAL_RES_PATH);
        string fullPath = Path.GetFullPath(LOCAL_RES_PATH + fileName);
        return fullPath.StartsWith(basePath, StringComparison.Ordinal) && fullPath.Length > basePath.Length;
    }
}
