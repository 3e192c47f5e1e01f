/*
 * Sends authenticated GET requests to the Power BI REST API and deserializes the JSON answers.
 * Every public method builds a relative path and goes through GetAsync, which owns the client, the
 * bearer header and the status handling. List calls unwrap the "value" array, the name lookup
 * filters on the server, and the dataset search chains a workspace lookup to a dataset lookup.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using Newtonsoft.Json;

namespace GarmeFen.Core.PowerBI
{
    /// <summary>
    /// The Power BI REST calls (GET myorg/groups, myorg/groups/{id}/datasets[/{datasetId}]) made
    /// with the given access token against the PowerBIApiBaseUrl setting. A workspace or dataset
    /// that isn't there gives null; any other failed answer throws PowerBiApiException.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPowerBIRestApiConnector) })]
    public class PowerBIRestApiConnector : IPowerBIRestApiConnector
    {
        private readonly IHttpClientFactory httpClientFactory;
        private readonly PowerBIApiBaseUrl baseUrl;

        public PowerBIRestApiConnector(IHttpClientFactory httpClientFactory, PowerBIApiBaseUrl baseUrl)
        {
            this.httpClientFactory = httpClientFactory;
            this.baseUrl = baseUrl;
        }

        public async Task<PowerBIWorkspace[]> GetWorkspacesAsync(string accessToken, CancellationToken cancellationToken)
        {
            // Gives null when the answer is 404.
            return (await GetAsync<ValueList<PowerBIWorkspace>>(accessToken, "myorg/groups", cancellationToken).ConfigureAwait(false))?.Value;
        }

        public async Task<PowerBIDataset[]> GetDatasetsAsync(string accessToken, string workspaceId, CancellationToken cancellationToken)
        {
            // The workspace id is percent-escaped so that it stays a single path segment.
            return (await GetAsync<ValueList<PowerBIDataset>>(accessToken, $"myorg/groups/{Uri.EscapeDataString(workspaceId)}/datasets", cancellationToken)
                .ConfigureAwait(false))?.Value;
        }

        public Task<PowerBIDataset> GetDatasetAsync(string accessToken, string workspaceId, string datasetId, CancellationToken cancellationToken)
        {
            return GetAsync<PowerBIDataset>(accessToken,
                $"myorg/groups/{Uri.EscapeDataString(workspaceId)}/datasets/{Uri.EscapeDataString(datasetId)}", cancellationToken);
        }

        public async Task<PowerBIDataset> FindDatasetInWorkspaceAsync(string accessToken, string workspaceName, string datasetId, CancellationToken cancellationToken)
        {
            // Makes two requests: a missing workspace returns null without asking for the dataset,
            // and a 404 on the dataset also gives null.
            var workspace = await GetWorkspaceByNameAsync(accessToken, workspaceName, cancellationToken).ConfigureAwait(false);
            return workspace == null
                ? null
                : await GetDatasetAsync(accessToken, workspace.Id, datasetId, cancellationToken).ConfigureAwait(false);
        }

        public async Task<PowerBIWorkspace> GetWorkspaceByNameAsync(string accessToken, string workspaceName, CancellationToken cancellationToken)
        {
            // OData string literal: a quote in the name is doubled.
            var filter = Uri.EscapeDataString($"name eq '{workspaceName.Replace("'", "''")}'");
            // For example, O'Brien becomes name eq 'O''Brien', and the whole expression is then
            // escaped for the query string.
            var workspaces = await GetAsync<ValueList<PowerBIWorkspace>>(accessToken, $"myorg/groups?$filter={filter}", cancellationToken)
                .ConfigureAwait(false);
            // Both no match and a missing value array give null; several workspaces with that name
            // give the first one.
            return workspaces?.Value?.FirstOrDefault();
        }

        private async Task<T> GetAsync<T>(string accessToken, string path, CancellationToken cancellationToken) where T : class
        {
            // Each call gets a new client from the factory, disposed together with the request and
            // the response.
            using var httpClient = httpClientFactory.CreateClient();
            // Standard URI resolution applies: a base that ends in a slash keeps its path, while a
            // base without the slash has its last segment replaced by the relative path.
            using var request = new HttpRequestMessage(HttpMethod.Get, new Uri(new Uri(baseUrl.Value), path));
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

            using var response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            // A 404 returns null before the body is read.
            if (response.StatusCode == HttpStatusCode.NotFound)
                return null;

            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            // Any other non-success status throws with the path, code, reason and body, for
            // example "... failed with 401 Unauthorized: ...".
            if (!response.IsSuccessStatusCode)
                throw new PowerBiApiException($"Power BI API call {path} failed with {(int)response.StatusCode} {response.ReasonPhrase}: {content}");

            // Json.NET ignores members it doesn't know by default, and a body of null deserializes
            // to null.
            return JsonConvert.DeserializeObject<T>(content);
        }

        // Envelope for the list answers, whose items sit in a top-level "value" array.
        private class ValueList<T>
        {
            [JsonProperty("value")]
            public T[] Value { get; set; }
        }
    }
}
