using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Particular queries, like a source data source select
/// or warehouse query, need a validation message
/// when things go wrong and we won't advance beyond
/// those to other data transformation steps until they
/// are corrected - we instead display this message to
/// the user instead.
///
/// We do a weird hack for the filter and sample settings to update the last query
/// they ran if they don't update the query (because we need a query to run in
/// order to generate metadata about how it applies to the loader), so we need
/// to clear the validation message in those situations, thus this interface
/// to represent a loader that has a set / clearable validation message.
/// </summary>
public interface IFromQueryLoader : ILoaderWithUpdatableSourceSchema
{
    /// <summary>
    /// The validation message associated with refreshing the source schema.
    /// </summary>
    String? ValidationMessage { get; set; }
}
