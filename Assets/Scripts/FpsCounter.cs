/*
 * Counts frames and elapsed time, and recomputes the average frames per second about updateRate
 * times a second. With updateRate 4, that is every 0.25 s. The result is drawn as a label.
 */
using UnityEngine;

[System.Serializable]
public class FpsCounter : MonoBehaviour
{
    public int frameCount = 0;
    public float elapsed = 0.0f;
    public float fps2;
    public float updateRate = 4f;
            
	public virtual void Update()
    {
        this.frameCount++;
        this.elapsed += Time.deltaTime;
        if (this.elapsed > 1f/this.updateRate)
        {
            this.fps2 = this.frameCount / this.elapsed;
            this.frameCount = 0;
            // Subtracting one window instead of zeroing keeps any overshoot for the next window.
            this.elapsed -= 1f/this.updateRate;
        }
		
    }

    public virtual void OnGUI()
    {
        GUI.Label(new Rect(10,10,300,50), this.fps2.ToString("F1"));
    }
}
