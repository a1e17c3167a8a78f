using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;

// Hub of the device's answers: sign-in results, achievements synced with their steps, end of a video.
public static class CollectionEventManager
{
	// Steps of each achievement (by the game's id) as the services last reported them.
	public static Dictionary<string, int> achievments_step = new Dictionary<string, int>();

	public static event Action onAchievmentsSync;
	public static event Action<ShowResult> onvideoend;
	public static event Action eventGameServices_onSignInSucceeded;
	public static event Action eventGameServices_onSignInCanceled;
	public static event Action eventGameServices_onSignInFailed;

	public static void SignInSucceeded()
	{
		if (eventGameServices_onSignInSucceeded != null)
			eventGameServices_onSignInSucceeded();
	}

	public static void SignInCanceled()
	{
		if (eventGameServices_onSignInCanceled != null)
			eventGameServices_onSignInCanceled();
	}

	public static void SignInFailed()
	{
		if (eventGameServices_onSignInFailed != null)
			eventGameServices_onSignInFailed();
	}

	public static void AchievmentsSynced(Dictionary<string, int> steps)
	{
		foreach (var s in steps)
			achievments_step[s.Key] = s.Value;
		if (onAchievmentsSync != null)
			onAchievmentsSync();
	}

	// Each waiting callback answers the video it asked for, once.
	public static void VideoEnded(ShowResult result)
	{
		var e = onvideoend;
		onvideoend = null;
		if (e != null)
			e(result);
	}
}
