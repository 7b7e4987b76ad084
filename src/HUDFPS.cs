using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	// updateInterval - How often the framerate will be re-computed. 
	// It could be too hard to read if you have a high framerate and you get rapidly-changing numbers
	public float updateInterval = 0.5f;
 
	
	private float accum; // FPS accumulated over the interval
	private int frames; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	// START function. Nothing special, just sets up the variable timning and initializes the position of the text of the FPS counter.
	void	Start()
	{
		timeleft = updateInterval; 
		// Font size scales with screen height; for example, a 1080-pixel screen gives 54.
		transform.GetComponent<GUIText>().fontSize = Screen.height / 20;
	}
 
	// UPDATE function. Called each frame. Measures FPS and updates the GUIText corresponding vars at the time defined in the var 'updateInterval'
	void	Update()
	{
		timeleft -= Time.deltaTime;
		// Sums instantaneous FPS scaled by timeScale, so the result is an average of per-frame
		// rates, not frames divided by elapsed time. A timeScale of 0 reads as 0 FPS.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
 
		// Interval ended - update GUIText and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
                    float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS", fps); // This is the string that will be printed with the FPS
                    guiText.text = format;
                    // Colour thresholds: below 15 is red, 15 up to 25 is yellow, and 25 or more is
                    // green.
                    if (fps < 15)
                        guiText.material.color = Color.red;
                    else if (fps < 25)
                        guiText.material.color = Color.yellow;
                    else
                        guiText.material.color = Color.green;
			// The interval restarts at the full length rather than carrying over the overshoot, so
			// intervals drift slightly long.
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
