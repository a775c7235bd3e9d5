using UnityEngine;

/// <summary>
/// Frame-rate counter, stepped once a frame by BaseScene.
/// </summary>
public static class FPS
{
	private static int		frameCount = 0;
	private static float	startTime = 0.0f;
	private static float	fps = 0.0f;

	/// <summary>
	/// Counts this frame; once a second of real time has passed, the count becomes the rate.
	/// </summary>
	public static void Update()
	{
		frameCount++;
		float now = Time.realtimeSinceStartup;
		if( now - startTime >= 1.0f ){
			fps = frameCount / (now - startTime);
			frameCount = 0;
			startTime = now;
		}
	}
}
