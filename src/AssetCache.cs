/*
 * Keeps loaded asset bundles in a dictionary by name and serves assets and scenes only from
 * bundles found there. Initialize must run first: it loads the AssetBundles bundle and takes its
 * manifest, and until that manifest is set LoadAssetBundle loads no dependencies. Lookups go
 * through GetBundle, which logs a name that isn't loaded and gives null, so callers then return
 * null or do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class AssetCache
{
	private static Dictionary<string, AssetBundle> s_bundles = new Dictionary<string, AssetBundle>();
	private static AssetBundleManifest s_manifest;

	public static IEnumerator Initialize()
	{
		yield return LoadAssetBundle("AssetBundles");
		s_manifest = LoadAsset("AssetBundles", "AssetBundleManifest", typeof(AssetBundleManifest)) as AssetBundleManifest;
	}

	public static IEnumerator LoadAssetBundle(string bundleName)
	{
		// AssetLoader.GetName has logged a null name.
		if (bundleName == null || s_bundles.ContainsKey(bundleName))
		{
			// A bundle already in the dictionary returns here, so a dependency shared by several
			// bundles loads only once.
			yield break;
		}
		if (s_manifest != null)
		{
			foreach (string dependency in s_manifest.GetAllDependencies(bundleName))
			{
				yield return LoadAssetBundle(dependency);
			}
		}
		AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(Path.Combine(Application.streamingAssetsPath, bundleName));
		yield return request;
		// A failed load is not stored, so a later call tries the file again.
		if (request.assetBundle == null)
		{
			Debug.LogErrorFormat("AssetCache.LoadAssetBundle() - can't load [{0}]", bundleName);
			yield break;
		}
		s_bundles[bundleName] = request.assetBundle;
	}

	public static void UnloadAssetBundle(string bundleName)
	{
		AssetBundle bundle = GetBundle(bundleName);
		if (bundle != null)
		{
			// Passing false leaves assets already taken from the bundle in place; removing the
			// entry lets LoadAssetBundle load it again.
			bundle.Unload(false);
			s_bundles.Remove(bundleName);
		}
	}

	public static Object LoadAsset(string bundleName, string assetName, Type type)
	{
		AssetBundle bundle = GetBundle(bundleName);
		return bundle != null ? bundle.LoadAsset(assetName, type) : null;
	}

	public static Object[] LoadAssetWithSubAssets(string bundleName, string assetName, Type type)
	{
		AssetBundle bundle = GetBundle(bundleName);
		return bundle != null ? bundle.LoadAssetWithSubAssets(assetName, type) : null;
	}

	public static void LoadScene(string bundleName, string sceneName, bool additive)
	{
		if (GetBundle(bundleName) != null)
		{
			SceneManager.LoadScene(sceneName, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
		}
	}

	private static AssetBundle GetBundle(string bundleName)
	{
		AssetBundle bundle = null;
		if (bundleName == null || !s_bundles.TryGetValue(bundleName, out bundle))
		{
			Debug.LogErrorFormat("AssetCache.GetBundle() - bundle [{0}] isn't loaded", bundleName);
		}
		return bundle;
	}
}
