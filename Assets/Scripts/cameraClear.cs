/*
 * Before each render of its camera, clears the camera's target texture to transparent black in
 * both color and depth, then restores the default render target.
 */
using UnityEngine;

public class cameraClear : MonoBehaviour {

	private RenderTexture rt;
	private Color transparent = new Color(0,0,0,0);
	
	// Use this for initialization
	void Start () 
	{
		rt = GetComponent<Camera>().targetTexture;
	}
	
	void OnPreRender()
	{
		Graphics.SetRenderTarget(rt);
		RenderTexture.active = rt;
		GL.Clear(true, true, transparent);
		Graphics.SetRenderTarget(null);
		RenderTexture.active = null;
	}
}
