/*
 * Declares interface contracts: a result exposes a status, a callback receives a typed result, and
 * a stats service returns a pending player-stats result for a given API client.
 */
namespace Com.Google.Android.Gms.Common.Api {
	public interface Result {
		global::Com.Google.Android.Gms.Common.Api.Status getStatus();
	}

	/// <summary>
	/// The constraint limits callbacks to result types that expose getStatus.
	/// </summary>
	public interface ResultCallback<R> where R : global::Com.Google.Android.Gms.Common.Api.Result {
		void onResult(R arg_Result_1);
	}
}

namespace Com.Google.Android.Gms.Games.Stats {

	public interface Stats {
		Com.Google.Android.Gms.Common.Api.PendingResult<global::Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject>
		loadPlayerStats(global::Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, /*bool*/bool arg_bool_2);
	}

	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result {
		PlayerStats getPlayerStats();
	}
}
