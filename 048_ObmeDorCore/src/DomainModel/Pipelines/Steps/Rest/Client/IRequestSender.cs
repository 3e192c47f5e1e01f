/*
 * Sends one request described by request options on a supplied HttpClient and returns the result
 * asynchronously as a JObject.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client
{
    public interface IRequestSender
    {
        Task<JObject> SendRequest(RequestOptions options,
            HttpClient httpClient,
            ILogger logger,
            CancellationToken cancellationToken);
    }
}
