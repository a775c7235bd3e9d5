/// <summary>
/// Step of a BaseScene: START waits for the fade-in, PLAY runs the scene, END waits for the fade-out
/// and loads the next scene.
/// </summary>
public enum SceneState
{
	START,
	PLAY,
	END
}
