/*
 * Maps a source column name to an attribute of one cube dimension, and finds that dimension's key
 * attribute. With no dimension information, both lookups return null. Checks against the data
 * source view go through the shared DsvColumnInformationProvider.
 */
using System.Linq;
using ObmeDor.MigrationAssistant.CubeModel;

namespace ObmeDor.UI.Helper.CxMigration;

public class AttributeInformationProvider
{
	private CubeModelDimensionInformation? dimensionInformation;
	private DsvColumnInformationProvider dsvColumnInformationProvider;

	public AttributeInformationProvider(CubeModelDimensionInformation? dimInfo, DsvColumnInformationProvider dsvColumnInformationProvider)
	{
		dimensionInformation = dimInfo;
		this.dsvColumnInformationProvider = dsvColumnInformationProvider;
	}

	/// <summary>
	/// Three passes run in order and the first hit wins: an attribute whose Id equals the column,
	/// then one whose only key column is it, then a non-key attribute listing it among its key
	/// columns. For example, "CustNo" against keys ["CustNo"] matches in the second pass.
	/// </summary>
	public CubeModelAttributeInformation? FindMatchingAttribute(string columnName)
	{
		if (dimensionInformation == null)
		{
			return null;
		}

		return dimensionInformation.Attributes.FirstOrDefault(a => a.Id == columnName)
				?? dimensionInformation.Attributes.FirstOrDefault(a => HasSingleKey(a, columnName))
				?? dimensionInformation.Attributes.FirstOrDefault(a => ColumnIsPartOfAttributeKey(a, columnName));
	}

	private static bool HasSingleKey(CubeModelAttributeInformation attribute, string columnName)
	{
		return attribute.KeyColumns.Count == 1 && attribute.KeyColumns[0] == columnName;
	}

	private bool ColumnIsPartOfAttributeKey(CubeModelAttributeInformation attribute, string columnName)
	{
		if (attribute.IsKeyAttribute)
		{
			return false;
		}

		// A column missing from the data source view counts as eligible, because
		// IsCompanyOrDataSource returns false for it.
		return attribute.KeyColumns.Any(k => k == columnName && !IsCompanyOrDataSource(k));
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

	public CubeModelAttributeInformation? FindKeyAttribute()
	{
		if (dimensionInformation == null)
		{
			return null;
		}

		// First throws InvalidOperationException when the dimension has no key attribute.
		return dimensionInformation.Attributes.First(a => a.IsKeyAttribute);
	}
}
