/*
 * Declares the internal token-client contract: email read directly or through a status callback,
 * an access token, an ID token for a server client ID, and a rationale setter.
 */
namespace GooglePlayGames {
    using System;
    using GooglePlayGames.BasicApi;

    internal interface TokenClient {
        string GetEmail();

        void GetEmail(Action<CommonStatusCodes, string> callback);

        string GetAccessToken();

        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }
}
