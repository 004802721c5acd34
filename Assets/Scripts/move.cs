/*
 * Spins the object 20 degrees per second around Y and cycles the light between 0.1 and intens,
 * tying ambient intensity and skybox tint to it.
 */
using UnityEngine;

public class move : MonoBehaviour {

	public Light dl;
    private bool bGettingDark = true;
	public bool rot = true;
	public bool lig = true;
	public float intens = 2;


	void Update () {

		if (rot) {
			transform.Rotate (new Vector3 (0, 20 * Time.deltaTime, 0));
		}
		if (lig) {
			if (bGettingDark)
			{
				// Dimming slows as the light fades because Lerp clamps: above 1 the light drops
				// 0.1 per second, but at 0.1 only 0.028 per second, while brightening stays
				// linear.
				dl.intensity -= 0.1f * Time.deltaTime * Mathf.Lerp(0.2f, 1f, dl.intensity);
				RenderSettings.ambientIntensity = dl.intensity/intens;
				float tintFactor = Mathf.Lerp(0.05f, 1f, RenderSettings.ambientIntensity);
				RenderSettings.skybox.SetColor("_Tint", new Color(tintFactor, tintFactor, tintFactor));
				if (dl.intensity <= 0.1f)
				{
					dl.intensity = 0.1f;
					bGettingDark = false;
				} 
			}
			else
			{
				dl.intensity += 0.1f * Time.deltaTime;
				RenderSettings.ambientIntensity = dl.intensity/intens;
				float tintFactor = Mathf.Lerp(0.05f, 1f, RenderSettings.ambientIntensity);
				RenderSettings.skybox.SetColor("_Tint", new Color(tintFactor, tintFactor, tintFactor));
				if (dl.intensity >= intens)
				{
					dl.intensity = intens;
					bGettingDark = true;
				}
			}
		}

	}
}
