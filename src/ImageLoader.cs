/*
 * Decodes up to four pairs of image files, a full-size path from addr and a low-resolution one
 * from addrLD with the chosen extension appended, into the static texList and texListLD that
 * ImageLooper draws from. A pair is added only if both files exist, so each run adds to both lists
 * together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class ImageLoader : MonoBehaviour
{
    public List<string> addr = new List<string>();
    public List<string> addrLD = new List<string>();
    public static List<Texture2D> texList = new List<Texture2D>();
    public static List<Texture2D> texListLD = new List<Texture2D>();
    public enum Extension
    {
        JPG, PNG
    }
    public Extension extension;

    IEnumerator Start()
    {

        string ext = (extension == Extension.JPG) ? ".jpg" : ".png";
        // Being static, the lists are emptied first so a second run does not stack textures.
        texList.Clear();
        texListLD.Clear();

        for (int i = 0; i < 4; i++)
        {
            if (i >= addr.Count) break;
            // addrLD shares the index i, so it needs at least as many entries as addr.
            if (File.Exists(addr[i] + ext) && File.Exists(addrLD[i] + ext))
            {
                //HD image loading
                Texture2D tex = new Texture2D(1024, 1024, TextureFormat.ETC_RGB4, false);
                tex.LoadImage(GetBytesFromFile(addr[i] + ext));
                yield return tex != null;

                Texture2D texLD = new Texture2D(512, 512, TextureFormat.ETC_RGB4, false);
                texLD.LoadImage(GetBytesFromFile(addrLD[i] + ext));
                yield return texLD != null;

                texList.Add(tex);
                texListLD.Add(texLD);
            }
            else
            {
                Debug.Log("File doesn't exist");
            }
        }
    }

    /// <summary>
    /// Returns the whole file's bytes, or null after logging when the path is missing.
    /// </summary>
    public static byte[] GetBytesFromFile(string fullFilePath)
    {
        if (File.Exists(fullFilePath))
        {
            FileStream fs = File.OpenRead(fullFilePath);
            try
            {
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, System.Convert.ToInt32(fs.Length));
                fs.Close();
                return bytes;
            }
            finally
            {
                fs.Close();
            }
        }
        else
            Debug.Log("Cannot find file: " + fullFilePath);
        return null;

    }
}
