/*
 * Loads remote images into UI Image components through a lazily created singleton that survives
 * scene loads, and caches each download as a PNG under the persistent data folder. SetAsyncImage
 * hides the target image, then looks for a cache file named by GetMD5ImageName of the URL. If the
 * file exists it starts LoadLocalImage; otherwise it starts DownloadImage, which fetches the URL
 * and writes the cache file. Both coroutines end by building a sprite from the texture and making
 * the image opaque again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class AsyncWebImage : MonoBehaviour
{
    private static AsyncWebImage _instance = null;

    public static AsyncWebImage GetInstance()
    {
        return Instance;
    }

    public static AsyncWebImage Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject("AsyncImageDownload");
                _instance = obj.AddComponent<AsyncWebImage>();
                DontDestroyOnLoad(obj);

                // Init runs right after AddComponent, so the cache folder exists before the first
                // SetAsyncImage call checks for or writes files in it.
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 本地的图片文件路径
    /// </summary>
    public string path
    {
        get { return Application.persistentDataPath + "/ImageCache/"; }
    }
    /// <summary>
    /// 等待的占位图
    /// </summary>
    public Sprite placeholder;
    /// <summary>
    /// 初始化缓存目录和占位图
    /// </summary>
    public bool Init()
    {
        if (!Directory.Exists(Application.persistentDataPath + "/ImageCache/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/ImageCache/");
        }
        if (placeholder == null)
        {
            placeholder = Resources.Load<Sprite>("Crystal/4shuijing");
        }
        return true;
    }

    /// <summary>
    /// 下载单张图片并附加到Image.sprite上
    /// </summary>
    public void SetAsyncImage(string url, Image image)
    {
        image.sprite = null;
        // Alpha 0 keeps the image invisible while loading. If the download fails it stays
        // transparent, because only the success paths set alpha back to 1.
        image.color = new Color(1, 1, 1, 0f);
        if (!File.Exists(path + GetMD5ImageName(url)))//资源图片不存在
        {
            print(url);
            StartCoroutine(DownloadImage(url, image));
        }
        else
        {
            StartCoroutine(LoadLocalImage(url, image));
        }
    }

    /// <summary>
    /// 异步下载
    /// </summary>
    IEnumerator DownloadImage(string url, Image image)
    {
        Debug.Log("downloading new image:" + path + GetMD5ImageName(url));
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("image download failed:" + url + " " + www.error);
            // On error nothing is written to the cache, so the next call for the same URL goes to
            // the network again.
            yield break;
        }

        Texture2D tex2d = www.texture;
        byte[] pngData = tex2d.EncodeToPNG();
        File.WriteAllBytes(path + GetMD5ImageName(url), pngData);
        // Pivot (0,0) puts the sprite origin at its bottom-left corner.
        Sprite m_sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0, 0));
        image.color = new Color(1, 1, 1, 1);
        image.sprite = m_sprite;
    }

    IEnumerator LoadLocalImage(string url, Image image)
    {
        string filePath = "file:///" + path + GetMD5ImageName(url);
        WWW www = new WWW(filePath);
        yield return www;
        Texture2D texture = www.texture;
        Sprite m_sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        image.color = new Color(1, 1, 1, 1);
        image.sprite = m_sprite;
    }

    /// <summary>
    /// 对路径md5加密 防止url路径中有特殊的字母数字造成文件名过长问题
    /// </summary>
    public static string GetMD5ImageName(string imageURL)
    {
        MD5 md5Hash = new MD5CryptoServiceProvider();
        // Encoding.Unicode hashes the UTF-16 little-endian bytes of the URL. Each of the 16 hash
        // bytes is appended as lowercase hex without padding, so 10 becomes "a" and 171 becomes
        // "ab", which gives 16 to 32 characters.
        byte[] data = md5Hash.ComputeHash(Encoding.Unicode.GetBytes(imageURL));
        string md5_pass = null;    // 用于将哈希数据解码为字符串
        for (int i = 0; i < data.Length; i++)
            md5_pass += data[i].ToString("x");
        return md5_pass;
    }
}
