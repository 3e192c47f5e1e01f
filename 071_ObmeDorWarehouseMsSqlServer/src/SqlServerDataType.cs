/*
 * Immutable pair of a SQL Server type name and its maximum length.
 */
namespace ObmeDor.Warehouse.MsSqlServer
{
	public class SqlServerDataType
	{
		public SqlServerDataType(string name, int maxLength)
		{
			Name = name;
			MaxLength = maxLength;
		}

		public string Name { get; }
		public int MaxLength { get; }
	}
}
