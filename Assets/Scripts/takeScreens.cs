/*
 * Pressing F10 starts a coroutine that pauses time and renders the main camera off-screen once per
 * name, at the resolution with the same index. Each render is saved as a PNG under SplashImages in
 * the working directory. Afterwards the coroutine restores the time scale, aspect and target.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

[Serializable]
public class takeScreens : MonoBehaviour
{
	string[] names;
		
	Vector2[] resolutions;
	RenderTexture rTexture;

	public takeScreens()
	{
		names = new string[]{
			"Default",
			"Default@2x",
			"Default-568h@2x",
			"Default-Landscape",
			"Default-Landscape@2x",
			"Default-Portrait",
		};

		resolutions = new Vector2[]{
			new Vector2(480,320),//1
			new Vector2(960,640),//2
			new Vector2(1136,640),//3
			new Vector2(1024,768),//4
			new Vector2(2048,1536),//5
			new Vector2(1024,768),//6
		};
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown("f10")) StartCoroutine(this.CreateSplash());
	}

	public virtual IEnumerator CreateSplash()
	{
		float originalTimeScale = Time.timeScale; 
		Time.timeScale = 0f;
		
		
		string path = Directory.GetCurrentDirectory()+"/SplashImages" ;	
		Directory.CreateDirectory(path);
		
		yield return null;
		
		// The loop count comes from names, so resolutions must have at least as many entries.
		for(int i = 0; i < names.Length; i++)
		{
			rTexture = new RenderTexture((int)resolutions[i].x, (int)resolutions[i].y, 24);
			Camera.main.targetTexture = rTexture;
			
			Camera.main.aspect = resolutions[i].x / resolutions[i].y;		
			
			// Waits a frame so the camera renders into the new texture before its pixels are read.
			yield return null;
			
			RenderTexture.active = rTexture;
			
			Texture2D tex = new Texture2D((int)resolutions[i].x, (int)resolutions[i].y);
			// ReadPixels copies from RenderTexture.active, which is why the render texture is made
			// active first.
			tex.ReadPixels(new Rect(0, 0, rTexture.width, rTexture.height), 0, 0);
			tex.Apply();
			
			byte[] bytes = tex.EncodeToPNG();
			
			string fullpath = string.Format("{0}/" + names[i] + ".png", path);
	        File.WriteAllBytes(fullpath, bytes);
			RenderTexture.active = null;
			Camera.main.targetTexture = null;
			Destroy(rTexture);
			Destroy(tex);
	    
			yield return null;	
		}
		
		Time.timeScale = originalTimeScale;
		Camera.main.ResetAspect();
		Camera.main.targetTexture = null;
	}
	
}
