using System.Collections.Generic;

namespace Pelvazo.DataSource.Api.Common.Dto
{
    public enum HttpMethod
    {
        Get,
        Post,
        Put,
        Delete
    }

    /// <summary>
    /// An HTTP request to an OAuth endpoint, built by the data-source process and sent by the host.
    /// The body is text; its content type comes from the headers.
    /// </summary>
    public class OAuthHttpRequest
    {
        public HttpMethod HttpMethod { get; set; }

        public string Url { get; set; }

        public Dictionary<string, string> Headers { get; set; } = new Dictionary<string, string>();

        public string Body { get; set; }
    }
}
