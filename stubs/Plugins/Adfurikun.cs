// Stand-in for the Adfurikun ad plug-in: blank ads that report their statuses back by SendMessage.
using System.Collections;
using UnityEngine;

public class AdfurikunUtility : MonoBehaviour
{
	/// <summary>Shows a blank interstitial; a frame later it is closed and src hears AdfurikunIntersAdClose(index).</summary>
	public void showIntersAd(GameObject src, int index)
	{
		Debug.Log("[Adfurikun] interstitial " + index + " shown");
		StartCoroutine(CloseIntersAd(src, index));
	}

	IEnumerator CloseIntersAd(GameObject src, int index)
	{
		yield return null;
		Debug.Log("[Adfurikun] interstitial " + index + " closed");
		if (src != null)
		{
			src.SendMessage("AdfurikunIntersAdClose", index);
		}
	}
}

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus
	{
		NotPrepared = 0, PrepareSuccess = 1, StartPlaying = 2, FinishedPlaying = 3, FailedPlaying = 4, AdClose = 5,
		NOT_PREPARED = 0, PREPARE_SUCCESS = 1, START_PLAYING = 2, FINISHED_PLAYING = 3, FAILED_PLAYING = 4, AD_CLOSE = 5,
	}

	GameObject srcObject;

	/// <summary>Remembers who hears MovieRewardCallback; the blank ad is ready at once, so PrepareSuccess is sent now.</summary>
	public void setMovieRewardSrcObject(GameObject src)
	{
		srcObject = src;
		AdfurikunMovie.Send(src, "MovieRewardCallback", (int)ADF_MovieStatus.PrepareSuccess, "PrepareSuccess");
	}

	public void playMovieReward()
	{
		StartCoroutine(AdfurikunMovie.Play(() => srcObject, "MovieRewardCallback", false));
	}
}

public class AdfurikunMovieInterstitialUtility : MonoBehaviour
{
	public enum ADF_MovieStatus
	{
		NotPrepared = 0, PrepareSuccess = 1, StartPlaying = 2, FinishedPlaying = 3, FailedPlaying = 4, AdClose = 5,
		NOT_PREPARED = 0, PREPARE_SUCCESS = 1, START_PLAYING = 2, FINISHED_PLAYING = 3, FAILED_PLAYING = 4, AD_CLOSE = 5,
	}

	GameObject srcObject;
	/// <summary>Set only by a test: the movie fails to play, as a phone that loses the ad reports it.</summary>
	public bool failsToPlay;

	/// <summary>Remembers who hears MovieInterstitialCallback; the blank ad is ready at once, so PrepareSuccess is sent now.</summary>
	public void setMovieInterstitialSrcObject(GameObject src)
	{
		srcObject = src;
		AdfurikunMovie.Send(src, "MovieInterstitialCallback", (int)ADF_MovieStatus.PrepareSuccess, "PrepareSuccess");
	}

	public void playMovieInterstitial()
	{
		StartCoroutine(AdfurikunMovie.Play(() => srcObject, "MovieInterstitialCallback", failsToPlay));
	}
}

/// <summary>The blank movie both movie utilities play: started, finished, closed (or started, failed), one status a frame.</summary>
static class AdfurikunMovie
{
	const string AppId = "blank_app";
	const string AdnetworkKey = "blank";

	internal static IEnumerator Play(System.Func<GameObject> src, string callback, bool fails)
	{
		string[] names = fails ? new[] { "StartPlaying", "FailedPlaying" } : new[] { "StartPlaying", "FinishedPlaying", "AdClose" };
		for (int i = 0; i < names.Length; ++i)
		{
			yield return null;
			// Both utilities' ADF_MovieStatus have the same values.
			Send(src(), callback, (int)System.Enum.Parse(typeof(AdfurikunMovieRewardUtility.ADF_MovieStatus), names[i]), names[i]);
		}
	}

	internal static void Send(GameObject src, string callback, int status, string name)
	{
		Debug.Log("[Adfurikun] " + callback + " " + name);
		if (src != null)
		{
			src.SendMessage(callback, new ArrayList { status, AppId, AdnetworkKey });
		}
	}
}
