/*
 * Upgrades a warehouse from V2016P0R02 by rebuilding
 * Staging.Pelvazo_PipelinePublishedStagingTables so that each staging pair and each preview
 * staging pair gets a last-migration-time column. It first reads every existing row into memory,
 * then creates a temporary table with the new layout. Next it copies the rows across with one
 * INSERT each, stamping the new columns with the database server's current UTC time. Finally
 * ReplaceTable puts the temporary table under the original id. The old and new layouts are
 * described by nested static classes, and only their column names and data types drive the copy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Serilog;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R03
{
    /// <inheritdoc />
    public class FromV2016P0R02PublishTablesRepositoryTimestampUpgrader : IWarehouseUpgrader
    {
        /// <inheritdoc />
        public System.Version FromVersion => WarehouseVersion.V2016P0R02;

        /// <inheritdoc />
        public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
        {
            // This read has to come before ReplaceTable, which overwrites the table being read.
            // GetExistingPublishedTables holds the rows in an array, so they stay usable
            // afterwards.
            var existingPublishedTables = GetExistingPublishedTables(executorContext.WarehouseCommandExecutor);

            var tempPublishedTablesRepositoryTableId = new NamedTableId("Staging", "Pelvazo_TempPipelinePublishedStagingTablesForUpgrade");

            // The temporary table gets the new nine-column layout: PipelineId, DataSourceId and
            // SourceTableId, followed by six string property columns.
            executorContext.WarehouseCommandExecutor.CreateOrRecreateTable(tempPublishedTablesRepositoryTableId, NewV2016P0R03PipelinePublishedStagingTablesRepositorySchema.TableSchema, logger, CancellationToken.None);


            // Populate table with data from Pelvazo_PipelinePublishedStagingTables
            PopulateTable(executorContext, existingPublishedTables, tempPublishedTablesRepositoryTableId, logger);


            // Drop and then rename temp table
            executorContext.WarehouseCommandExecutor.ReplaceTable(NewV2016P0R03PipelinePublishedStagingTablesRepositorySchema.TableId, tempPublishedTablesRepositoryTableId, logger);
        }

        /// <summary>
        /// Looks up the column positions once, reads one timestamp, then issues one INSERT per
        /// source row in row order. An empty source table produces no inserts, so the replacement
        /// table starts empty.
        /// </summary>
        private static void PopulateTable(IWarehouseUpgraderContext executorContext, IDataTable existingPublishedTables, ITableId tempTableId, ILogger logger)
        {
            // Ordinals are resolved by column name from the result's own schema. The copy
            // therefore does not depend on the order in which the old table returns its columns.
            var pipelineIdOrdinal = existingPublishedTables.Schema.Ordinal(OldV2016P0R02PipelineDataSupplierRepositorySchema.PipelineIdColumn);
            var dataSourceIdOrdinal = existingPublishedTables.Schema.Ordinal(OldV2016P0R02PipelineDataSupplierRepositorySchema.DataSourceIdColumn);
            var sourceTableIdOrdinal = existingPublishedTables.Schema.Ordinal(OldV2016P0R02PipelineDataSupplierRepositorySchema.SourceTableIdColumn);
            var stagingSchemaOrdinal = existingPublishedTables.Schema.Ordinal(OldV2016P0R02PipelinePublishedStagingTablesRepositorySchema.StagingSchemaColumnName);
            var stagingTableOrdinal = existingPublishedTables.Schema.Ordinal(OldV2016P0R02PipelinePublishedStagingTablesRepositorySchema.StagingTableColumnName);
            var previewStagingSchemaOrdinal = existingPublishedTables.Schema.Ordinal(OldV2016P0R02PipelinePublishedStagingTablesRepositorySchema.PreviewStagingSchemaColumnName);
            var previewStagingTableOrdinal = existingPublishedTables.Schema.Ordinal(OldV2016P0R02PipelinePublishedStagingTablesRepositorySchema.PreviewStagingTableColumnName);

            // The server clock is read only once, so every copied row carries the same migration
            // time, taken as UTC on the database server rather than on the machine running the
            // upgrade.
            var lastMigrationTimestamp = executorContext.DatabaseQueryExecutor.ExecuteScalar<DateTime>("SELECT GETUTCDATE()", logger, CancellationToken.None);
            // The new timestamp columns are 4000-character string columns, so the time is stored
            // as text rather than as a date type.
            var lastMigrationTimestampAsString = ConvertDateTimeToString(lastMigrationTimestamp);

            existingPublishedTables.Rows.ForEach(row =>
            {
                // Extract values
                var pipelineId = row[pipelineIdOrdinal];
                var dataSourceId = row[dataSourceIdOrdinal];
                var sourceTableId = row[sourceTableIdOrdinal];
                var stagingSchema = row[stagingSchemaOrdinal];
                var stagingTable = row[stagingTableOrdinal];
                var previewStagingSchema = row[previewStagingSchemaOrdinal];
                var previewStagingTable = row[previewStagingTableOrdinal];

                // Insert into temp table
                var insertQuery = new QInsert(tempTableId);

                // The identifiers are written with the new layout's types: PipelineId and
                // DataSourceId as Guid strings, and SourceTableId as a 4000-character string.
                insertQuery.AddColumnValuePair(new QColumn(NewV2016P0R03PipelineDataSupplierRepositorySchema.PipelineIdColumn), new QLiteral(NewV2016P0R03PipelineDataSupplierRepositorySchema.PipelineIdDataType, pipelineId));
                insertQuery.AddColumnValuePair(new QColumn(NewV2016P0R03PipelineDataSupplierRepositorySchema.DataSourceIdColumn), new QLiteral(NewV2016P0R03PipelineDataSupplierRepositorySchema.DataSourceIdDataType, dataSourceId));
                insertQuery.AddColumnValuePair(new QColumn(NewV2016P0R03PipelineDataSupplierRepositorySchema.SourceTableIdColumn), new QLiteral(NewV2016P0R03PipelineDataSupplierRepositorySchema.SourceTableIdColumnDataType, sourceTableId));

                // The staging schema, staging table and staging timestamp are written together,
                // and only when both name values are non-null. For example, a row with a schema
                // name but a null table name loses the schema name as well. All three columns are
                // then left out of the INSERT.
                if (stagingSchema != null && stagingTable != null)
                {
                    // The staging names and the timestamp all use the shared 4000-character string
                    // type from the new layout.
                    insertQuery.AddColumnValuePair(new QColumn(NewV2016P0R03PipelinePublishedStagingTablesRepositorySchema.StagingSchemaColumnName), new QLiteral(NewV2016P0R03PipelineDataSupplierRepositorySchema.PropertyValueDataType, stagingSchema));
                    insertQuery.AddColumnValuePair(new QColumn(NewV2016P0R03PipelinePublishedStagingTablesRepositorySchema.StagingTableColumnName), new QLiteral(NewV2016P0R03PipelineDataSupplierRepositorySchema.PropertyValueDataType, stagingTable));
                    insertQuery.AddColumnValuePair(new QColumn(NewV2016P0R03PipelinePublishedStagingTablesRepositorySchema.StagingLastMigrationTime), new QLiteral(NewV2016P0R03PipelineDataSupplierRepositorySchema.PropertyValueDataType, lastMigrationTimestampAsString));
                }

                // The preview pair is checked separately from the staging pair. A row can
                // therefore end up with a staging timestamp, a preview timestamp, both, or
                // neither.
                if (previewStagingSchema != null && previewStagingTable != null)
                {
                    insertQuery.AddColumnValuePair(new QColumn(NewV2016P0R03PipelinePublishedStagingTablesRepositorySchema.PreviewStagingSchemaColumnName), new QLiteral(NewV2016P0R03PipelineDataSupplierRepositorySchema.PropertyValueDataType, previewStagingSchema));
                    insertQuery.AddColumnValuePair(new QColumn(NewV2016P0R03PipelinePublishedStagingTablesRepositorySchema.PreviewStagingTableColumnName), new QLiteral(NewV2016P0R03PipelineDataSupplierRepositorySchema.PropertyValueDataType, previewStagingTable));
                    insertQuery.AddColumnValuePair(new QColumn(NewV2016P0R03PipelinePublishedStagingTablesRepositorySchema.PreviewStagingLastMigrationTime), new QLiteral(NewV2016P0R03PipelineDataSupplierRepositorySchema.PropertyValueDataType, lastMigrationTimestampAsString));
                }

                // Each row is a separate statement run straight away, inside the ForEach callback.
                executorContext.WarehouseCommandExecutor.ExecuteNonQuery(insertQuery, CancellationToken.None);
            });
        }

        /// <summary>
        /// The round-trip "O" format writes the full date and time with seven fractional-second
        /// digits. InvariantCulture keeps the text the same whatever the culture settings of the
        /// machine running the upgrade.
        /// </summary>
        private static string ConvertDateTimeToString(DateTime dateTime)
        {
            return dateTime.ToString("O", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A plain select with no columns added returns every row of the old table. ToArray
        /// materialises the rows so that later steps can use them after the table has been
        /// replaced.
        /// </summary>
        private static IDataTable GetExistingPublishedTables(IWarehouseCommandExecutor executor)
        {
            var allTablesInOrderOfStaging = executor.ExecuteTableQuery(new QSelect(OldV2016P0R02PipelinePublishedStagingTablesRepositorySchema.TableId), CancellationToken.None);
            return new DataTable(allTablesInOrderOfStaging.Schema, allTablesInOrderOfStaging.Rows.ToArray());
        }

        
        /// <summary>
        /// Describes the old layout's identifier columns. PopulateTable uses their names to find
        /// ordinals in the rows it reads.
        /// </summary>
        private static class OldV2016P0R02PipelineDataSupplierRepositorySchema
        {
            private const int PropertyMaxLength = 4000; // max in MssSQL 2016

            public static string PipelineIdColumn => "PipelineId";
            public static string DataSourceIdColumn => "DataSourceId";
            public static string SourceTableIdColumn => "SourceTableId";

            private static SqlDataType PipelineIdDataType => SqlStringDataType.Guid;

            private static SqlDataType DataSourceIdDataType => SqlStringDataType.Guid;

            private static SqlDataType PropertyValueDataType => new SqlStringDataType(PropertyMaxLength);

            private static SqlDataType SourceTableIdColumnDataType => PropertyValueDataType;

            public static WarehouseTableSchema GenerateTableSchema(IEnumerable<string> propertyNames)
            {
                var columns = new List<WarehouseTableColumn>
                {
                    new WarehouseTableColumn(PipelineIdColumn, PipelineIdDataType, false, false, default, default),
                    new WarehouseTableColumn(DataSourceIdColumn, DataSourceIdDataType, false, false, default, default),
                    new WarehouseTableColumn(SourceTableIdColumn, SourceTableIdColumnDataType, false, false, default, default),
                };

                columns.AddRange(propertyNames.Select(p => new WarehouseTableColumn(p, PropertyValueDataType)));

                return new WarehouseTableSchema(columns);
            }
        }

        /// <summary>
        /// Names the original table and its four staging property columns as they were before this
        /// upgrade.
        /// </summary>
        private static class OldV2016P0R02PipelinePublishedStagingTablesRepositorySchema
        {
            public static NamedTableId TableId => new NamedTableId("Staging", "Pelvazo_PipelinePublishedStagingTables");

            public static String StagingSchemaColumnName => "StagingSchemaName";
            public static String StagingTableColumnName => "StagingTableName";

            public static String PreviewStagingSchemaColumnName => "PreviewStagingSchemaName";
            public static String PreviewStagingTableColumnName => "PreviewStagingTableName";
            
            public static WarehouseTableSchema TableSchema
            {
                get
                {
                    return
                        OldV2016P0R02PipelineDataSupplierRepositorySchema.GenerateTableSchema(new[]
                        { StagingSchemaColumnName, StagingTableColumnName, PreviewStagingSchemaColumnName, PreviewStagingTableColumnName }
                    );
                }
            }
        }

        /// <summary>
        /// Describes the new layout's identifier columns and types. PopulateTable reuses these
        /// types as QLiteral types, so the inserted values match the columns of the temporary
        /// table.
        /// </summary>
        private static class NewV2016P0R03PipelineDataSupplierRepositorySchema
        {
            public const String PipelineIdColumn = "PipelineId";
            public const String DataSourceIdColumn = "DataSourceId";
            public const String SourceTableIdColumn = "SourceTableId";

            private const int PropertyMaxLength = 4000; // max in MssSQL 2016

            public static WarehouseTableSchema GenerateTableSchema(IEnumerable<string> propertyNames)
            {
                var columns = new List<WarehouseTableColumn>
                {
                    new WarehouseTableColumn(PipelineIdColumn, PipelineIdDataType, false, false, default, default),
                    new WarehouseTableColumn(DataSourceIdColumn, DataSourceIdDataType, false, false, default, default),
                    new WarehouseTableColumn(SourceTableIdColumn, SourceTableIdColumnDataType, false, false, default, default),
                };

                columns.AddRange(propertyNames.Select(p => new WarehouseTableColumn(p, PropertyValueDataType)));

                return new WarehouseTableSchema(columns);
            }

            /// <summary>
            /// Static field initialisers run in textual order. SourceTableIdColumnDataType must
            /// therefore stay below PropertyValueDataType, or it would read null.
            /// </summary>
            public static readonly SqlDataType PipelineIdDataType = SqlStringDataType.Guid;
            public static readonly SqlDataType DataSourceIdDataType = SqlStringDataType.Guid;
            public static readonly SqlDataType PropertyValueDataType = new SqlStringDataType(PropertyMaxLength);
            /// <summary>
            /// This field holds the same instance as PropertyValueDataType, not a separate
            /// 4000-character type.
            /// </summary>
            public static readonly SqlDataType SourceTableIdColumnDataType = PropertyValueDataType;
        }

        private static class NewV2016P0R03PipelinePublishedStagingTablesRepositorySchema
        {
            /// <summary>
            /// This is the same table name as the old layout's id, so ReplaceTable puts the rebuilt
            /// table back under the name that readers already use.
            /// </summary>
            public static NamedTableId TableId => new NamedTableId("Staging", "Pelvazo_PipelinePublishedStagingTables");

            public static String StagingSchemaColumnName => "StagingSchemaName";
            public static String StagingTableColumnName => "StagingTableName";
            public static String StagingLastMigrationTime => "StagingLastMigrationTime";

            public static String PreviewStagingSchemaColumnName => "PreviewStagingSchemaName";
            public static String PreviewStagingTableColumnName => "PreviewStagingTableName";
            public static String PreviewStagingLastMigrationTime => "PreviewStagingLastMigrationTime";

            /// <summary>
            /// There are six property columns, and each last-migration-time column follows directly
            /// after its schema and table pair.
            /// </summary>
            public static WarehouseTableSchema TableSchema
            {
                get
                {
                    return 
                        NewV2016P0R03PipelineDataSupplierRepositorySchema.GenerateTableSchema(new []
                        {StagingSchemaColumnName, StagingTableColumnName, StagingLastMigrationTime, PreviewStagingSchemaColumnName, PreviewStagingTableColumnName, PreviewStagingLastMigrationTime}
                        );
                }
            }
        }
    }
}
