/*
 * Checks AssetLoader against folders under StreamingAssets in the test output, driving each
 * coroutine to its end through the stub runner. xUnit makes a new instance for each test, so the
 * constructor sets the path and runs Initialize before every test, and Dispose unloads every
 * family's bundle afterwards.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static AssetFamily;

// Static state: the tests stay in one class, so that they run one at a time.
public class AssetLoaderTests : IDisposable
{
	public AssetLoaderTests()
	{
		Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		Run(AssetLoader.Initialize());
	}

	public void Dispose()
	{
		foreach (AssetFamily family in Enum.GetValues<AssetFamily>())
		{
			AssetLoader.UnloadAssetBundle(family);
		}
	}

	private static void Run(IEnumerator routine)
	{
		new MonoBehaviour().StartCoroutine(routine);
	}

	[Fact]
	public void LoadAssetBundleLoadsItsDependencies()
	{
		Run(AssetLoader.LoadAssetBundle(PrefabUI));
		Assert.NotNull(AssetLoader.LoadObject(PrefabUI, "button"));
		// No load was run for ImageUI: this passes only because the test manifest lists its bundle
		// among PrefabUI's dependencies.
		Assert.NotNull(AssetLoader.LoadSpriteFromSpriteSheet(ImageUI, "icons", "red"));
	}

	[Fact]
	public void LoadTextAssetReadsOnlyFromALoadedBundle()
	{
		Assert.Null(AssetLoader.LoadTextAsset(Config, "settings"));
		Run(AssetLoader.LoadAssetBundle(Config));
		Assert.Equal("speed=3", AssetLoader.LoadTextAsset(Config, "settings").text);
		Assert.Null(AssetLoader.LoadTextAsset(Config, "missing"));
		AssetLoader.UnloadAssetBundle(Config);
		// Unloading removes the bundle from the cache, so lookups fail again.
		Assert.Null(AssetLoader.LoadTextAsset(Config, "settings"));
	}

	[Fact]
	public void LoadSpriteFromSpriteSheetMatchesTheNameExactly()
	{
		Run(AssetLoader.LoadAssetBundle(ImageUI));
		Assert.Equal("red", AssetLoader.LoadSpriteFromSpriteSheet(ImageUI, "icons", "red").name);
		// Case counts: "Red" does not match the sprite named red.
		Assert.Null(AssetLoader.LoadSpriteFromSpriteSheet(ImageUI, "icons", "Red"));
		Assert.Null(AssetLoader.LoadSpriteFromSpriteSheet(ImageUI, "missing", "red"));
	}

	[Fact]
	public void LoadGameObjectMakesANewInstanceEachCall()
	{
		Run(AssetLoader.LoadAssetBundle(PrefabUI));
		Assert.NotSame(AssetLoader.LoadGameObject(PrefabUI, "button"), AssetLoader.LoadGameObject(PrefabUI, "button"));
	}

	[Fact]
	public void LoadAudioClipKeepsWhatItCachedUntilClearCache()
	{
		Assert.Null(AssetLoader.LoadAudioClip(Musics, "theme"));
		Run(AssetLoader.LoadAssetBundle(Musics));
		// Still null although the bundle is now loaded: the miss from before loading stays cached
		// until ClearCache.
		Assert.Null(AssetLoader.LoadAudioClip(Musics, "theme"));
		AssetLoader.ClearCache(Musics);
		AudioClip clip = AssetLoader.LoadAudioClip(Musics, "theme");
		Assert.NotNull(clip);
		Assert.Same(clip, AssetLoader.LoadAudioClip(Musics, "theme"));
	}

	[Fact]
	public void LoadSceneNeedsItsFamilysBundle()
	{
		AssetLoader.LoadScene(Scenes, "town");
		// The stub's active scene name changes only on a Single load, so it shows whether the load
		// went through.
		Assert.NotEqual("town", SceneManager.GetActiveScene().name);
		Run(AssetLoader.LoadAssetBundle(Scenes));
		AssetLoader.LoadScene(Scenes, "town");
		Assert.Equal("town", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void AFamilyWithoutBundleNameLoadsNothing()
	{
		// 99 is no defined AssetFamily, so it has no bundle name; each call must then load nothing
		// without throwing.
		AssetFamily family = (AssetFamily)99;
		Run(AssetLoader.LoadAssetBundle(family));
		Assert.Null(AssetLoader.LoadObject(family, "settings"));
		AssetLoader.LoadScene(family, "nowhere");
		Assert.NotEqual("nowhere", SceneManager.GetActiveScene().name);
		AssetLoader.UnloadAssetBundle(family);
	}
}
