/*
 * Holds everything needed to send one REST call: HTTP method, base endpoint, query parameters,
 * headers and an optional JSON body. The factories fix the method and decide whether a body
 * exists, and the request sender turns these values into an HTTP request.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;

using Pelvazo.JsonSerialization;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client
{
    /// <summary>
    /// Configures the behaviour of an API request.
    /// </summary>
    public record RequestOptions(HttpMethod Method, Uri BaseEndpoint, IReadOnlyList<RestQueryParameter> QueryParameters, IReadOnlyList<RestHeaderParameter> HeaderParameters, string? JsonBody)
    {
        /// <summary>
        /// GET requests never carry a body, so JsonBody is null and the sender attaches no content.
        /// </summary>
        public static RequestOptions CreateGet(Uri baseEndpoint, IReadOnlyList<RestQueryParameter> queryParameters, IReadOnlyList<RestHeaderParameter> headers)
            => new(Method: HttpMethod.Get, baseEndpoint, queryParameters, headers, JsonBody: null);

        /// <summary>
        /// The body is serialized once, when the options are built, by PelvazoToCleanJson, and the
        /// resulting text is kept as JsonBody.
        /// </summary>
        public static RequestOptions CreatePost<T>(Uri baseEndpoint, IReadOnlyList<RestQueryParameter> queryParameters, IReadOnlyList<RestHeaderParameter> headers, T body)
            => new(Method: HttpMethod.Post, baseEndpoint, queryParameters, headers, body.PelvazoToCleanJson());
    }
}
