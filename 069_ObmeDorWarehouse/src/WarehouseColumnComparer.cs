using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Warehouse
{
	public class WarehouseColumnComparer
	{
		private readonly IDataTypeNameGenerator _dataTypeNameGenerator;

		public WarehouseColumnComparer(IDataTypeNameGenerator dataTypeNameGenerator)
		{
			_dataTypeNameGenerator = dataTypeNameGenerator;
		}

		/// <summary>
		/// Data type is ignored here; only identity, key membership, nullability and key order are
		/// compared.
		/// </summary>
		public bool IsKeyEquivalentForWarehouse(WarehouseTableColumn left, WarehouseTableColumn right)
		{
			return left.Name == right.Name
				   && left.IsKey == right.IsKey
				   && left.IsNullable == right.IsNullable
				   && left.KeyOrdinal == right.KeyOrdinal;
		}

		/// <summary>
		/// Types are compared by their generated SQL type name, so different model types that
		/// render the same SQL count as equal.
		/// </summary>
		public bool AreChangesNonDestructive(WarehouseTableColumn left, WarehouseTableColumn right)
		{
			return left.Name == right.Name
				   && _dataTypeNameGenerator.GenerateDataTypeName(left.DataType) ==
				   _dataTypeNameGenerator.GenerateDataTypeName(right.DataType);
		}

		/// <summary>
		/// Equal for the column's definition (what ALTER COLUMN writes): name, SQL type name,
		/// collation and nullability. Key membership is compared by IsKeyEquivalentForWarehouse.
		/// </summary>
		public bool AreEquivalentForSchema(WarehouseTableColumn left, WarehouseTableColumn right)
		{
			return AreEquivalentForData(left, right)
				   && Equals(left.Collation, right.Collation)
				   && left.IsNullable == right.IsNullable;
		}

		/// <summary>
		/// Equal for the data the column holds: same name and same SQL type name.
		/// </summary>
		public bool AreEquivalentForData(WarehouseTableColumn left, WarehouseTableColumn right)
		{
			return left.Name == right.Name
				   && _dataTypeNameGenerator.GenerateDataTypeName(left.DataType) ==
				   _dataTypeNameGenerator.GenerateDataTypeName(right.DataType);
		}
	}
}
