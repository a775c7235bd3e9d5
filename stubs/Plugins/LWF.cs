// Stand-in for the LWF Flash-movie renderer: it loads nothing and draws nothing; a player keeps
// whether it is playing, and each movie instance whether it was played or stopped.
using System.Collections.Generic;
using UnityEngine;

namespace LWF
{
	namespace UnityRenderer
	{
		public class TextureContext
		{
			public Material material = new Material((Shader)null);
		}

		public class CacheItem<T> where T : new()
		{
			readonly T entity = new T();
			public T Entity() { return entity; }
		}

		public class ResourceCache
		{
			static readonly ResourceCache instance = new ResourceCache();
			public Dictionary<string, CacheItem<TextureContext>> textureCache = new Dictionary<string, CacheItem<TextureContext>>();
			public static ResourceCache SharedInstance() { return instance; }
		}
	}
}

public class LWFObject : MonoBehaviour
{
	public string lwfName;
	public readonly Dictionary<string, bool> moviePlaying = new Dictionary<string, bool>();

	public void UseDrawMeshRenderer() { }

	public bool Load(string path, string texturePrefix, string fontPrefix, float zOffset, float zRate, int renderQueueOffset,
		Camera camera, object handler, bool autoUpdate, bool useAdditionalColor,
		object a, object b, object c, object d, object e, object f)
	{
		Debug.Log("LWF load " + path + " (nothing is rendered)");
		return false;
	}

	public void PlayMovie(string instanceName, bool immortal) { moviePlaying[instanceName] = true; }
	public void StopMovie(string instanceName, bool immortal) { moviePlaying[instanceName] = false; }
}

public class LWFPlayer : MonoBehaviour
{
	public bool isPlaying;

	public bool Load(string path, string texturePrefix, string fontPrefix, float zOffset, float zRate, int renderQueueOffset,
		int a, object b, bool autoUpdate, bool useAdditionalColor,
		object c, object d, object e, object f, object g, object h)
	{
		Debug.Log("LWF load " + path + " (nothing is rendered)");
		return false;
	}

	public void Play() { isPlaying = true; }
	public void Stop() { isPlaying = false; }
}
