/*
 * Captures screenshots and, outside the editor, shares a saved one through an Android send intent.
 * ScreenShot writes ZGRPG_DIE.png at the end of a frame. Clk_Share copies that file under a
 * timestamped name in persistent data and passes the copy's file URI to another app. The
 * isProcessing flag stops a second share from starting while one is running.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class ZGShare : MonoBehaviour
{
    public static string screenshotFilename = "someScreenshot.png";
    private bool isProcessing;
    public static ZGShare instance;
    private byte[] dataToSave;
    private Texture2D screenTexture;

    private void Awake()
    {
        instance = this;
        this.screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
    }

    public void Clk_Share()
    {
        if (!this.isProcessing)
        {
            base.StartCoroutine(this.ShareScreenshot());
        }
    }

    public void ScreenShot()
    {
        base.StartCoroutine(this.ShareShot());
    }

    private IEnumerator ShareShot()
    {
        // Waiting for the end of the frame means the capture holds the fully rendered frame.
        yield return new WaitForEndOfFrame();
        Application.CaptureScreenshot("ZGRPG_DIE.png");
    }

    private IEnumerator ShareScreenshot()
    {
        this.isProcessing = true;
        yield return new WaitForEndOfFrame();

        string origin = Path.Combine(Application.persistentDataPath, "ZGRPG_DIE.png");
        this.dataToSave = File.ReadAllBytes(origin);
        // The copy is named by local time to the second, so shares made in different seconds do
        // not overwrite each other.
        string destination = Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        File.WriteAllBytes(destination, this.dataToSave);

        // In the editor the Android calls are skipped and only the file copy happens.
        if (!Application.isEditor)
        {
            using AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            using AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", new object[0]);
            // The Java object returned by each chained setter is disposed at once, because only
            // intentObject itself is used later.
            intentObject.Call<AndroidJavaObject>("setAction", new object[] { intentClass.GetStatic<string>("ACTION_SEND") }).Dispose();
            using AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            using AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", new object[] { "file://" + destination });
            intentObject.Call<AndroidJavaObject>("putExtra", new object[] { intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject }).Dispose();
            intentObject.Call<AndroidJavaObject>("setType", new object[] { "image/png" }).Dispose();
            using AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", new object[] { intentObject });
        }

        this.isProcessing = false;
        base.GetComponent<GUITexture>().enabled = true;
    }
}
