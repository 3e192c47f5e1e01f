/*
 * Defines the HistoryTables warehouse table that the repository reads and writes: its id, the
 * column names, the SQL types and the full column list. PipelineId is the only key column, typed
 * as a Guid string. Schema and Table are non-null strings of length 200. Four more columns are
 * nullable, and the repository neither reads nor writes them. Every column uses binary sort
 * collation.
 */
using System;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using DataType = ObmeDor.Core.Relational.DataType;
using StringDataType = ObmeDor.Core.Relational.StringDataType;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables
{
    public static class PublishedHistoryTablesRepositorySchema
    {
        internal const string PipelineIdColumn = "PipelineId";
        internal const string SchemaColumn = "Schema";
        internal const string TableColumn = "Table";
        /// <summary>
        /// One length shared by the Schema and Table columns, whatever the name says: each allows
        /// strings of length 200.
        /// </summary>
        private const int PipelineNameMaxLength = 200;

        public static readonly PelvazoTableId TableId = new("HistoryTables");

        internal static readonly SqlDataType PipelineIdDataType = SqlStringDataType.Guid;
        internal static readonly SqlDataType SchemaDataType = new SqlStringDataType(PipelineNameMaxLength);
        internal static readonly SqlDataType TableDataType = new SqlStringDataType(PipelineNameMaxLength);
        internal static readonly DataType PropertyValueFormattingDataType = StringDataType.Max;

        /// <summary>
        /// Each column's arguments are name, type, key flag, nullable flag, key ordinal and
        /// collation, the same order WarehouseTableColumnConverter passes. Only PipelineId has the
        /// key flag set.
        /// </summary>
        public static readonly WarehouseTableSchema TableSchema = new(
        [
            new WarehouseTableColumn(PipelineIdColumn, PipelineIdDataType, true, false, null, Collation.BinarySort),
            new WarehouseTableColumn(SchemaColumn, SchemaDataType, false, false, null, Collation.BinarySort),
            new WarehouseTableColumn(TableColumn, TableDataType, false, false, null, Collation.BinarySort),
            new WarehouseTableColumn("ModifiedTime", new SqlStringDataType(4000), false, true, null, Collation.BinarySort),
            new WarehouseTableColumn("CreatedTime", new SqlStringDataType(4000), false, true, null, Collation.BinarySort),
            new WarehouseTableColumn("LoaderSettings", SqlStringDataType.Max, false, true, null, Collation.BinarySort),
            new WarehouseTableColumn("FullLoadReason", new SqlStringDataType(4000), false, true, null, Collation.BinarySort)
        ]);
    }
}
