/*
 * Describes what a warehouse supports: unpivot, the column aggregation types, a judge for primary
 * key data types, the maximum table name length and an optional limit on nested view depth.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.Warehouse;

public interface IWarehouseCapabilities
{
    bool SupportsUnpivot { get; }
    IEnumerable<ColumnAggregationType> SupportedColumnAggregationTypes { get; }
    IPrimaryKeyDataTypeJudge SupportedPrimaryKeyDataTypeJudge { get; }
    int MaxTableNameLength { get; }
    uint? MaxNestedViewDepth { get; }
}
