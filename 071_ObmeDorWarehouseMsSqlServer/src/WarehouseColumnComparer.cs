using ObmeDor.Core.Relational;

namespace ObmeDor.Warehouse.MsSqlServer
{
	public class WarehouseColumnComparer
	{
		private readonly IMsSqlServerQueryDataTypeNameGenerator _dataTypeNameGenerator;

		public WarehouseColumnComparer(IMsSqlServerQueryDataTypeNameGenerator dataTypeNameGenerator)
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
	}
}
