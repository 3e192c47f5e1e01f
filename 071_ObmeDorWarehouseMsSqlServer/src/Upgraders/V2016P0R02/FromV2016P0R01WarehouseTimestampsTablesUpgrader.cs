/*
 * Upgrades a warehouse from version V2016P0R01 by handing the command executor the table id
 * Staging.Pelvazo_WarehouseTimestamps and a column layout for it. The layout comes from two nested
 * static classes. The inner one supplies two key columns, Schema and Table. The outer one adds
 * four string property columns: ModifiedTime, CreatedTime, DependencyHash and FullLoadMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using System.Threading;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R02
{
    /// <inheritdoc />
    public class FromV2016P0R01WarehouseTimestampsTablesUpgrader : IWarehouseUpgrader
    {
        /// <inheritdoc />
        public System.Version FromVersion => WarehouseVersion.V2016P0R01;

        /// <inheritdoc />
        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            // CancellationToken.None means nothing in this upgrader can cancel the table creation
            // once it starts.
            executorContext.WarehouseCommandExecutor.CreateOrRecreateTable(new NamedTableId("Staging", "Pelvazo_WarehouseTimestamps"), CurrentIncrementalLoadTimestampRepositorySchema.TableSchema, logger,
                CancellationToken.None);
        }


        private static class CurrentIncrementalLoadTimestampRepositorySchema
        {
            private static String ModifiedTimeColumn => "ModifiedTime";
            private static String CreatedTimeColumn => "CreatedTime";
            private static String DependencyHashColumn => "DependencyHash";
            private static String FullLoadMessageColumn => "FullLoadMessage";

            /// <summary>
            /// A new schema is built on every access, with six columns in order: Schema, Table,
            /// then the four property columns.
            /// </summary>
            public static WarehouseTableSchema TableSchema
            {
                get
                {
                    return
                        CurrentTableStateRepositorySchema.GenerateTableSchema(new[]
                            { ModifiedTimeColumn, CreatedTimeColumn, DependencyHashColumn , FullLoadMessageColumn}
                        );
                }
            }

            private static class CurrentTableStateRepositorySchema
            {
                private static String SchemaColumn => "Schema";
                private static String TableColumn => "Table";

                /// <summary>
                /// Schema and Table values are limited to 200 characters, and property values to
                /// 4000.
                /// </summary>
                private const int PipelineNameMaxLength = 200;
                private const int PropertyMaxLength = 4000;
                private static SqlDataType PropertyValueDataType => new SqlStringDataType(PropertyMaxLength);

                public static WarehouseTableSchema GenerateTableSchema(IEnumerable<string> propertyNames)
                {
                    // The two key columns use the full six-argument constructor. The property
                    // columns below use the two-argument overload, so their other settings are
                    // whatever that overload supplies.
                    var columns = new List<WarehouseTableColumn>
                    {
                        new WarehouseTableColumn(SchemaColumn, new SqlStringDataType(PipelineNameMaxLength), false, false, default, default),
                        new WarehouseTableColumn(TableColumn, new SqlStringDataType(PipelineNameMaxLength), false, false, default, default),
                    };

                    // AddRange enumerates the names once. Each column gets its own
                    // SqlStringDataType(4000), because the property creates a new instance per
                    // access. Duplicate names are not checked here.
                    columns.AddRange(propertyNames.Select(p => new WarehouseTableColumn(p, PropertyValueDataType)));

                    return new WarehouseTableSchema(columns);
                }
            }
        }
    }
}
