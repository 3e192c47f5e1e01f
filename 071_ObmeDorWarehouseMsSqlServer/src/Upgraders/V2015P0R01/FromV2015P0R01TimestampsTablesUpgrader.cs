#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using Serilog;

#endregion

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2015P0R01;

/// <summary>
///   An upgrader for upgrading from the V2015P0R01 version of the warehouse.
/// </summary>
public class FromV2015P0R01TimestampsTablesUpgrader : IWarehouseUpgrader
{
    /// <summary>
    ///   Upgrade the Warehouse from V2015P0R01 version of the warehouse.
    /// </summary>
    /// <param name="executorContext">The warehouse upgrader context to use for upgrading the warehouse.</param>
    /// <param name="logger">The logger where errors & warnings & debug traces should be logged to.</param>
    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        // Both tables get the same column layout, so a change to the shared schema affects both.
        // "Recreate" means any rows already in these tables are not kept across this step.
        executorContext.WarehouseCommandExecutor.CreateOrRecreateTable(
            new NamedTableId("Staging", "Pelvazo_DataSourceTimestamps"),
            CurrentIncrementalLoadTimestampRepositorySchema.TableSchema,
            logger,
            CancellationToken.None);
        // This is the same schema as the data source table, so the two tables stay structurally
        // identical.
        executorContext.WarehouseCommandExecutor.CreateOrRecreateTable(
            new NamedTableId("Staging", "Pelvazo_WarehouseTimestamps"),
            CurrentIncrementalLoadTimestampRepositorySchema.TableSchema,
            logger,
            CancellationToken.None);
    }

    /// <summary>
    ///   Gets the version of the Warehouse that this upgrader supports upgrading from.
    /// </summary>
    public Version FromVersion { get; } = WarehouseVersion.V2015P0R01;

    // Note: keep in sync with TimestampRepositorySchema
    // ReSharper disable once InconsistentNaming
    private static class CurrentIncrementalLoadTimestampRepositorySchema
    {
        /// <summary>
        /// These column names must match TimestampRepositorySchema, or the loader will not find the
        /// columns this step creates.
        /// </summary>
        private static string TimestampValueColumn => "Timestamp";
        private static string TimestampDataTypeColumn => "DataType";

        /// <summary>
        /// These come after the timestamp columns. The order of the list passed to
        /// GenerateTableSchema is the column order after Schema and Table.
        /// </summary>
        private static string DependencyHashColumn => "DependencyHash";
        private static string FullLoadMessageColumn => "FullLoadMessage";

        /// <summary>
        /// This builds a new schema on every access, so callers must not rely on getting the same
        /// instance back.
        /// </summary>
        public static WarehouseTableSchema TableSchema =>
            CurrentTableStateRepositorySchema.GenerateTableSchema(
            [
                TimestampValueColumn,
                TimestampDataTypeColumn,
                DependencyHashColumn,
                FullLoadMessageColumn
            ]);

        // Copy of ObmeDor.BI.TableProgress.TableStateRepositorySchema
        private static class CurrentTableStateRepositorySchema
        {
            /// <summary>
            /// Schema and Table share this length. Names longer than 200 characters will not fit in
            /// either key column.
            /// </summary>
            private const int PipelineNameMaxLength = 200; // PipelineName

            private static string SchemaColumn => "Schema";
            private static string TableColumn => "Table";

            /// <summary>
            /// Every property column is a 500-character string. Values are stored as text whatever
            /// their logical type.
            /// </summary>
            private static SqlDataType PropertyValueDataType => new SqlStringDataType(500);

            public static WarehouseTableSchema GenerateTableSchema(IEnumerable<string> propertyNames)
            {
                // Schema and Table always come first and are the two columns built with explicit
                // false flags. Property columns use the constructor defaults.
                var columns = new List<WarehouseTableColumn>
                {
                    new(SchemaColumn, new SqlStringDataType(PipelineNameMaxLength), false, false),
                    new(TableColumn, new SqlStringDataType(PipelineNameMaxLength), false, false)
                };
                // Duplicate property names are not filtered here, so each name passed in must be
                // unique.
                columns.AddRange(
                    propertyNames.Select(p => new WarehouseTableColumn(p, PropertyValueDataType)));

                return new WarehouseTableSchema(columns);
            }
        }
    }
}
