/*
 * Extends LWFObject to attach the SwfPlayerObj object under the Panel object on the GUI layer,
 * load the LWF data named by lwfName on Start, and show or hide its root movie. ChangeTexture lets
 * other scripts replace the material texture of an entry in the shared LWF texture cache, and does
 * nothing when that name is not cached.
 */
using UnityEngine;
using System.Collections.Generic;
using LWF;

[ExecuteInEditMode]
public class SwfPlayerSimple : LWFObject
{
	private GameObject SwfPlayerObj;

	/// <summary>
	/// Movie instance name used by both StopMovie and PlayMovie.
	/// </summary>
	private string instanceName = "_root";

	void Awake()
	{
		SwfPlayerObj = GameObject.Find("SwfPlayerObj");
		GameObject parentObj = GameObject.Find("Panel");
		SwfPlayerObj.transform.parent = parentObj.transform;

		SwfPlayerObj.layer = LayerMask.NameToLayer("GUI");

		SwfPlayerObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		SwfPlayerObj.transform.localPosition = new Vector3(-434.5039f, 470.0f, -5.0f);
	}

	void Start () {
		var directoryName = System.IO.Path.GetDirectoryName(this.lwfName);

		// GetDirectoryName of a bare file name gives an empty string, so a slash is added only
		// when there is a folder part, e.g. "a/b.lwf" gives "a/".
		if (directoryName.Length > 0) {
			directoryName += "/";
		}

		// Chosen only when running in the editor, and before Load runs.
		if (Application.isEditor) {
			this.UseDrawMeshRenderer();
		}

		Load(this.lwfName, directoryName, string.Empty, 0.0f, 1.0f, 0, null, null, true, false, null, null, null, null, null, null);
	}

	public void StopMovie() {
		// Besides stopping the movie, this also deactivates the whole SwfPlayerObj hierarchy;
		// PlayMovie reactivates it.
		this.StopMovie(this.instanceName,false);
		SwfPlayerObj.SetActiveRecursively(false);
	}
	public void PlayMovie() {
		this.PlayMovie(this.instanceName,false);
		SwfPlayerObj.SetActiveRecursively(true);
	}

	public void ChangeTexture(Texture newTexture, string targetTextureName)
	{
		Dictionary<string, LWF.UnityRenderer.CacheItem<LWF.UnityRenderer.TextureContext>> textureCache = LWF.UnityRenderer.ResourceCache.SharedInstance().textureCache;
		// Nothing happens when the cache is null or has no entry for the given name.
		if (textureCache != null && textureCache.ContainsKey(targetTextureName)) {
			LWF.UnityRenderer.CacheItem<LWF.UnityRenderer.TextureContext> cacheItem = textureCache[targetTextureName];
			LWF.UnityRenderer.TextureContext textureContext = cacheItem.Entity();
			textureContext.material.mainTexture = newTexture;
		}
	}

}
