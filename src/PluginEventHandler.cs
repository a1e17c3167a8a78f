using System.Collections.Generic;
using UnityEngine.Advertisements;

// The game's handler of the device's callbacks (named by PluginScript.eventHandler).
public class PluginEventHandler : AndroidPlugin.EventHandler
{
	public override void onSignInSucceeded()
	{
		CollectionEventManager.SignInSucceeded();
	}

	public override void onSignInFailed()
	{
		CollectionEventManager.SignInFailed();
	}

	public override void onSignInCanceled()
	{
		CollectionEventManager.SignInCanceled();
	}

	// The services report steps by Android id; the game keys them by its own id (idIOS).
	// An achievement listed but not reported has made no step yet.
	public override void onAchievementsLoaded(Dictionary<string, int> steps)
	{
		var byGameId = new Dictionary<string, int>();
		foreach (PluginProps.Achievement a in PluginScript.Instance.listAchievements)
		{
			int v;
			steps.TryGetValue(a.idAndroid, out v);
			byGameId[a.idIOS] = v;
		}
		CollectionEventManager.AchievmentsSynced(byGameId);
	}

	public override void onVideoLoaded(int index)
	{
		PluginScript.Instance.Adskit_onVideoLoaded(index);
	}

	public override void onVideoEnded(int index, ShowResult result)
	{
		CollectionEventManager.VideoEnded(result);
	}
}
