// Stand-in for the ads service: every rewarded video plays to the end and reports watched.
using System;
using UnityEngine;

public class GameEngineAds : MonoBehaviour
{
	public int videosWatched;

	public bool ShowRewardedVideo(Action onVideoWatched)
	{
		videosWatched++;
		Debug.Log("Ads: rewarded video watched (" + videosWatched + ")");
		if (onVideoWatched != null)
			onVideoWatched();
		return true;
	}
}
