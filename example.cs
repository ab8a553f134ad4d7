#:project src/AssetLoader.csproj
// Plays Unity's part: loads a family's bundle from a StreamingAssets folder and prints a text asset.
using UnityEngine;

Application.streamingAssetsPath = args[0];
AssetFamily family = Enum.Parse<AssetFamily>(args[1]);
MonoBehaviour runner = new MonoBehaviour();
runner.StartCoroutine(AssetLoader.Initialize());
runner.StartCoroutine(AssetLoader.LoadAssetBundle(family));
TextAsset asset = AssetLoader.LoadTextAsset(family, args[2]);
Console.WriteLine(asset != null ? asset.text : string.Empty);
