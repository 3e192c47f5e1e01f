/*
 * Gives the MySql data source type name and lazily yielded setting names: Server, Database and
 * UserName for a connection test, and Server and Database for a schema refresh.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
	public class MySqlSettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.MySql.MySqlDataSource, ObmeDor.DataSource.MySql";

		public IEnumerable<string> TestConnectionSettings()
		{
			yield return "Server";
			yield return "Database";
			yield return "UserName";
		}

		public IEnumerable<string> RefreshSchemaSettings()
		{
			yield return "Server";
			yield return "Database";
		}
	}
}
