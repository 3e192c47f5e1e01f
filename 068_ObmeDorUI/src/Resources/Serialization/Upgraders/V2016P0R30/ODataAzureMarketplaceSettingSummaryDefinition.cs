/*
 * Gives the ODataAzureMarketplace data source type name and lazily yielded setting names: Url and
 * UserKey for a connection test, and only Url for a schema refresh.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
	public class ODataAzureMarketplaceSettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.ODataAzureMarketplace.ODataAzureMarketplaceDataSource, ObmeDor.DataSource.ODataAzureMarketplace";

		public IEnumerable<string> TestConnectionSettings()
		{
			yield return "Url";
			yield return "UserKey";
		}

		public IEnumerable<string> RefreshSchemaSettings()
		{
			yield return "Url";
		}
	}
}
