/*
 * Gives the DynamicsNav data source type name and lazily yielded setting names: Server,
 * Authentication, UserName, Password and Database for a connection test, and just Server and
 * Database for a schema refresh.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
	public class DynamicsNavSettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.DynamicsNav.DynamicsNavDataSource, ObmeDor.DataSource.DynamicsNav";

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
