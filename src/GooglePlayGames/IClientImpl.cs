/*
 * Declares the internal contract a client implementation supplies: token clients per player,
 * player stats fetched through a native API pointer with a status callback, and platform
 * configuration, plus a progress-reporting delegate.
 */
namespace GooglePlayGames {
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.Native.PInvoke;

    internal interface IClientImpl {
        TokenClient CreateTokenClient(string playerId, bool reset);

        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);

        PlatformConfiguration CreatePlatformConfiguration();
    }

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
