// Stand-in for Microsoft.AnalysisServices.Core (not served), written from this code base's callers: an OAuth access
// token a server connection authenticates with, with the time it expires.
using System;

namespace Microsoft.AnalysisServices
{
    public struct AccessToken
    {
        public AccessToken(string token, DateTimeOffset expirationTime, object userContext)
        {
            Token = token;
            ExpirationTime = expirationTime;
            UserContext = userContext;
        }

        public string Token { get; }
        public DateTimeOffset ExpirationTime { get; }
        public object UserContext { get; }
    }
}
