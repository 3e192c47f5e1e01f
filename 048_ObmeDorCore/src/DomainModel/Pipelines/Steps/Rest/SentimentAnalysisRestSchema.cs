/*
 * Fixed description of a sentiment-analysis REST call. It holds the action path, the batch size of
 * ten, and JSON path locators for the returned documents, ids and confidence scores. It also
 * defines the one text input and four outputs of the result table. The mapping methods pair each
 * of these columns with the column a user picked in SentimentAnalysisConfiguration. That record
 * also carries the service URL and subscription key.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

public static class SentimentAnalysisRestSchema
{
    public const string AnalyzeTextAction = "language/:analyze-text";
    public const int BatchSize = 10;
    /// <summary>
    /// This locator selects every entry of the results.documents array in a response.
    /// </summary>
    public const string BatchesLocator = "$.results.documents[*]";
    public const string IdLocator = "$.id";
    /// <summary>
    /// The three score outputs are numeric and the sentiment label is a default-length string.
    /// </summary>
    public const string PositiveResultPath = "$.confidenceScores.positive";
    public const string NeutralResultPath = "$.confidenceScores.neutral";
    public const string NegativeResultPath = "$.confidenceScores.negative";
    public const string SentimentResultPath = "$.sentiment";
    
    /// <summary>
    /// The text input uses the maximum string length so long text values fit.
    /// </summary>
    public static readonly RestResultInput TextInputColumn = new("text", StringDataType.Max);
    public static readonly RestResultOutput PositiveOutput = new("positive", new NumericDataType());
    public static readonly RestResultOutput NeutralOutput = new("neutral", new NumericDataType());
    public static readonly RestResultOutput NegativeOutput = new("negative", new NumericDataType());
    public static readonly RestResultOutput SentimentOutput = new("sentiment", StringDataType.Default);

    public static readonly IReadOnlyList<RestResultInput> Inputs = [ TextInputColumn ];

    public static readonly IReadOnlyList<RestResultOutput> Outputs =
        [
                PositiveOutput,
                NeutralOutput,
                NegativeOutput,
                SentimentOutput,
        ];

    /// <summary>
    /// TextInputColumn may be null in the configuration, for example straight after New(), and that
    /// null is passed into the mapping as is.
    /// </summary>
    public static IReadOnlyList<RestInputMapping> GetMappedInputs(SentimentAnalysisConfiguration configuration)
        => [ new(TextInputColumn, configuration.TextInputColumn) ];

    /// <summary>
    /// Mappings are listed in the same order as Outputs, pairing each schema output with its
    /// configured column.
    /// </summary>
    public static IReadOnlyList<RestOutputMapping> GetMappedOutputs(SentimentAnalysisConfiguration configuration)
        =>
        [
                new(PositiveOutput, configuration.PositiveOutputColumn),
                new(NeutralOutput, configuration.NeutralSentimentOutputColumn),
                new(NegativeOutput, configuration.NegativeSentimentOutputColumn),
                new(SentimentOutput, configuration.SentimentOutputColumn),
        ];
    
    /// <summary>
    /// Builds a new id on each access, always with the same fixed name.
    /// </summary>
    public static RestResultTableId SharedResultTable => new("SentimentAnalysis");
}

public record SentimentAnalysisConfiguration(
        ILocalColumnReference? TextInputColumn,
        RestOutputColumnConfiguration PositiveOutputColumn,
        RestOutputColumnConfiguration NeutralSentimentOutputColumn,
        RestOutputColumnConfiguration NegativeSentimentOutputColumn,
        RestOutputColumnConfiguration SentimentOutputColumn,
        string LanguageServiceUrl,
        string SubscriptionKey)
{
    /// <summary>
    /// Creates an unconfigured default: no text column, default output columns for the four
    /// outputs, and an empty URL and key.
    /// </summary>
    public static SentimentAnalysisConfiguration New()
        => new (
            null,
            RestOutputColumnConfiguration.Default(SentimentAnalysisRestSchema.PositiveOutput),
            RestOutputColumnConfiguration.Default(SentimentAnalysisRestSchema.NeutralOutput),
            RestOutputColumnConfiguration.Default(SentimentAnalysisRestSchema.NegativeOutput),
            RestOutputColumnConfiguration.Default(SentimentAnalysisRestSchema.SentimentOutput),
            string.Empty,
            string.Empty
        );
}
