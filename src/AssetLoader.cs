/*
 * Resolves each AssetFamily to an asset bundle name and forwards every load, scene and bundle
 * request to AssetCache under that name. GetName does the translation, from the table the static
 * constructor builds. Most loaders query AssetCache on each call. LoadAudioClip, through
 * LoadObjectFromCacheOrAssetBundle, keeps results in s_caches until ClearCache empties that
 * family.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public static class AssetLoader
{
	/// <summary>
	/// Holds one name-to-object dictionary per family. Only LoadObjectFromCacheOrAssetBundle fills
	/// it, and ClearCache empties it.
	/// </summary>
	private static Dictionary<AssetFamily, Dictionary<string, UnityEngine.Object>> s_caches = new Dictionary<AssetFamily, Dictionary<string, Object>>();
	/// <summary>
	/// Any family missing from this table makes GetName log an error and return null.
	/// </summary>
	static AssetLoader()
	{
		assetBundlesName = new Dictionary<AssetFamily, string>();
		assetBundlesName.Add (AssetFamily.Scenes, "scenes");
		assetBundlesName.Add (AssetFamily.SceneRoads, "scenes_roads");
		assetBundlesName.Add (AssetFamily.Config, "configs");
		assetBundlesName.Add (AssetFamily.Materials, "materials");
		assetBundlesName.Add (AssetFamily.Particles, "particles");
		assetBundlesName.Add (AssetFamily.PrefabUI, "prefabs_ui");
		assetBundlesName.Add (AssetFamily.PrefabCopy, "prefabs_copy");
		assetBundlesName.Add (AssetFamily.PrefabZombie, "prefabs_zombie");
		assetBundlesName.Add (AssetFamily.PrefabVehicle, "prefabs_vehicle");
		assetBundlesName.Add (AssetFamily.ImageUI, "images_ui");
		assetBundlesName.Add (AssetFamily.ImageCopy, "images_copy");
		assetBundlesName.Add (AssetFamily.ImageBackground, "images_background");
		assetBundlesName.Add (AssetFamily.ImageVehicle, "images_vehicle");
		assetBundlesName.Add (AssetFamily.ImageZombie, "images_zombie");
		assetBundlesName.Add (AssetFamily.Musics, "musics");
		assetBundlesName.Add (AssetFamily.AudioMixers, "audio_mixers");
	}
	private static Dictionary<AssetFamily,string> assetBundlesName {get;set;}

	public static IEnumerator Initialize()
	{
		yield return AssetCache.Initialize();
	}

	public static TextAsset LoadTextAsset(AssetFamily family, string assetName)
	{
		return AssetCache.LoadAsset(GetName(family), assetName, typeof(TextAsset)) as TextAsset;
	}

	public static Texture2D LoadTexture2D(AssetFamily family, string assetName)
	{
		return AssetCache.LoadAsset(GetName(family), assetName, typeof(Texture2D)) as Texture2D;
	}

	public static Sprite LoadSprite(AssetFamily family, string assetName)
	{
		return AssetCache.LoadAsset(GetName(family), assetName, typeof(Sprite)) as Sprite;
	}

	/// <summary>
	/// Loads every sub-asset of the named asset and returns the first whose name equals spriteName
	/// exactly. It returns null when nothing matches or the load gives null.
	/// </summary>
	public static Sprite LoadSpriteFromSpriteSheet(AssetFamily family, string assetName, string spriteName)
	{
		var sprites = AssetCache.LoadAssetWithSubAssets(GetName(family), assetName, typeof(Sprite));
		if (sprites != null) 
		{
			for (int i = 0; i < sprites.Length; i++) 
			{
				if (sprites[i].name.Equals(spriteName)) 
				{
					return sprites[i] as Sprite;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns a fresh instance of the prefab on every call, never the prefab itself. Each call
	/// adds a new object to the scene.
	/// </summary>
	public static GameObject LoadGameObject(AssetFamily family, string assetName)
	{
		var prefab = AssetCache.LoadAsset(GetName(family), assetName, typeof(GameObject)) as GameObject;
		if (prefab != null) 
		{
			return UnityEngine.Object.Instantiate(prefab);
		}
		return null;
	}

	public static AudioClip LoadAudioClip(AssetFamily family, string assetName)
	{
		return LoadObjectFromCacheOrAssetBundle<AudioClip> (family, assetName);
	}

	public static UnityEngine.Object LoadObject(AssetFamily family, string assetName, Type type)
	{
		return AssetCache.LoadAsset(GetName(family), assetName, type);
	}

	public static UnityEngine.Object LoadObject(AssetFamily family, string assetName)
	{
		return AssetCache.LoadAsset(GetName(family), assetName, typeof(UnityEngine.Object));
	}

	/// <summary>
	/// The type T is used only on the first load of a name. A later call with another T gets the
	/// cached object, and the cast can then return null.
	/// </summary>
	public static T LoadObjectFromCacheOrAssetBundle<T>(AssetFamily family, string assetName) where T : Object
	{
		Dictionary<string, Object> cache = null;
		if (!s_caches.TryGetValue (family, out cache)) 
		{
			cache = new Dictionary<string, Object> ();
			s_caches.Add (family, cache);
		}
		Object o = null;
		if (!cache.TryGetValue (assetName, out o)) 
		{
			// A null result is cached too, so a missing asset is not looked up again until
			// ClearCache runs for that family.
			o = AssetCache.LoadAsset (GetName (family), assetName, typeof(T));
			cache.Add (assetName, o);
		}

		return o as T;
	}

	public static void LoadScene(AssetFamily family, string assetName)
	{
		AssetCache.LoadScene(GetName(family), assetName, false);
	}



	public static IEnumerator LoadAssetBundle(AssetFamily family)
	{
		yield return AssetCache.LoadAssetBundle(GetName(family));
	}

	/// <summary>
	/// Entries already stored in s_caches for this family stay there.
	/// </summary>
	public static void UnloadAssetBundle(AssetFamily family)
	{
		AssetCache.UnloadAssetBundle(GetName(family));
	}

	public static void ClearCache(AssetFamily family)
	{
		Dictionary<string, UnityEngine.Object> cache = null;
		if (s_caches.TryGetValue (family, out cache)) 
		{
			// The family's dictionary is emptied but kept, so the next load refills it.
			cache.Clear ();
		}
	}

	private static string GetName(AssetFamily family)
	{
		string name = string.Empty;
		// On a miss, TryGetValue sets name to null, so null replaces the empty-string default and
		// is passed on to AssetCache.
		if (!assetBundlesName.TryGetValue (family, out name)) 
		{
			Debug.LogErrorFormat ("AssetLoader.GetName() - doesn't have the name of [{0}]", family.ToString ());
		}
		return name;
	}
}
