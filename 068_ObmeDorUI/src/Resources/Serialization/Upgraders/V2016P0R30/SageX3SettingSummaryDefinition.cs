/*
 * Gives the SageX3 data source type name and lazily yielded setting names. The connection test
 * lists Server, Authentication, UserName, Password and Database. The schema refresh list adds
 * FolderSchema and CaptionLanguage around Server and Database.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
	public class SageX3SettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.SageX3.SageX3DataSource, ObmeDor.DataSource.SageX3";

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
			yield return "FolderSchema";
			yield return "Server";
			yield return "Database";
			yield return "CaptionLanguage";
		}
	}
}
