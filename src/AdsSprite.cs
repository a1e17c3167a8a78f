using UnityEngine;

// An ad banner's place in the UI: banner indexPubPluginScript of PluginScript.listAds is shown
// while this is enabled, unless ads were removed (declancherPub false). CheckPub also calls
// OnEnable/OnDisable while its panel animates in and out.
public class AdsSprite : MonoBehaviour
{
	public bool declancherPub = true;
	public int indexPubPluginScript;

	public void OnEnable()
	{
		if (declancherPub && PluginScript.Instance != null)
			PluginScript.Instance.showPub(indexPubPluginScript);
	}

	public void OnDisable()
	{
		if (declancherPub && PluginScript.Instance != null)
			PluginScript.Instance.hidePub(indexPubPluginScript);
	}
}
