using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads the art a screen shows, by name from Resources, and releases it when the screen is done.
/// </summary>
public class AtlasLoader : MonoBehaviour {

	public string[] AtlasNames = new string[0];

	private List<Object> _loaded = new List<Object>();

	public void LoadAssetsForScreen() {
		foreach (string atlasName in AtlasNames) {
			if (!_loaded.Exists(asset => asset.name == atlasName)) {
				_loaded.Add(Resources.Load(atlasName));
			}
		}
	}

	public void UnloadAssetsForScreen() {
		foreach (Object asset in _loaded) {
			Resources.UnloadAsset(asset);
		}
		_loaded.Clear();
	}
}
