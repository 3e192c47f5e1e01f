/*
 * Declares an exception type that carries no message or data beyond its type.
 */
using System;
namespace ObmeDor.UI.DataSource;

public class NewRefreshTokenExpectedAfterExpiryException : Exception
{
    public NewRefreshTokenExpectedAfterExpiryException ()
    {
    }
}
