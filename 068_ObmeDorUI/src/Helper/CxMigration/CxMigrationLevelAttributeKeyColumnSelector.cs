/*
 * Picks the key column that stands for a cube attribute's level.
 */
using System.Linq;
using ObmeDor.MigrationAssistant.CubeModel;

namespace ObmeDor.UI.Helper.CxMigration;

public class CxMigrationLevelAttributeKeyColumnSelector
{
	private DsvColumnInformationProvider dsvColumnInformationProvider;

	public CxMigrationLevelAttributeKeyColumnSelector(DsvColumnInformationProvider dsvColumnInformationProvider)
	{
		this.dsvColumnInformationProvider = dsvColumnInformationProvider;
	}

	public string ChooseKeyColumn(CubeModelAttributeInformation attribute)
	{
		// The key column named like the attribute Id comes first, then the first one that is not a
		// company or data source column, then simply the first. An empty key list makes First
		// throw.
		return attribute.KeyColumns.FirstOrDefault(a => a == attribute.Id)
			?? attribute.KeyColumns.FirstOrDefault(c => !IsCompanyOrDataSource(c))
			?? attribute.KeyColumns.First();
	}

	private bool IsCompanyOrDataSource(string columnName)
	{
		var dsvColumn = dsvColumnInformationProvider.FindMatchingDsvColumn(columnName);
		if (dsvColumn == null)
		{
			return false;
		}

		return dsvColumn.IsCompanyOrDataSource();
	}
}
