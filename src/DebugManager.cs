/// <summary>
/// DebugManager
/// </summary>
public class DebugManager : UnityEngine.MonoBehaviour {
}
