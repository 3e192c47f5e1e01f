using System.Net.Http;

namespace ObmeDor.UI.OData;

/// <summary>
/// This class is used to get the Http request from the request scope where dependencies are configured.
/// </summary>
internal class ODataRequestMessageAccessor
{
    /// <summary>
    /// The route constraint sets this property per request after creating the request container. It
    /// is null until then.
    /// </summary>
    public HttpRequestMessage? Request { get; set; }
}
