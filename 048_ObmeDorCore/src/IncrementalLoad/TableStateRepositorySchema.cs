/*
 * Builds warehouse table schemas for table-state repositories. Each schema starts with the two key
 * columns, Schema and Table, both strings of length 200 with binary collation, followed by the
 * caller's property columns in the order given.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.IncrementalLoad
{
	public static class TableStateRepositorySchema
	{
		internal const string SchemaColumn = "Schema";
		internal const string TableColumn = "Table";

		internal const int PipelineNameMaxLength = 200;

		internal static readonly SqlDataType PropertyValueFormattingDataType = SqlStringDataType.Max;

		/// <summary>
		/// Maps each PropertyColumn to a string column with binary collation. A property with a
		/// Length becomes a string of that length, and one without a Length becomes the Max string
		/// type. For example, PropertyColumn("X", 4000) becomes a string column of length 4000.
		/// </summary>
		public static WarehouseTableSchema GenerateTableSchema(IEnumerable<PropertyColumn> propertyColumns)
		{
			return GenerateTableSchema(
				propertyColumns.Select(
					p => new WarehouseTableColumn(
						p.Name,
						p.Length.HasValue
							? new SqlStringDataType(p.Length.Value)
							: (SqlDataType) SqlStringDataType.Max,
						Collation.BinarySort)));
		}

		public static WarehouseTableSchema GenerateTableSchema(
			IEnumerable<WarehouseTableColumn> propertyColumns)
		{
			var columns = new List<WarehouseTableColumn>
			{
				new WarehouseTableColumn(
					SchemaColumn,
					new SqlStringDataType(PipelineNameMaxLength),
					true,
					false,
					null,
					Collation.BinarySort),
				new WarehouseTableColumn(
					TableColumn,
					new SqlStringDataType(PipelineNameMaxLength),
					true,
					false,
					null,
					Collation.BinarySort)
			};
			// Property columns are added after the key columns, so the two key columns always come
			// first in the schema.
			columns.AddRange(propertyColumns);
			return new WarehouseTableSchema(columns.ToPelvazoReadOnlyList());
		}
	}
}
