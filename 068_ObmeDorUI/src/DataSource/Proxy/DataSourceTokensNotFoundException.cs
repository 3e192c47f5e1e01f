/*
 * Exception whose message contains the name of the OAuth token that was not found.
 */
namespace ObmeDor.UI.DataSource.Proxy;

using System;

public class DataSourceTokensNotFoundException : Exception
{
    public DataSourceTokensNotFoundException(string tokenName)
        : base($"OAuth token with name {tokenName} not found")
    {
    }
}
