using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Autofac.AttributeExtensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client;

/// <summary>
/// Sends the input rows of a REST step to its endpoint through the request sender and returns the
/// answers as a table of the result schema (the inputs, then the outputs, as the materializer's temp
/// table holds them). Every answer is read before the table is returned, so a failing call leaves
/// nothing half written. Written from its callers (RestResultTableMaterializer) and the files beside
/// it (RequestOptions, the *RestSchema classes, RestSettings).
/// </summary>
[SingleInstance(As = [typeof(IRestClient)])]
public class RestClient : IRestClient
{
    private readonly IHttpClientFactory httpClientFactory;
    private readonly IRequestSender requestSender;
    private readonly IRestSchemaProvider restSchemaProvider;
    private readonly IInvariantStringToDataTypeConverter valueConverter;

    public RestClient(IHttpClientFactory httpClientFactory,
                      IRequestSender requestSender,
                      IRestSchemaProvider restSchemaProvider,
                      IInvariantStringToDataTypeConverter valueConverter)
    {
        this.httpClientFactory = httpClientFactory;
        this.requestSender = requestSender;
        this.restSchemaProvider = restSchemaProvider;
        this.valueConverter = valueConverter;
    }

    public IDataTable FetchRestResults(IDataTable inputTable, RestSettings settings, ILogger logger, CancellationToken cancellationToken)
    {
        var schema = restSchemaProvider.GetResultTableSchema(settings);
        var resultSchema = new DataTableSchema(
            schema.Inputs.Select(i => new DataRowColumn(i.Name, i.DataType.ToSqlDataType()))
                  .Concat(schema.Outputs.Select(o => new DataRowColumn(o.Name, o.DataType.ToSqlDataType()))));

        // The built-in services' request bodies are shown in no file of this version (only their
        // addresses, batch sizes and answer paths are): they are not sent rather than guessed.
        var rows = settings.MatchConfiguration<IReadOnlyList<IDataRow>>(
            geocoding: _ => throw RequestShapeUnknown(settings.RestEndpointType),
            sentimentAnalysis: _ => throw RequestShapeUnknown(settings.RestEndpointType),
            piiDetection: _ => throw RequestShapeUnknown(settings.RestEndpointType),
            entityRecognition: _ => throw RequestShapeUnknown(settings.RestEndpointType),
            openAI: _ => throw RequestShapeUnknown(settings.RestEndpointType),
            custom: custom => FetchCustomResults(inputTable, custom, schema, logger, cancellationToken));

        return new DataTable(resultSchema, rows);
    }

    /// <summary>
    /// One GET a row: the configured URL with each query parameter (a literal, or the row's value
    /// of the input named by its key) and the configured headers; each response column is read from
    /// the answer at its JSON path.
    /// </summary>
    private IReadOnlyList<IDataRow> FetchCustomResults(IDataTable inputTable, CustomRestConfiguration configuration, RestResultSchema schema, ILogger logger, CancellationToken cancellationToken)
    {
        var inputRows = inputTable.Rows.ToList();
        var endpoint = new Uri(configuration.Url);
        var headers = configuration.Headers.Select(h => new RestHeaderParameter(h.Key, h.Value)).ToList();

        using var httpClient = httpClientFactory.CreateClient();
        var results = new List<IDataRow>();
        foreach (var row in inputRows)
        {
            cancellationToken.ThrowIfCancellationRequested();
            object InputValue(string name) => row[inputTable.Schema.Ordinal(name)];

            var queryParameters = configuration.QueryParameters
                .Select(p => new RestQueryParameter(p.Key, p.Value.Match(literal => literal.Value, column => InputValue(p.Key))))
                .ToList();

            var answer = requestSender.SendRequest(RequestOptions.CreateGet(endpoint, queryParameters, headers), httpClient, logger, cancellationToken)
                                      .GetAwaiter().GetResult();

            results.Add(new DataRow(
                schema.Inputs.Select(i => InputValue(i.Name))
                      .Concat(configuration.ResponseOutputColumns.Select(o => ReadValue(answer, o.JsonPath, o.DataType)))));
        }

        logger.Debug("{Count} rows answered by the rest endpoint", results.Count);
        return results;
    }

    /// <summary>
    /// A path the answer doesn't hold gives no value; a JSON value is converted to the output's data
    /// type from its invariant text, an object or array is kept as its JSON text.
    /// </summary>
    private object ReadValue(JObject answer, string jsonPath, DataType dataType)
    {
        var token = answer.SelectToken(jsonPath);
        return token switch
        {
            null => null,
            JValue { Type: JTokenType.Null } => null,
            JValue value => valueConverter.ConvertValue(dataType, value.ToString(CultureInfo.InvariantCulture)),
            _ => valueConverter.ConvertValue(dataType, token.ToString(Formatting.None)),
        };
    }

    private static NotSupportedException RequestShapeUnknown(RestEndpointType endpointType)
        => new($"The request of the {endpointType} rest endpoint is not known to this version.");
}
