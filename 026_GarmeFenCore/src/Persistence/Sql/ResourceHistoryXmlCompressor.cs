using System;
using System.Data.SqlClient;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Persistence.Sql
{
	/// <summary>
	/// XML compression of table dbo.ResourceHistory (its snapshots and properties are XML columns), on SQL Server's
	/// own table compression: the state is read from the table's heap or clustered index partition, and turning it on
	/// rebuilds the table with XML_COMPRESSION.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IResourceHistoryXmlCompressor) })]
	public class ResourceHistoryXmlCompressor : IResourceHistoryXmlCompressor
	{
		private readonly IDatabaseConfigurationStore _databaseConfigurationStore;

		public ResourceHistoryXmlCompressor(IDatabaseConfigurationStore databaseConfigurationStore)
		{
			_databaseConfigurationStore = databaseConfigurationStore;
		}

		public XmlCompressionStatus IsOnForConnectedDatabase() => IsOn(ConnectedDatabase);

		public XmlCompressionStatus IsOn(string connectionString)
		{
			using var connection = new SqlConnection(connectionString);
			connection.Open();
			using var command = new SqlCommand(
				// sys.partitions has xml_compression from SQL Server 2022 on; an older server answers nothing (Off).
				"IF COL_LENGTH('sys.partitions', 'xml_compression') IS NOT NULL " +
				"EXEC (N'SELECT TOP 1 CAST([xml_compression] AS INT) FROM sys.partitions WHERE [object_id] = OBJECT_ID(N''[dbo].[ResourceHistory]'') AND [index_id] IN (0, 1)')",
				connection);
			var compression = command.ExecuteScalar();
			return compression is int value && value == 1 ? XmlCompressionStatus.On : XmlCompressionStatus.Off;
		}

		public XmlCompressionStatus TurnOnForConnectedDatabase() => TurnOn(ConnectedDatabase);

		public XmlCompressionStatus TurnOn(string connectionString)
		{
			if (IsOn(connectionString) == XmlCompressionStatus.On)
			{
				return XmlCompressionStatus.On;
			}

			using (var connection = new SqlConnection(connectionString))
			{
				connection.Open();
				using var command = new SqlCommand("ALTER TABLE [dbo].[ResourceHistory] REBUILD WITH (XML_COMPRESSION = ON)", connection)
				{
					CommandTimeout = 0
				};
				command.ExecuteNonQuery();
			}

			return IsOn(connectionString);
		}

		private string ConnectedDatabase =>
			(_databaseConfigurationStore.DatabaseConfiguration ?? throw new DatabaseNotConfiguredException()).DbConnectionString;
	}
}
