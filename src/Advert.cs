using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Video ads through the ads service. The static flags tell the screens whether an ad is being
/// waited for (loading) or is on screen (showingAdvert), so they can hold their timers.
/// </summary>
public class Advert : MonoBehaviour
{
	const string gameId = "0000000";
	const string rewardedPlacement = "rewardedVideo";

	// How long Show waits for an ad that is not ready yet before giving up, in real seconds.
	const float loadTimeout = 5f;

	public static bool loading;

	public static bool showingAdvert
	{
		get
		{
			return Advertisement.isShowing;
		}
	}

	/// <summary>
	/// True when a rewarded video can be shown right now.
	/// </summary>
	public static bool AdvertReady
	{
		get
		{
			return Advertisement.IsReady(rewardedPlacement);
		}
	}

	public static void Init()
	{
		if (!Advertisement.isInitialized)
		{
			Advertisement.Initialize(gameId, false);
		}
	}

	/// <summary>
	/// Shows an ad of the placement and calls onFinished once it has been watched to the end. An
	/// ad that is not ready is waited for a few seconds; a skipped or failed one calls nothing.
	/// </summary>
	public void Show(Action onFinished, string placement)
	{
		if (showingAdvert || loading)
		{
			return;
		}

		if (Advertisement.IsReady(placement))
		{
			ShowNow(onFinished, placement);
		}
		else
		{
			StartCoroutine(ShowWhenReady(onFinished, placement));
		}
	}

	IEnumerator ShowWhenReady(Action onFinished, string placement)
	{
		loading = true;
		float giveUpTime = Time.unscaledTime + loadTimeout;
		while (!Advertisement.IsReady(placement) && Time.unscaledTime < giveUpTime)
		{
			yield return null;
		}
		loading = false;

		if (Advertisement.IsReady(placement))
		{
			ShowNow(onFinished, placement);
		}
		else
		{
			Logger.Log("Advert not ready: " + placement);
		}
	}

	void ShowNow(Action onFinished, string placement)
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = (ShowResult result) =>
		{
			if (result == ShowResult.Finished && onFinished != null)
			{
				onFinished();
			}
		};
		Advertisement.Show(placement, options);
	}

	void OnDisable()
	{
		// Coroutines end with the object, so a wait in progress is over too.
		loading = false;
	}
}
