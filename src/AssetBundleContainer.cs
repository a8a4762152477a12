/*
 * Loads an asset bundle from a file, and an audio clip from a bundle, asynchronously through
 * coroutines. The results land in m_Bundle and m_Clip for callers to read once loading finishes.
 * The most recent Awake sets the static instance.
 */
using System.Collections;
using UnityEngine;

public class AssetBundleContainer : MonoBehaviour
{
	public static AssetBundleContainer m_Instance;

	public AssetBundle m_Bundle;

	public AudioClip m_Clip;

	public void Awake()
	{
		m_Instance = this;
	}

	public void RequestAssetBundleLoad(string path)
	{
		StartCoroutine(LoadAssetBundle(path));
	}

	public void RequestAssetLoad(string assetName, AssetBundle bundle)
	{
		StartCoroutine(LoadAssetFromBundle(assetName, bundle));
	}

	private IEnumerator LoadAssetBundle(string path)
	{
		AssetBundleCreateRequest bundleCreateRequest = AssetBundle.LoadFromFileAsync(path);
		yield return bundleCreateRequest;
		m_Bundle = bundleCreateRequest.assetBundle;
	}

	private IEnumerator LoadAssetFromBundle(string assetName, AssetBundle bundle)
	{
		AssetBundleRequest request = bundle.LoadAssetAsync(assetName, typeof(AudioClip));
		yield return request;
		m_Clip = request.asset as AudioClip;
	}

	private void OnDestroy()
	{
		if (m_Bundle)
		{
			// Unloading with true also unloads the assets already loaded from this bundle.
			m_Bundle.Unload(unloadAllLoadedObjects: true);
		}
	}
}
