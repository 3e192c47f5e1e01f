/*
 * Gives the DynamicsCrm data source type name and lazily yielded setting names: CrmUrl, User and
 * Password for a connection test, and only CrmUrl for a schema refresh.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
	public class DynamicsCrmSettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.DynamicsCrm.DynamicsCrmDataSource, ObmeDor.DataSource.DynamicsCrm";

		public IEnumerable<string> TestConnectionSettings()
		{
			yield return "CrmUrl";
			yield return "User";
			yield return "Password";
		}

		public IEnumerable<string> RefreshSchemaSettings()
		{
			yield return "CrmUrl";
		}
	}
}
