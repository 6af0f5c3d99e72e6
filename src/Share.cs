/*
 * Writes the picture as a PNG file in the app's persistent data folder, then builds an Android
 * SEND intent that carries the text and a file URI pointing at that PNG, and starts it through a
 * chooser on Unity's current activity.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Hands a message and a picture to the phone's share sheet.
/// </summary>
public class Share : MonoBehaviour
{
    public void OnShareTextWithImage(string text, Texture2D texture, string imgName)
    {
        string path = Path.Combine(Application.persistentDataPath, imgName + ".png");
        // WriteAllBytes overwrites an existing file, so passing the same imgName again replaces
        // the earlier picture.
        File.WriteAllBytes(path, texture.EncodeToPNG());

        var intent = new AndroidJavaObject("android.content.Intent", "android.intent.action.SEND");
        intent.Call<AndroidJavaObject>("setType", "image/png");
        intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", text);
        var uri = new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", "file://" + path);
        intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", uri);

        var chooser = new AndroidJavaClass("android.content.Intent").CallStatic<AndroidJavaObject>("createChooser", intent, "Share");
        var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("startActivity", chooser);
    }
}
