using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

/// <summary>
///   Provides column information about <see cref="RestSettings" /> and <see cref="RestOutputDefinition" />, mapping the corresponding definition to
///   a <see cref="IColumn" />
/// </summary>
public interface IRestColumnsProvider
{
    /// <summary>
    /// Throws when the input has no mapping or its column does not resolve in the schema.
    /// </summary>
    IColumn GetMappedSourceColumn(RestInputDefinition definition, RestSettings restSettings, IPipelineTableSchema schema);

    /// <summary>
    /// Throws when the output definition has no mapping in the settings.
    /// </summary>
    RestOutputColumnConfiguration GetCreatedOutputColumn(RestOutputDefinition definition, RestSettings restSettings);

    IEnumerable<RestOutputColumnConfiguration> GetAllCreatedOutputColumns(RestSettings restSettings);
}
