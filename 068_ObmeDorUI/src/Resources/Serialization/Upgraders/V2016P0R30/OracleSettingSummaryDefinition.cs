/*
 * Gives the type name of the OracleAdoDataSource and lazily yielded setting names: Server,
 * Database, UserName and Password for a connection test, and Server and Database for a schema
 * refresh.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
	public class OracleSettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.Oracle.OracleAdoDataSource, ObmeDor.DataSource.Oracle";

		public IEnumerable<string> TestConnectionSettings()
		{
			yield return "Server";
			yield return "Database";
			yield return "UserName";
			yield return "Password";
		}

		public IEnumerable<string> RefreshSchemaSettings()
		{
			yield return "Server";
			yield return "Database";
		}
	}
}
