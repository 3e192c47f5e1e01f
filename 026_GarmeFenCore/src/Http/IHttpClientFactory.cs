/*
 * Declares creation of IHttpClient instances with an optional timeout that defaults to null.
 */
using System;

namespace GarmeFen.Core.Http
{
    public interface IHttpClientFactory
    {
        IHttpClient Create(TimeSpan? timeout = null);
    }
}
