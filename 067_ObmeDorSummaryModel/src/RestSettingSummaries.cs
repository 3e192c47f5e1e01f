/*
 * Each record summarizes one kind of REST endpoint step behind the common
 * IRestSettingsConfigurationSummary: the input column or prompt it sends, and the output columns,
 * as RestOutputColumnSummary, that it fills. The custom kind instead lists its URL, query
 * parameters, headers and one ResponseConfigurationSummary per output column.
 */
using System.Collections.Generic;

namespace ObmeDor.SummaryModel
{
    // Summaries of the REST step configurations, built by 048's RestTransformSummaryProvider.

    public record GeocodingConfigurationSummary(string LocationInputColumn, RestOutputColumnSummary LatitudeOutput, RestOutputColumnSummary LongitudeOutput)
        : IRestSettingsConfigurationSummary;

    public record SentimentAnalysisConfigurationSummary(
        string TextInputColumn,
        RestOutputColumnSummary PositiveOutput,
        RestOutputColumnSummary NeutralOutput,
        RestOutputColumnSummary NegativeOutput,
        RestOutputColumnSummary SentimentOutput)
        : IRestSettingsConfigurationSummary;

    public record PIIDetectionConfigurationSummary(string TextInputColumn, RestOutputColumnSummary HasPIIOutput, RestOutputColumnSummary RedactedOutput)
        : IRestSettingsConfigurationSummary;

    /// <summary>
    /// Entity recognition can fill any number of output columns, hence a list.
    /// </summary>
    public record EntityRecognitionConfigurationSummary(string TextInputColumn, IReadOnlyList<RestOutputColumnSummary> Entities)
        : IRestSettingsConfigurationSummary;

    public record OpenAISimpleQuerySummary(string Question, string ParameterColumn, string OutputDataType, RestOutputColumnSummary ResponseOutput)
        : IRestSettingsConfigurationSummary;

    /// <summary>
    /// Unlike the simple query, the advanced one takes a system prompt and several parameter
    /// columns.
    /// </summary>
    public record OpenAIAdvancedQuerySummary(string SystemPrompt, string Query, IReadOnlyList<string> ParameterColumns, RestOutputColumnSummary ResponseOutput)
        : IRestSettingsConfigurationSummary;

    public record CustomConfigurationSummary(
        string Url,
        IReadOnlyList<CustomQueryParameterSummary> QueryParameters,
        IReadOnlyList<CustomHeaderSummary> Headers,
        IReadOnlyList<ResponseConfigurationSummary> ResponseOutputColumns)
        : IRestSettingsConfigurationSummary;

    /// <summary>A query parameter: a literal value or an input column, the other one null.</summary>
    public record CustomQueryParameterSummary(string Key, string Literal, string Column);

    public record CustomHeaderSummary(string Key, string Value);

    /// <summary>
    /// JsonPath picks the response value for the output column, and DataType gives its type.
    /// </summary>
    public record ResponseConfigurationSummary(RestOutputColumnSummary Output, string JsonPath, string DataType);
}
