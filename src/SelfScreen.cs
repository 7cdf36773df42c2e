/*
 * On F11, renders the attached camera off-screen at a set resolution and saves it as a PNG in the
 * persistent data folder, numbered by a counter kept in PlayerPrefs.
 */
using UnityEngine;
using System.IO;

public class SelfScreen : MonoBehaviour {

	Camera cam;


	public int xres = 2048;
	public int yres = 1536;


	void Start () {
		cam = GetComponent<Camera>();
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.F11)) {
			CaptureScreenshot(cam, xres, yres);
		}
	}

	void CaptureScreenshot (Camera c, int? resx, int? resy) {

		if (!PlayerPrefs.HasKey("LastScreenshot")) {
			PlayerPrefs.SetInt("LastScreenshot", 0);
		}

		// The counter starts at 0, so the first file is screen0.png, and each capture raises it by
		// one.
		int lastScr = PlayerPrefs.GetInt("LastScreenshot");

		int x = resx.HasValue ? resx.Value : 2048;
		int y = resy.HasValue ? resy.Value : 1536;

		RenderTexture rt = new RenderTexture(x, y, 24);
		// Render into the texture, then make it active so that ReadPixels copies from it.
		c.targetTexture = rt;
		c.Render();

		RenderTexture.active = rt;


		Texture2D screenShot = new Texture2D(x, y, TextureFormat.RGB24, false);
		screenShot.ReadPixels(new Rect(0, 0, x, y), 0, 0);
		// Reset the camera and the active target before destroying the texture.
		RenderTexture.active = null;
		c.targetTexture = null;
		Destroy(rt);

		byte[] bytes = screenShot.EncodeToPNG();
		Destroy(screenShot);
		File.WriteAllBytes(Application.persistentDataPath + "/screen" + lastScr.ToString() + ".png", bytes);


		PlayerPrefs.SetInt("LastScreenshot", lastScr + 1);
	}
}
