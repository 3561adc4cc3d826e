/*
 * Captures the attached camera to numbered PNG files on a configurable key or TakeHiResShot. A
 * width or height of zero falls back to the current screen size. Start resolves the size, creates
 * the folder and picks the next number from matching PNGs already there. LateUpdate then renders,
 * reads, encodes and writes one shot.
 */
using UnityEngine;
using System.IO;

public class ScreenCapture02 : MonoBehaviour {
	
	private string myDataPath = "D:";
	public int resWidth = 0;
	public int resHeight = 0;

	public string screenShotName = "Screen Shot";
	public string captureKey;

	private bool takeHiResShot = false;
	DirectoryInfo dir;
	FileInfo[] snapsList;

	private string captureDirectoryName = "My Screen Shots From Unity";
	private string captureDirectory = string.Empty;
	private string capturePath = string.Empty;
	private string shotNameSuffix = string.Empty;
	private string captureFormat = ".png";
	private string fileName = string.Empty;
	private int counter = 1;

	private void Awake(){

		captureDirectory = myDataPath + "/" + captureDirectoryName;
		capturePath = captureDirectory + "/";
	}
	
	private void Start(){
		// The size is resolved before shotNameSuffix is built, so a zero width on a 1920-pixel
		// screen yields names ending in 1920x….
		if(resWidth == 0) resWidth = Screen.width;
		if(resHeight == 0) resHeight = Screen.height;
		
		Directory.CreateDirectory(capturePath);

		shotNameSuffix = resWidth.ToString() + "x" + resHeight.ToString() + captureFormat;
		
		dir = new DirectoryInfo(capturePath);
		snapsList = dir.GetFiles(screenShotName + "*.png");
				
		counter = snapsList.Length + 1;
	}
	
	public void TakeHiResShot(){
		takeHiResShot = true;
	}
	
	private void LateUpdate(){

		// A single trigger produces exactly one shot, because the request flag is cleared after
		// writing.
		if (Input.GetKeyDown(captureKey) || takeHiResShot){

			fileName = capturePath + screenShotName + "_" + counter.ToString() + "_" + shotNameSuffix;

			RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);

			GetComponent<Camera>().targetTexture = rt;

			Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);

			GetComponent<Camera>().Render();
			// ReadPixels reads from RenderTexture.active, so rt must be set here after rendering.
			RenderTexture.active = rt;
			
			screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
			
			// Restoring null lets the camera render to the screen again before rt is destroyed.
			GetComponent<Camera>().targetTexture = null;
			RenderTexture.active = null;
			
			Destroy(rt);
			
			byte[] bytes = screenShot.EncodeToPNG();
			
			Destroy(screenShot);

			File.WriteAllBytes(fileName, bytes);
			
			Debug.Log(fileName);
						
			takeHiResShot = false;
			
			counter++;
		}
	}
}
