/*
 * Contract for a builder that sets an optional timeout and then creates IHttpClient instances.
 */
using System;

namespace GarmeFen.Core.Http
{
    public interface IHttpClientBuilder
    {
        IHttpClientBuilder WithTimeout(TimeSpan timeout);
        IHttpClient Build();
    }
}
