/*
 * Gives the DynamicsMarketing data source type name and lazily yielded setting names: Url and
 * RefreshToken for a connection test, and only Url for a schema refresh.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
	public class DynamicsMarketingSettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.DynamicsMarketing.DynamicsMarketingDataSource, ObmeDor.DataSource.DynamicsMarketing";

		public IEnumerable<string> TestConnectionSettings()
		{
			yield return "Url";
			yield return "RefreshToken";
		}

		public IEnumerable<string> RefreshSchemaSettings()
		{
			yield return "Url";
		}
	}
}
