namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Particular loaders require that they run a query (from source or warehouse),
/// in order to update the source schema, which may be out of date at times
/// until we request it to be updated.
///
/// When the loader's source schema is out of date, the IsSourceSchemaFresh
/// will return false;
/// </summary>
public interface ILoaderWithUpdatableSourceSchema : ILoader
{
    /// <summary>
    /// False until the schema has been refreshed after a change such as a new query.
    /// </summary>
    bool IsSourceSchemaFresh { get; }
}
