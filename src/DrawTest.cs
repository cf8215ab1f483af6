/*
 * Builds a QR code for an invite link made from the channel name and user id, and saves it as a
 * PNG under persistentDataPath/QRCode. It then reloads that PNG as a texture and pastes it onto
 * two background textures to write two share images. Start builds the link and the path, then
 * MakeCode draws into Erweima and starts Save. Draw must come first because Save encodes Erweima.
 * After the images are written, shareType picks what follows: 0 may start ResLoader.GetUserData, 1
 * opens a share panel, and any other value shares with num1 and num2.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

public class DrawTest : MonoBehaviour
{

    Texture2D Erweima;
    string lastResult = "";
    string fileName;
    private string channelId;

    public Texture2D sourceTex;
    public Texture2D targetTex;
    public Texture2D targetTex2;
    public Vector2 targetRect;
    private string codePath = string.Empty;
    public int shareType;
    public string num1;
    public string num2;
    void Start ()
    {
        // The 175x175 size matches the size requested from the encoder in Draw, so each matrix
        // cell maps to one pixel.
        Erweima = new Texture2D(175, 175);
        // Substring(2) drops the first two characters of the channel name. A name shorter than two
        // characters throws here.
        channelId = PlayerPrefsMgr.ChannelName.Substring(2);
        lastResult = "http://game-download.example/download.php?ch=" + channelId + "&inviter=" + PlayerPrefsMgr.Uid;
        codePath = Application.persistentDataPath + "/QRCode/" + channelId + ".png";
        MakeCode();
    }

    public void MakeCode()
    {
        Draw();
        StartCoroutine(Save());
    }


    public IEnumerator Save()
    {

        byte[] bytes = Erweima.EncodeToPNG();
        if (!Directory.Exists(Application.persistentDataPath + "/QRCode"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/QRCode");
        }

        DirectoryInfo mydir = new DirectoryInfo(codePath);
        if (!mydir.Exists)
        {

            File.WriteAllBytes(codePath , bytes);
        }


         WWW www = new WWW("file://" + codePath);
         yield return www;
         
         this.sourceTex = www.texture;

        NewDraw1();
        NewDraw2();

        // shareType 0 starts GetUserData only when ResLoader.isVisitorLogin is true, which
        // LoginManager sets before it enables this component.
        if (shareType == 0)
        {
            if ( this.gameObject.GetComponent<ResLoader>().isVisitorLogin)
            {
                StartCoroutine(this.gameObject.GetComponent<ResLoader>().GetUserData());
            }
        }
        else if (shareType == 1)
        {
            UMShareManager.Instance.OpenSharePanelWithContent("MOBA模式贪吃虫，快来一起开黑",
                   "真人对战贪吃虫，虫在塔在，下波团战等你一起来");
        }
        else
        {
            UMShareManager.Instance.GameOverShared("MOBA模式贪吃虫，快来一起开黑",
                 "真人对战贪吃虫，虫在塔在，下波团战等你一起来",num1,num2);
        }
        
    }

    static Color32[] Encode(string text, int width, int height)
    {
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(text);
    }


    /// <summary>
    /// Reads the whole file into one array sized from the stream length. The int cast limits this
    /// to files under 2 GB.
    /// </summary>
    public static byte[] ReadPNG(string path)
    {

        FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);
        byte[] binary = new byte[fileStream.Length];
        fileStream.Read(binary, 0, (int)fileStream.Length);
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;
        return binary;
    }

    /// <summary>
    /// Copies targetTex into a new texture of the same size, then overwrites a block whose
    /// bottom-left corner is at (560, 50) with the QR pixels, and writes indexShare.png. Unity
    /// pixel coordinates start at the bottom-left. With a 175x175 source, targetTex must be at
    /// least 735 wide and 225 high, or SetPixels throws.
    /// </summary>
    public void NewDraw1()
    {
        //保存临时变量
        int sourcewidth1 = Mathf.FloorToInt(sourceTex.width);
        int sourceheight1 = Mathf.FloorToInt(sourceTex.height);

        Texture2D texture2d = new Texture2D(Mathf.FloorToInt(targetTex.width), Mathf.FloorToInt(targetTex.height));

        Color[] sourceColorArray = sourceTex.GetPixels();
        Color[] targerColorArray = targetTex.GetPixels();

        texture2d.SetPixels(targerColorArray);
        texture2d.SetPixels(560, 50, sourcewidth1, sourceheight1, sourceColorArray); 
        texture2d.Apply();

        byte[] data2 = texture2d.EncodeToPNG();
        fileName = Application.persistentDataPath + "/QRCode/indexShare.png";
        File.WriteAllBytes(fileName, data2);


    }

    /// <summary>
    /// Does the same as NewDraw1 into targetTex2 at (287, 350) and writes shareImage.png. With a
    /// 175x175 source, targetTex2 must be at least 462x525. The fileName field ends holding this
    /// path.
    /// </summary>
    public void NewDraw2()
    {
        //保存临时变量
        int sourcewidth1 = Mathf.FloorToInt(sourceTex.width);
        int sourceheight1 = Mathf.FloorToInt(sourceTex.height);

        Texture2D texture2d = new Texture2D(Mathf.FloorToInt(targetTex2.width), Mathf.FloorToInt(targetTex2.height));

        Color[] sourceColorArray = sourceTex.GetPixels();
        Color[] targerColorArray = targetTex2.GetPixels();

        texture2d.SetPixels(targerColorArray);
        texture2d.SetPixels(287, 350, sourcewidth1, sourceheight1, sourceColorArray);
        texture2d.Apply();

        byte[] data2 = texture2d.EncodeToPNG();
        fileName = Application.persistentDataPath + "/QRCode/shareImage.png";
        File.WriteAllBytes(fileName, data2);


    }

    /// <summary>
    /// Encodes lastResult as a UTF-8 QR code with a one-module margin at 175x175. Each matrix cell
    /// becomes a black pixel when it is set and a white pixel otherwise. Both loop bounds use
    /// bm.Width, which matches the square size requested.
    /// </summary>
    public void Draw()
    {
        BitMatrix bm;
        var options = new Dictionary<EncodeHintType, object>();
        options.Add(EncodeHintType.CHARACTER_SET, "UTF-8");
        options.Add(EncodeHintType.MARGIN, 1);
        bm = new MultiFormatWriter().encode(lastResult, ZXing.BarcodeFormat.QR_CODE, 175, 175, options);
        int w = bm.Width;

        for (int y = 0, h = bm.Width; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                if (bm[y, x])
                {
                    Erweima.SetPixel(x, y, Color.black);
                }
                else
                {
                    Erweima.SetPixel(x, y, Color.white);
                }
            }
        }

        // Apply commits the SetPixel writes to the texture. Without it the GPU copy stays
        // unchanged.
        Erweima.Apply();

    }
}
