using System.Net;

using Newtonsoft.Json.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client;

/// <summary>
/// Represents a REST response.
/// </summary>
/// <param name="ResponseCode">Response code for the request.</param>
/// <param name="Body">Response body (if any).</param>
public sealed record RestResponse(HttpStatusCode ResponseCode, JObject Body);
