/*
 * Awake builds the capture folder path. Start creates that folder and counts existing PNGs
 * matching the shot name to choose the next number. LateUpdate renders the attached Camera
 * offscreen and writes the PNG. Awake must run before Start, because Start uses capturePath.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Saves a camera render at a fixed size to a numbered PNG when "k" is pressed or TakeHiResShot is
/// called.
/// </summary>
public class ScreenCapture01 : MonoBehaviour {
	private bool takeHiResShot = false;
	public int resWidth = 2550; 
	public int resHeight = 3300;
	DirectoryInfo dir;
	FileInfo[] snapsList;

	private string captureDirectoryName = "My Screen Shots From Unity";
	public string screenShotName = "Screen Shot";

	private string myDataPath = "D:";
	private string captureDirectory = string.Empty;

	private string capturePath = string.Empty;
	private int counter = 1;
	private string shotNameSuffix = string.Empty;
	private string captureFormat = ".png"; 
	private string fileName = string.Empty;

	private void Awake(){

		captureDirectory = myDataPath + "/" + captureDirectoryName;
		capturePath = captureDirectory + "/";
	}
	
	private void Start(){

		Directory.CreateDirectory(capturePath);

		shotNameSuffix = resWidth.ToString() + "x" + resHeight.ToString() + captureFormat;
		
		dir = new DirectoryInfo(capturePath);
		snapsList = dir.GetFiles(screenShotName + "*.png");
				
		// With three matching PNGs already present, the next file is numbered 4.
		counter = snapsList.Length + 1;
	}
	
	public void TakeHiResShot(){
		takeHiResShot = true;
	}
	
	private void LateUpdate(){

		if (Input.GetKeyDown("k") || takeHiResShot){

			fileName = capturePath + screenShotName + "_" + counter.ToString() + "_" + shotNameSuffix;

			RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);

			// The camera draws into the offscreen texture at resWidth by resHeight rather than to
			// the screen.
			GetComponent<Camera>().targetTexture = rt;

			Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);

			GetComponent<Camera>().Render();
			// ReadPixels copies from the active render texture, so rt must be active before
			// reading.
			RenderTexture.active = rt;
			
			screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
			
			// Clearing both references returns the camera to normal screen rendering before rt is
			// destroyed.
			GetComponent<Camera>().targetTexture = null;
			RenderTexture.active = null;
			
			Destroy(rt);
			
			byte[] bytes = screenShot.EncodeToPNG();
			
			Destroy(screenShot);

			File.WriteAllBytes(fileName, bytes);
			
			Debug.Log(fileName);
						
			takeHiResShot = false;
			
			// The counter only grows during the session and is recomputed from the folder on each
			// Start.
			counter++;
		}

	}

}
