namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Determines if a loader has custom source filters (so if you select
/// all rows, which generates a filter of all these rows rather than
/// no filter, the filter will be complex and and won't match the
/// source of the "no filter" clause state).
/// </summary>
public interface ILoaderHasCustomSourceFiltersJudge
{
    /// <summary>
    /// Works on state, so edits can be checked before they are committed.
    /// </summary>
    bool HasCustomSourceFilters(ILoaderState loader);
}
