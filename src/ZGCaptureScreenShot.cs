/*
 * Saves the screen as a PNG. screenCapture waits for the end of the frame, reads the pixels into
 * an RGB texture, encodes and frees it, then writes the bytes to a timestamped path.
 */
using UnityEngine;
using System.Collections;
using System;

public class ZGCaptureScreenShot : MonoBehaviour {
	private Texture2D 	captureTexture;
	private float 		startTime;

	/// <summary>
	/// Screen size is read once, when the component is created.
	/// </summary>
	private	int			height = Screen.height;
	private	int			width  = Screen.width;
	
	IEnumerator screenCapture()
	{
		yield return new WaitForEndOfFrame ();
		
		captureTexture = new Texture2D(width, height, TextureFormat.RGB24,  true);
		captureTexture.ReadPixels (new Rect(0,0,width,height), 0, 0, true);
		captureTexture.Apply();
		
		byte[] bytes = captureTexture.EncodeToPNG();
		DestroyImmediate(captureTexture);	
		string captureName = getCaptureName();
		System.IO.File.WriteAllBytes(captureName, bytes);
		
		Debug.Log ( string.Format ("Capture Success: {0}", captureName));
	}
	
	private string getCaptureName()
	{
		string dirPath = "/mnt/sdcard/DCIM/Pictures";
		if( !System.IO.Directory.Exists( dirPath ) )
		{
			System.IO.Directory.CreateDirectory( dirPath );
		}
		
		return string.Format("{0}/{1}.png", dirPath, System.DateTime.Now.ToString("yyyyMMdd_HHmmss"));
	}

}
