/*
 * Resolves REST step columns by delegating to the geocoding, sentiment analysis and OpenAI column
 * providers through RestSettings.MatchConfiguration, then searching the returned mappings for the
 * requested input or output definition. Input columns are resolved against a table schema, and a
 * missing one raises RestUnresolvedInputColumnException.
 */
using Autofac.AttributeExtensions;

using JetBrains.Annotations;

using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

/// <summary>
///   Provides the columns for <see cref="RestSettings" /> and <see cref="RestOutputDefinition" />, i.e. how an input or output definition maps to a
///   <see cref="ObmeDor.Core.Relational.IColumn" />
/// </summary>
[SingleInstance]
public class RestColumnsProvider : IRestColumnsProvider
{
    readonly GeocodingColumnsProvider geocodingColumnsProvider;
    readonly SentimentAnalysisColumnsProvider sentimentAnalysisColumnsProvider;
    readonly OpenAIColumnsProvider openAIColumnsProvider;

    public RestColumnsProvider(
        GeocodingColumnsProvider geocodingColumnsProvider,
        SentimentAnalysisColumnsProvider sentimentAnalysisColumnsProvider,
        OpenAIColumnsProvider openAiColumnsProvider)
    {
        this.geocodingColumnsProvider = geocodingColumnsProvider;
        this.sentimentAnalysisColumnsProvider = sentimentAnalysisColumnsProvider;
        openAIColumnsProvider = openAiColumnsProvider;
    }

    /// <summary>
    /// The column is null, and so the exception is thrown, when no mapping matches the definition,
    /// when the matching mapping has no column, or when Resolve finds nothing in the schema.
    /// </summary>
    public Relational.IColumn GetMappedSourceColumn(RestInputDefinition definition, RestSettings restSettings, IPipelineTableSchema schema)
    {
        var column = GetMappedSourceColumns(restSettings)
            .FirstOrDefault(mapping => mapping.Input == definition)?
            .Column?
            .Resolve(schema);

        if (column == null)
        {
            throw new RestUnresolvedInputColumnException(definition);
        }

        return column;
    }

    /// <summary>
    /// Uses First, so a definition with no output mapping throws InvalidOperationException instead
    /// of returning null.
    /// </summary>
    public RestOutputColumnConfiguration GetCreatedOutputColumn(RestOutputDefinition definition, RestSettings restSettings) => GetMappedOutputColumns(restSettings).First(mapping => mapping.Output == definition).Column;

    /// <summary>
    /// Fetches the mapping list once per call, while the projection to columns is deferred until
    /// enumeration.
    /// </summary>
    public IEnumerable<RestOutputColumnConfiguration> GetAllCreatedOutputColumns(RestSettings restSettings) => GetMappedOutputColumns(restSettings).Select(output => output.Column);

    /// <summary>
    /// MatchConfiguration receives one lookup per provider, in geocoding, sentiment, OpenAI order,
    /// and its result is returned as is.
    /// </summary>
    IReadOnlyList<RestInputMapping> GetMappedSourceColumns(RestSettings restSettings) =>
        restSettings.MatchConfiguration(
            geocodingColumnsProvider.GetMappedSourceColumns,
            sentimentAnalysisColumnsProvider.GetMappedSourceColumns,
            openAIColumnsProvider.GetMappedSourceColumns);

    IReadOnlyList<RestOutputMapping> GetMappedOutputColumns(RestSettings restSettings) =>
        restSettings.MatchConfiguration(
            geocodingColumnsProvider.GetMappedOutputColumns,
            sentimentAnalysisColumnsProvider.GetMappedOutputColumns,
            openAIColumnsProvider.GetMappedOutputColumns);
}
