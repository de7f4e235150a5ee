// Stand-in for the ScreenshotManager plug-in (saves a screenshot into the device's photo album): there is
// no renderer, so it writes a blank PNG of the area (the whole screen for an empty Rect) to
// Application.persistentDataPath/<album>/<fileName>.<fileType> at once.
// Written for this project, not the plug-in's code.
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
    public static void SaveScreenshot(string fileName, string albumName, string fileType, Rect screenArea)
    {
        int width = screenArea.width > 0 ? (int)screenArea.width : Screen.width;
        int height = screenArea.height > 0 ? (int)screenArea.height : Screen.height;
        string dir = Path.Combine(Application.persistentDataPath, albumName);
        Directory.CreateDirectory(dir);
        string path = Path.Combine(dir, fileName + "." + fileType);
        File.WriteAllBytes(path, new Texture2D(width, height).EncodeToPNG());
        Debug.Log("[screenshot] saved " + path);
    }
}
