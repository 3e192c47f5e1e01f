/*
 * Creates the WarehouseProcessTimestamps table through the warehouse command executor rather than
 * raw SQL when upgrading from V2019P6. The nested static class supplies the table's id and schema.
 * GenerateTableSchema puts the Schema and Table columns first and appends LastProcessTime and
 * IncrementalLoadType after them, giving four columns in that order. Each read of TableId or
 * TableSchema builds new objects.
 */
using System;
using System.Collections.Generic;
using Serilog;
using ObmeDor.Core.Experimental;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Utilities;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P7
{
    public class FromV2019P6WarehouseProcessTimestampsTableUpgrader : IWarehouseUpgrader
    {
        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            executorContext.WarehouseCommandExecutor.CreateTable(InitialWarehouseProcessTimestampsSchema.TableId, InitialWarehouseProcessTimestampsSchema.TableSchema, logger, default);
        }

        public Version FromVersion => WarehouseVersion.V2019P6;

        private static class InitialWarehouseProcessTimestampsSchema
        {
            /// <summary>
            /// This 200-character limit is used for both the Schema and Table string columns.
            /// </summary>
            private const int PipelineNameMaxLength = 200;

            public static PelvazoTableId TableId => new PelvazoTableId("WarehouseProcessTimestamps");
            private static string LastProcessTimeColumn => "LastProcessTime";
            private static string IncrementalLoadTypeColumn => "IncrementalLoadType";

            private static string TableNameColumn => "Table";
            private static string SchemaNameColumn => "Schema";

            public static WarehouseTableSchema TableSchema => GenerateTableSchema(new[]
                                                                                  {
                                                                                      new WarehouseTableColumn(LastProcessTimeColumn, SqlDateTimeDataType.Utc, false, true, null, null),
                                                                                      new WarehouseTableColumn(IncrementalLoadTypeColumn, SqlStringDataType.Default, false, false, null, Collation.BinarySort),
                                                                                  });

            private static WarehouseTableSchema GenerateTableSchema(IEnumerable<WarehouseTableColumn> propertyColumns)
            {
                // Schema and Table are placed first so that they lead the column list. Both use
                // the binary sort collation.
                var columns = new List<WarehouseTableColumn>
                              {
                                  new WarehouseTableColumn(SchemaNameColumn, new SqlStringDataType(PipelineNameMaxLength), true, false, null, Collation.BinarySort),
                                  new WarehouseTableColumn(TableNameColumn, new SqlStringDataType(PipelineNameMaxLength), true, false, null, Collation.BinarySort)
                              };

                columns.AddRange(propertyColumns);

                // The list is converted to a read-only list before it is passed to the schema.
                return new WarehouseTableSchema(columns.ToReadOnlyList());
            }
        }
    }
}
