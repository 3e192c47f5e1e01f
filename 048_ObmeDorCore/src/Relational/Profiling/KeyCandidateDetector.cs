/*
 * Filters columns down to those worth checking as key candidates, and bundles the settings used
 * for key detection. A column passes only if it is not a warehouse modified-time or created-time
 * column and its data type object is an instance of one of the accepted types. The default options
 * accept string, integer and date-time types with a minimum of one row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.Relational.Profiling;

/// <summary>
/// Class that provides key detection logic.
/// </summary>
public class KeyCandidateDetector(IEnumerable<Type> acceptableDataTypes) : IKeyCandidateDetector
{
    private IEnumerable<Type> _acceptableDataTypes = acceptableDataTypes;

    /// <summary>
    /// Picks columns that are candidates for keys in the relationship.
    /// </summary>
    public IEnumerable<IColumn> DetectCandidates(IEnumerable<IColumn> columns)
    {
        // Where is deferred, so the filter runs again each time the result is enumerated.
        return columns.Where(ShouldCheckForKeyCandidacy);
    }

    private bool ShouldCheckForKeyCandidacy(IColumn column)
    {
        // IsInstanceOfType also accepts subclasses of a listed type. With an empty list, Any is
        // false and every column is rejected.
        return !WarehouseIncrementalLoadSchema.IsWarehouseModifiedTimeColumn(column) &&
               !WarehouseIncrementalLoadSchema.IsWarehouseCreatedTimeColumn(column) &&
               _acceptableDataTypes.Any(t => t.IsInstanceOfType(column.DataType));
    }
}

/// <summary>
/// Container to keep <see cref="KeyCandidateDetector"/> options in one place.
/// </summary>
public class KeyDetectionOptions
{
    public KeyDetectionOptions(IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines, IReadOnlyList<Type> dataTypesToDetect, uint minRows)
    {
        MinRows = minRows;
        DataTypesToDetect = dataTypesToDetect;
        Pipelines = pipelines;
    }

    public uint MinRows { get; private set; }
    public IEnumerable<Type> DataTypesToDetect { get; private set; }
    public IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> Pipelines { get; private set; }

    public static KeyDetectionOptions CreateDefault(IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines)
    {
        return new KeyDetectionOptions(pipelines, new[] { typeof(StringDataType), typeof(IntegerDataType), typeof(DateTimeDataType) }, minRows: 1);
    }
}
