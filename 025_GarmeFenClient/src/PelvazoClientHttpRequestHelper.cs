using System.Net;

namespace GarmeFen.Client
{
    /// <summary>
    /// Marks a request as the client's: the portal answers a failing request that carries
    /// "X-Requested-With: PelvazoClient" with the plain error message (ErrorController).
    /// </summary>
    public static class PelvazoClientHttpRequestHelper
    {
        public static void SetupRequest(WebRequest request)
        {
            request.Headers["X-Requested-With"] = "PelvazoClient";
        }
    }
}
