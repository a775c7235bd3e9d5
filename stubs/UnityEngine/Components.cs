// Stand-in for Unity's built-in components and assets as src/ calls them. Renderers, materials,
// particles, animation, audio and GUI draw or play nothing; their state is kept where the code
// reads it back. The camera converts between screen and world as Unity's does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers, PlayNow }
	public enum PlayMode { StopSameLayer, StopAll }
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, while in Unity a name that matches no shader
		/// gives null.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		/// <summary>
		/// Gives an empty array, where Unity returns the texture's pixels encoded as PNG;
		/// ReadPixels above copies nothing either.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; properties = new Dictionary<string, object>(source.properties); }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public void SetColor(string propertyName, Color c) { if (propertyName == "_Color") color = c; else properties[propertyName] = c; }
		public void SetTexture(string propertyName, Texture t) { if (propertyName == "_MainTex") mainTexture = t; else properties[propertyName] = t; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { properties[propertyName + "_ST.offset"] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { properties[propertyName + "_ST.scale"] = scale; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		/// <summary>
		/// Only vertices and triangles are merged here; uv keeps its old value, while Unity
		/// combines the uv as well.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> v = new List<Vector3>();
			List<int> tri = new List<int>();
			foreach (CombineInstance c in combine) {
				if (c.mesh == null) continue;
				int offset = v.Count;
				v.AddRange(c.mesh.vertices.Select(p => c.transform.MultiplyPoint3x4(p)));
				tri.AddRange(c.mesh.triangles.Select(i => i + offset));
			}
			vertices = v.ToArray();
			triangles = tri.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } set { m_Mesh = value; } }
	}

	public class Renderer : Component
	{
		Material[] m_Materials = { new Material((Shader)null) };
		public bool enabled { get; set; } = true;
		/// <summary>
		/// material and sharedMaterial are one object in this stub; in Unity reading material gives
		/// the renderer its own copy, so changes made through it reach no other renderer.
		/// </summary>
		public Material material { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }
		/// <summary>
		/// A box at the transform's position sized by its scale, not the world bounds of the drawn
		/// mesh that Unity gives.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer
	{
		public float startWidth { get; set; }
		public float endWidth { get; set; }
		public float time { get; set; }
	}
	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];
		public void SetVertexCount(int count) { Array.Resize(ref points, count); }
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public Vector3 GetPosition(int index) { return points[index]; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public float startWidth { get; set; }
		public float endWidth { get; set; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; }
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	public class GUISkin : Object { }
	public class TextAsset : Object
	{
		public string text { get; set; } = "";
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}
	public class Sprite : Object { }
	public class AudioClip : Object
	{
		/// <summary>
		/// Always 0, not the clip's length in seconds as in Unity.
		/// </summary>
		public float length { get { return 0f; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop or Pause, where Unity's turns false once the clip has
		/// ended.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class AnimationClip : Object
	{
		public WrapMode wrapMode { get; set; }
		public float length { get { return 0f; } }
	}

	public class AnimationState
	{
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	/// <summary>Plays no frames: a clip played is done at once, so waits on isPlaying end.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public AnimationClip clip { get; set; }
		public bool isPlaying { get { return false; } }
		public bool IsPlaying(string name) { return false; }
		public bool Play() { return clip != null; }
		public bool Play(string animation) { return clips.ContainsKey(animation); }
		public bool Play(string animation, PlayMode mode) { return Play(animation); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { return this[animation]; }
		public void Stop() { }
		public void Stop(string name) { }
		public AnimationClip GetClip(string name) { return clips.TryGetValue(name, out AnimationClip c) ? c : null; }
		/// <summary>
		/// A name with no state gets a new one here; Unity gives null.
		/// </summary>
		public AnimationState this[string name]
		{
			get {
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
				return s;
			}
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; } = true;
		public float emissionRate { get; set; }
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public bool loop { get; set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
		/// <summary>
		/// Always false, where Unity's is true while the system emits or still has live particles.
		/// </summary>
		public bool IsAlive() { return false; }
		public void Emit(int count) { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; }
		public Vector3 worldVelocity { get; set; }
		public void Emit() { }
	}

	public class ParticleAnimator : Component
	{
		public bool autodestruct { get; set; }
		public Vector3 force { get; set; }
	}


	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float depth { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		// Half extents of the view at a distance along the camera's forward axis.
		Vector2 HalfExtents(float distance)
		{
			float h = orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 e = HalfExtents(v.z);
			Transform t = transform;
			return t.position + t.right * ((v.x * 2f - 1f) * e.x) + t.up * ((v.y * 2f - 1f) * e.y) + t.forward * v.z;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 d = p - t.position;
			float z = Vector3.Dot(d, t.forward);
			Vector2 e = HalfExtents(z);
			float x = e.x == 0f ? 0f : Vector3.Dot(d, t.right) / e.x;
			float y = e.y == 0f ? 0f : Vector3.Dot(d, t.up) / e.y;
			return new Vector3((x + 1f) * 0.5f, (y + 1f) * 0.5f, z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
			Vector3 far = ScreenToWorldPoint(new Vector3(s.x, s.y, 1f));
			// The ray starts at the camera's position; Unity's starts on the near plane.
			return new Ray(transform.position, far - transform.position);
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public void AddForce(Vector3 force) { velocity += force / mass * PlayerLoop.FrameSeconds; }
		/// <summary>
		/// The mode is ignored, so Impulse and VelocityChange act as Force here, unlike Unity.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { AddForce(force); }
	}
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
}
