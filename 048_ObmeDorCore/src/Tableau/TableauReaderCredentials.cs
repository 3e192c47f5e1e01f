/*
 * Holds the SQL user name and password that Tableau reads with, and neither can be null. Create
 * builds a fixed user name with a new generated password.
 */
using System;
using Pelvazo.Cryptography.Bouncy;

namespace ObmeDor.Core.Tableau;

public class TableauReaderCredentials
{
    public TableauReaderCredentials(string username, string password)
    {
        Username = username ?? throw new ArgumentNullException(nameof(username));
        Password = password ?? throw new ArgumentNullException(nameof(password));
    }

    public string Username { get; }
    public string Password { get; }

    public static TableauReaderCredentials Create(IPasswordGenerator passwordGenerator)
    {
        // Candidates containing a semicolon are rejected because semicolons separate the key-value
        // pairs in an ODBC connection string. The password is 20 characters long.
        var password = passwordGenerator.GeneratePassword(length: 20, password => !password.Contains(";")); // ; messes up ODBC.
        // Only the password differs between calls, because the user name is a constant.
        return new TableauReaderCredentials("TableauSqlUser", password);
    }
}
