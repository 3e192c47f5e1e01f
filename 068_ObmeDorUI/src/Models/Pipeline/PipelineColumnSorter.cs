/*
 * Orders a pipeline's columns for display by grouping each column under its master column. Each
 * Sort overload builds a MasterColumnManager from the columns, analytics and keys, then pairs
 * every column with its master id. The result is ordered by five keys: whether the master is the
 * primary key, the master's name, the master id, whether the column is a follower, and the
 * column's own name. The two overloads are identical except that one reads an IPipeline and the
 * other an IPipelineState.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Step;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.Pipeline;

[SingleInstance(As = new[] { typeof(IPipelineColumnSorter) })]
internal class PipelineColumnSorter : IPipelineColumnSorter
{
    // The sort is deferred, so the ordering runs when the result is enumerated. Worked example:
    // with primary key K, follower X whose master is K, and standalone columns B and A, the result
    // is K, X, A, B. K and X share the primary-key group, and K precedes X because it is not a
    // follower.
    public IEnumerable<ColumnWithMasterId> Sort(ObmeDor.Core.DomainModel.Pipelines.IPipeline pipeline, IReadOnlyList<ObmeDor.Core.Relational.IColumn> columns)
    {
        var keyManager = new MasterColumnManager(columns, pipeline.Analytics, pipeline.Keys);
        return columns.Select(c => new ColumnWithMasterId(c, keyManager.GetMasterId(c.Id)))
                      .OrderBy(c => IsMasterPrimaryKey(c, pipeline))
                      .ThenBy(c => GetMasterName(c, columns)?.Value, StringComparer.OrdinalIgnoreCase)
                      .ThenBy(c => c.MasterId)
                      .ThenBy(IsFollower)
                      .ThenBy(c => c.Column.Name.Display.Value, StringComparer.OrdinalIgnoreCase);
    }
    public IEnumerable<ColumnWithMasterId> Sort(IPipelineState pipeline, IReadOnlyList<IColumn> columns)
    {
        var keyManager = new MasterColumnManager(columns, pipeline.Analytics, pipeline.Keys);
        return columns.Select(c => new ColumnWithMasterId(c, keyManager.GetMasterId(c.Id)))
                      .OrderBy(c => IsMasterPrimaryKey(c, pipeline))
                      .ThenBy(c => GetMasterName(c, columns)?.Value, StringComparer.OrdinalIgnoreCase)
                      .ThenBy(c => c.MasterId)
                      .ThenBy(IsFollower)
                      .ThenBy(c => c.Column.Name.Display.Value, StringComparer.OrdinalIgnoreCase);
    }

    // The result is false when the master is the primary key, so the OrderBy places those columns
    // first.
    private static bool IsMasterPrimaryKey(ColumnWithMasterId column, IPipeline pipeline)
    {
        return column.MasterId != pipeline.Analytics.PrimaryKeyColumnId;
    }
    private static bool IsMasterPrimaryKey(ColumnWithMasterId column, IPipelineState state)
    {
        return column.MasterId != state.Analytics.PrimaryKeyColumnId;
    }

    // Finds the master by a linear search of the columns, and its display name becomes a secondary
    // sort key.
    private static DisplayName GetMasterName(ColumnWithMasterId column, IReadOnlyList<IColumn> columns)
    {
        return columns.FirstOrDefault(c => c.Id == column.MasterId).Safe(c => c.Name.Display);
    }

    // A column is a follower when its master is a different column, so masters sort ahead of their
    // followers.
    private static bool IsFollower(ColumnWithMasterId column)
    {
        return column.MasterId != column.Column.Id;
    }
}
