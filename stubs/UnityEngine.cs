// A plain stand-in for the Unity engine, which is not rebuilt: only the called members (README.md).
using System;
using System.Collections;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal string file;

		public static T Instantiate<T>(T original) where T : Object
		{
			// Keeps the original's name, unlike Unity, which appends (Clone).
			return (T)original.MemberwiseClone();
		}
	}

	public class TextAsset : Object
	{
		public string text { get { return File.ReadAllText(file); } }
	}

	public class Texture2D : Object { }
	public class Sprite : Object { }
	public class GameObject : Object { }
	public class AudioClip : Object { }

	public class AssetBundleManifest : Object
	{
		public string[] GetAllDependencies(string assetBundleName)
		{
			return File.ReadAllLines(file).Select(l => l.Split(' ')).Where(p => p[0] == assetBundleName).Select(p => p[1]).ToArray();
		}
	}

	public class AssetBundleCreateRequest
	{
		public AssetBundle assetBundle;
	}

	public class AssetBundle : Object
	{
		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			// Treats a folder at the path as the bundle and completes at once, unlike Unity, which
			// reads a bundle file asynchronously.
			return new AssetBundleCreateRequest { assetBundle = Directory.Exists(path) ? new AssetBundle { file = path } : null };
		}

		public Object LoadAsset(string name, Type type)
		{
			string asset = Directory.GetFiles(file).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
			return asset != null ? Create(asset, type) : null;
		}

		public Object[] LoadAssetWithSubAssets(string name, Type type)
		{
			string folder = Path.Combine(file, name);
			return Directory.Exists(folder) ? Directory.GetFiles(folder).Select(f => Create(f, type)).ToArray() : new Object[0];
		}

		/// <summary>
		/// Does nothing, unlike Unity, which unloads the bundle's data.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { }

		private static Object Create(string path, Type type)
		{
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = Path.GetFileNameWithoutExtension(path);
			asset.file = path;
			return asset;
		}
	}

	public static class Application
	{
		public static string streamingAssetsPath = "StreamingAssets";
	}

	public static class Debug
	{
		public static void LogErrorFormat(string format, params object[] args)
		{
			Console.Error.WriteLine(format, args);
		}
	}

	public class MonoBehaviour
	{
		// Runs the coroutine to its end at once.
		public void StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
				if (routine.Current is IEnumerator inner)
				{
					StartCoroutine(inner);
				}
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene { public string name; }

	public static class SceneManager
	{
		private static Scene s_activeScene;

		public static Scene GetActiveScene()
		{
			return s_activeScene;
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				s_activeScene.name = sceneName;
			}
		}
	}
}
