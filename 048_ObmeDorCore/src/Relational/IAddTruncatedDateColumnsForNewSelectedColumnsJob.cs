using System.Collections.Generic;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.Relational;

/// <summary>
/// The job that adds truncated date columns for the columns newly selected in a pipeline's loader (what its factory
/// returns and the modeller's new-selected-columns job runs and shows).
/// </summary>
public interface IAddTruncatedDateColumnsForNewSelectedColumnsJob : IJob, IAddedTruncatedDateColumnsProvider
{
    IReadOnlyList<ColumnId> AddedTruncatedDateColumns { get; }
}
