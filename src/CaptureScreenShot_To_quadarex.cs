/*
 * Takes a screenshot once the current frame has finished rendering, passes it to ScreenshotManager
 * under fixed names, clears the texture field and then runs an optional callback. getCaptureName
 * builds a .png path under a fixed Pictures folder, creates that folder if needed and names the
 * file by the current time, year-month-day then hour-minute-second.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
#pragma warning disable

public class CaptureScreenShot_To_quadarex
{
    private Texture2D captureTexture;

    private int height = Screen.height;
    private int width = Screen.width;

    public IEnumerator screenCapture(Action _complete)
    {
        // Waiting for the end of the frame lets the UI drawn this frame appear in the capture.
        yield return new WaitForEndOfFrame();

        ScreenshotManager.SaveScreenshot("MyScreenshot", "ScreenshotApp", "jpeg", default(Rect));

        captureTexture = null;

        if (_complete != null)
        {
            _complete();
        }
    }

    public string getCaptureName()
    {
        string capturePath = "/mnt/sdcard/Pictures";
        if (!Directory.Exists(capturePath))
        {
            Directory.CreateDirectory(capturePath);
        }

        return string.Format("{0}/{1}.png", capturePath, DateTime.Now.ToString("yyyyMMdd_HHmmss"));
    }

}
