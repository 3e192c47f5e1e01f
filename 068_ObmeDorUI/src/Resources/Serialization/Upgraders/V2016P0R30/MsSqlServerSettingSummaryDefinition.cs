/*
 * Gives the MsSqlServer data source type name and lazily yielded setting names: Server,
 * Authentication, UserName, Password and Database for a connection test, and only Server and
 * Database for a schema refresh.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
	public class MsSqlServerSettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.MsSqlServer.MsSqlServerDataSource, ObmeDor.DataSource.MsSqlServer";

		public IEnumerable<string> TestConnectionSettings()
		{
			yield return "Server";
			yield return "Authentication";
			yield return "UserName";
			yield return "Password";
			yield return "Database";
		}

		public IEnumerable<string> RefreshSchemaSettings()
		{
			yield return "Server";
			yield return "Database";
		}
	}
}
