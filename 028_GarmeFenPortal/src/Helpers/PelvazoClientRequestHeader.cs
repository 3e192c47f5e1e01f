using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;

/// <summary>
/// This is used to track requests, especially for debugging purposes. We add a header to the request so we can
/// distinguish if a request was from the client ("PelvazoClient") or not.
/// </summary>
namespace GarmeFen.Portal.Helpers
{
    public static class PelvazoClientRequestHeader
    {
        /// <summary>
        /// HTTP header names are case-insensitive, so compare against this name without regard to
        /// case.
        /// </summary>
        public const string Header = "PelvazoClient";

    }
}
