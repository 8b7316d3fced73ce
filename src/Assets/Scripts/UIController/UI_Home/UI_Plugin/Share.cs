/*
 * Shares the current screen by capturing it at the end of a frame, saving it as a PNG in the
 * persistent data folder, and opening the Android share chooser with that image and the given
 * text. The capture runs in a coroutine because the pixels can only be read once the frame has
 * been drawn. The file name is fixed, so each share overwrites the previous image.
 */
using System.Collections;
using System.IO;
using UnityEngine;

// Shares a screenshot of the game with a text through the device's share sheet.
public class Share : Singleton<Share>
{
    public const string FileName = "share.png";

    public void ShareScreenshotWithText(string text)
    {
        StartCoroutine(IShareScreenshot(text));
    }

    IEnumerator IShareScreenshot(string text)
    {
        // Waiting for the end of the frame makes ReadPixels read the fully rendered frame.
        yield return new WaitForEndOfFrame();
        Texture2D shot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        shot.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        shot.Apply();
        string path = Path.Combine(Application.persistentDataPath, FileName);
        // CreateDirectory does nothing when the folder already exists.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(path, shot.EncodeToPNG());

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + path);
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uri);
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
        intent.Call<AndroidJavaObject>("setType", "image/png");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // The chooser wraps the send intent, so the user picks the target app each time, under the
        // title "Share".
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intent, "Share");
        currentActivity.Call("startActivity", chooser);
    }
}
