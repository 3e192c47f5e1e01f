/*
 * Immutable summary records for three kinds of published REST configuration share an empty marker
 * interface, so callers can hold any of them as one type.
 */
using System.Collections.Generic;

using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing
{
    #region interface

    /// <summary>
    /// With no members, readers must type-match on the concrete record to reach any field.
    /// </summary>
    public interface IPublishedRestConfigurationSummary
    {
    }

    /// <summary>
    /// Not a configuration summary: it does not implement the marker interface.
    /// </summary>
    internal record RecognizedEntitySummary(
        string Category,
        IReadOnlyList<string> NumericTags,
        IReadOnlyList<string> TemporalTags,
        IReadOnlyList<string> EventTags,
        IReadOnlyList<string> LocationTags);

    internal record OpenAIAdvancedConfigurationSummary(
        string SystemPrompt,
        string Query)
        : IPublishedRestConfigurationSummary;

    internal record OpenAISimpleConfigurationSummary(
        string Question,
        DataType BatchOutputDataType)
        : IPublishedRestConfigurationSummary;

    internal record CustomRestConfigurationSummary(
       string Url,
        IReadOnlyList<CustomRestQueryParametersSummary> QueryParameters,
        IReadOnlyList<CustomRestResponseSummary> Outputs)
        : IPublishedRestConfigurationSummary;

    #endregion
}
