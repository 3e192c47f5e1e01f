/*
 * Two OAuth token exceptions: one always uses the same fixed message and takes no arguments, and
 * the other stores a caller-supplied message and a type name string.
 */
using System;

namespace Pelvazo.DataSourceProcess.Host.Api
{
    public class OAuthMissingAccessTokenException : Exception
    {
        public OAuthMissingAccessTokenException() : base("No OAuth token found, please make sure the data source account was signed in correctly")
        {
        }
    }

    public class OAuthRefreshAccessTokenException : Exception
    {
        public string OriginalTypeFullName { get; }

        public OAuthRefreshAccessTokenException(string message, string originalTypeFullName) : base(message)
        {
            OriginalTypeFullName = originalTypeFullName;
        }
    }
}
