/*
 * Holds a Tableau session's authentication token, base path and site id, and is disposed
 * asynchronously.
 */
using System;
using ObmeDor.Tableau.Server;

namespace ObmeDor.Tableau
{
    internal interface ITableauSession : IAsyncDisposable
    {
        string AuthenticationToken { get; }
        string BasePath { get; }
        SiteId SiteId { get; }
    }
}
