/*
 * Gives the OData data source type name and lazily yielded setting names: Url, UserName and
 * Password for a connection test, and only Url for a schema refresh.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
	public class ODataSettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.OData.ODataDataSource, ObmeDor.DataSource.OData";

		public IEnumerable<string> TestConnectionSettings()
		{
			yield return "Url";
			yield return "UserName";
			yield return "Password";
		}

		public IEnumerable<string> RefreshSchemaSettings()
		{
			yield return "Url";
		}
	}
}
