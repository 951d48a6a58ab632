// Stand-in for the Unity Ads service (namespace UnityEngine.Advertisements): every placement is
// ready once the service is initialised; a shown ad reports that it finished on the next frame.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Finished = 2
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static AdvertisementRunner runner;

		public static bool isInitialized { get; private set; }

		/// <summary>An ad is on screen until its helper object reports it finished (or is gone).</summary>
		public static bool isShowing
		{
			get { return runner != null && runner.Showing; }
		}

		public static void Initialize(string gameId, bool testMode = false)
		{
			if (!isInitialized)
			{
				isInitialized = true;
				Debug.Log("Advertisement initialised (game " + gameId + ")");
			}
		}

		public static bool IsReady(string placementId)
		{
			return isInitialized && !isShowing;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			if (!IsReady(placementId))
			{
				Debug.LogWarning("Advertisement " + placementId + " not ready");
				if (showOptions != null && showOptions.resultCallback != null)
				{
					showOptions.resultCallback(ShowResult.Failed);
				}
				return;
			}
			if (runner == null)
			{
				GameObject go = new GameObject("AdvertisementRunner");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<AdvertisementRunner>();
			}
			Debug.Log("Advertisement showing " + placementId);
			runner.Begin(placementId, showOptions, Time.frameCount);
		}
	}

	/// <summary>
	/// Hidden helper object that ends the ad being shown on a later frame.
	/// </summary>
	class AdvertisementRunner : MonoBehaviour
	{
		string placementId;
		ShowOptions options;
		int shownFrame = -1;

		internal bool Showing
		{
			get { return shownFrame >= 0; }
		}

		internal void Begin(string placement, ShowOptions showOptions, int frame)
		{
			placementId = placement;
			options = showOptions;
			shownFrame = frame;
		}

		void Update()
		{
			if (shownFrame < 0 || Time.frameCount <= shownFrame)
			{
				return;
			}
			shownFrame = -1;
			ShowOptions finished = options;
			options = null;
			Debug.Log("Advertisement " + placementId + " finished");
			if (finished != null && finished.resultCallback != null)
			{
				finished.resultCallback(ShowResult.Finished);
			}
		}
	}
}
