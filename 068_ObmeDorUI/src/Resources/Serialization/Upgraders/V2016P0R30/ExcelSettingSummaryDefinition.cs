/*
 * Gives the Excel data source type name and lazily yielded setting names. UseStoredFile,
 * FileLocation and StoredFileHash are used for both a connection test and a schema refresh, and
 * the test adds UserName and Password.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30
{
	public class ExcelSettingSummaryDefinition : IDataSourceSettingsSummaryDefinition
	{
		public string DataSourceTypeName => "ObmeDor.DataSource.Excel.ExcelDataSource, ObmeDor.DataSource.Excel";

		public IEnumerable<string> TestConnectionSettings()
		{
			yield return "UseStoredFile";
			yield return "FileLocation";
			yield return "StoredFileHash";
			yield return "UserName";
			yield return "Password";
		}

		public IEnumerable<string> RefreshSchemaSettings()
		{
			yield return "UseStoredFile";
			yield return "FileLocation";
			yield return "StoredFileHash";
		}
	}
}
