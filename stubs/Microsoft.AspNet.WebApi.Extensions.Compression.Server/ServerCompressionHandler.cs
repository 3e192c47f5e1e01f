// Stand-in for Microsoft.AspNet.WebApi.Extensions.Compression.Server (not served), written from the callers: a
// message handler that compresses a response's content with the first of its compressors the request's
// Accept-Encoding names (in the order the compressors were given).
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Extensions.Compression.Core.Interfaces;
using System.Net.Http.Extensions.Compression.Core.Models;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.AspNet.WebApi.Extensions.Compression.Server
{
    public class ServerCompressionHandler : DelegatingHandler
    {
        private readonly ICompressor[] _compressors;

        public ServerCompressionHandler(params ICompressor[] compressors) => _compressors = compressors ?? new ICompressor[0];

        public ServerCompressionHandler(HttpMessageHandler innerHandler, params ICompressor[] compressors) : base(innerHandler)
            => _compressors = compressors ?? new ICompressor[0];

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            if (response.Content == null || response.Content.Headers.ContentEncoding.Count > 0)
                return response;

            var accepted = request.Headers.AcceptEncoding.Where(e => e.Quality != 0).Select(e => e.Value).ToList();
            var compressor = _compressors.FirstOrDefault(c => accepted.Any(a => string.Equals(a, c.EncodingType, StringComparison.OrdinalIgnoreCase) || a == "*"));
            if (compressor != null)
                response.Content = new CompressedContent(response.Content, compressor);
            return response;
        }
    }
}
