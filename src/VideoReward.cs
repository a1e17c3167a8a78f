using System;
using UnityEngine;
using UnityEngine.Advertisements;

// The rewarded video: video indexVideo of PluginScript.listVideoAds.
public class VideoReward : MonoBehaviour
{
	private static VideoReward instance;

	public static VideoReward Instance
	{
		get {
			if (instance == null)
				instance = FindObjectOfType<VideoReward>();
			return instance;
		}
	}

	public int indexVideo = 0;

	void Awake()
	{
		instance = this;
	}

	public bool IsReady()
	{
		return PluginScript.Instance.IsVideoReady(indexVideo);
	}

	// onFinish gets the result when the video ends.
	public void Show(Action<ShowResult> onFinish)
	{
		PluginScript.Instance.ShowVideo(indexVideo, onFinish);
	}
}
