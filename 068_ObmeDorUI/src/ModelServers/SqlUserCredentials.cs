/*
 * Immutable username and password pair; a null for either throws ArgumentNullException, while
 * empty strings are accepted.
 */
using System;

namespace ObmeDor.UI.ModelServers;

public class SqlUserCredentials : ISqlUserCredentials
{
    public SqlUserCredentials(string username, string password)
    {
        Username = username ?? throw new ArgumentNullException(nameof(username));
        Password = password ?? throw new ArgumentNullException(nameof(password));
    }

    public string Username { get; }
    public string Password { get; }
}
