using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	public float updateTime = 1.0F;
	
	
	float lastTimeMark;
	int lastFrameCount;
	
	
	int fps = 0;
	
	Rect fpsCounterRect = new Rect( Screen.width - 2 - 64, 2, 64, 24);
		
	void Awake()
	{
		useGUILayout = false;
	}
		
	
	void OnGUI()
	{
		GUI.Box(fpsCounterRect, "FPS : " + fps);
	}
		
	void FixedUpdate()
	{
		// Caculate the elapsed time.
		if(Time.time - lastTimeMark > updateTime)
		{	
			
			// Caculate FPS.
			fps = (int)((Time.frameCount - lastFrameCount) / (Time.time - lastTimeMark));
			
			// Refresh the time mark.
			lastTimeMark = Time.time;
			
			// Refresh the current frame count.
			lastFrameCount = Time.frameCount;
			
		}
	}
}
