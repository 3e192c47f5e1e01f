using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Object that returns a loader's system columns, which is used in
/// a lot of contexts where we need to know system columns (all columns we need
/// to be careful when doing a "select *" query against the source table,
/// because the system columns don't always exist and when they don't
/// an error is generated, as they do not exist on original inputs).
/// </summary>
public interface ILoaderSystemColumnsProvider
{
    /// <summary>
    /// Returns a new set on each call, so callers may change it.
    /// </summary>
    HashSet<ColumnId> GetSystemColumns(ILoader loader);
}
