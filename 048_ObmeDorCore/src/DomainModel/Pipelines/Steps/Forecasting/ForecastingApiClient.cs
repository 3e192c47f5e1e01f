/*
 * Sends forecasting input to a remote HTTP service and turns its JSON reply into forecast output
 * elements. MakeForecast builds an anonymous payload with CreatePayload, serialises it, attaches
 * the API key as a header, and posts it to the configured base URL followed by "/forecast". A
 * non-success status is logged together with the response body and raised as a
 * ForecastingApiException. A body that deserialises to null is also rejected. The class keeps only
 * injected configuration and a client factory, so a single instance can serve every call.
 */
using Autofac.AttributeExtensions;
using Serilog;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Pelvazo.JsonSerialization;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;

[SingleInstance(As = [typeof(IForecastingApiClient)])]
public class ForecastingApiClient : IForecastingApiClient
{
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly ForecastingServiceUrl _forecastingServiceUrl;
    private readonly ForecastingServiceApiKey _forecastingServiceApiKey;

    public ForecastingApiClient(IHttpClientFactory httpClientFactory, ForecastingServiceUrl forecastingServiceUrl, ForecastingServiceApiKey forecastingServiceApiKey)
    {
        _httpClientFactory = httpClientFactory;
        _forecastingServiceUrl = forecastingServiceUrl;
        _forecastingServiceApiKey = forecastingServiceApiKey;
    }

    public async Task<IReadOnlyList<ForecastOutputElement>> MakeForecast(IEnumerable<ForecastInputElement> input, ILogger logger, CancellationToken cancellationToken)
    {
        // Each call takes a fresh client from the factory, and the client is disposed when the
        // method returns.
        using var httpClient = _httpClientFactory.CreateClient();
        var httpRequest = new StringContent(
            CreatePayload(input).PelvazoToCleanJson(), Encoding.UTF8, "application/json"
        );

        // Because it's a secure string setting we can't inject it straight into the HttpClient config but just get it in code. 
        httpRequest.Headers.Add("x-functions-key", _forecastingServiceApiKey.Value.Value);

        HttpResponseMessage? response = await httpClient.PostAsync($"{_forecastingServiceUrl.Value}/forecast", httpRequest, cancellationToken);

        if (!response.IsSuccessStatusCode)
        {
            // The body is read before throwing so that it can be logged and carried inside the
            // exception.
            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            logger.ForContext("Content", content)
                .Error("Forecast API returned {StatusCode}", response.StatusCode);

            throw ForecastingApiException.BadResponse(response.StatusCode, content);
        }

        var contentString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

        // Deserialize returns null only for a JSON null body, and that case becomes a
        // MalformedResponse error. Text that cannot be parsed throws from the serializer itself.
        return
            JsonSerializer.Deserialize<List<ForecastOutputElement>>(contentString)
               ?? throw ForecastingApiException.MalformedResponse(contentString);
    }

    private static object CreatePayload(IEnumerable<ForecastInputElement> input)
    {
        // Time is sent as text with no fraction or offset. Numbers are converted with the
        // invariant culture, so 1.5 is sent as "1.5" whatever the server locale.
        return new
        {
            Data = input.Select(fe =>
                new
                {
                    fe.SeriesIdentifier,
                    Time = fe.Time.ToString("yyyy-MM-ddTHH:mm:ss"),
                    Value = Convert.ToString(fe.Value, CultureInfo.InvariantCulture),
                    AdditionalInputs = fe.AdditionalInputs.Select(ev => Convert.ToString(ev, CultureInfo.InvariantCulture)).ToArray()
                }
            ).ToList()
        };
    }
}
