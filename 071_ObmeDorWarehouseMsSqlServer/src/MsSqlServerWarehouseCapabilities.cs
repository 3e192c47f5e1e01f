/*
 * Reports fixed SQL Server warehouse features and limits to callers. The aggregation list and the
 * key judge are built anew on each access. The other values are constants.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlServerWarehouseCapabilities : IWarehouseCapabilities
    {
        public static readonly int SqlServerMaxTableNameLength = 128;

        public bool SupportsUnpivot => true;

        public IEnumerable<ColumnAggregationType> SupportedColumnAggregationTypes => new[]
        {
            ColumnAggregationType.Min,
            ColumnAggregationType.Max,
            ColumnAggregationType.First,
            ColumnAggregationType.Sum
        };

        /// <summary>
        /// The judge holds only constants, so a new instance per access behaves the same as a
        /// shared one.
        /// </summary>
        public IPrimaryKeyDataTypeJudge SupportedPrimaryKeyDataTypeJudge => new MsSqlServerPrimaryKeyDataTypeJudge();
        /// <summary>
        /// Taken from the public static field so that code without an instance can read the same
        /// limit.
        /// </summary>
        public int MaxTableNameLength => SqlServerMaxTableNameLength;
        public uint? MaxNestedViewDepth => 32;
    }
}
