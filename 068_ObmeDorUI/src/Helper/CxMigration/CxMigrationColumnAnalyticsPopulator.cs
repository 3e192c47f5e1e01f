/*
 * Writes attribute and measure analytics for one pipeline column, taken from cube model
 * information, into the pipeline's Analytics entry for that column id. A column receives both
 * kinds when both are given. Cube column names become local references through the reference
 * provider, and the DSV provider is used to leave out company-name columns.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.MigrationAssistant.CubeModel;

namespace ObmeDor.UI.Helper.CxMigration;

public class CxMigrationColumnAnalyticsPopulator
{
	private IPipeline pipeline;
	private CxMigrationLocalColumnReferenceProvider localColumnReferenceProvider;
	private DsvColumnInformationProvider columnInformationProvider;

	public CxMigrationColumnAnalyticsPopulator(
		IPipeline pipeline,
		CxMigrationLocalColumnReferenceProvider localColumnReferenceProvider,
		DsvColumnInformationProvider columnInformationProvider
		)
	{
		this.pipeline = pipeline;
		this.localColumnReferenceProvider = localColumnReferenceProvider;
		this.columnInformationProvider = columnInformationProvider;
	}

	public void PopulateColumnAnalytics(ColumnId columnId, DatabaseName columnName, CubeModelAttributeInformation? attribute, CubeModelMeasureInformation? measure)
	{
		if (attribute != null)
		{
			PopulateAttributeAnalytics(columnId, columnName, attribute);
		}

		if (measure != null)
		{
			PopulateMeasureAnalytics(columnId, measure);
		}
	}

	public void PopulateAttributeAnalytics(ColumnId columnId, DatabaseName columnName, CubeModelAttributeInformation attribute)
	{
		IAttributeAnalytics attributeAnalytics = pipeline.Analytics[columnId].AttributeAnalytics;

		attributeAnalytics.Enabled = true;
		attributeAnalytics.AttributeDisplayType = attribute.AttributeDisplayType;
		attributeAnalytics.OrderBy = attribute.OrderBy;

		if (attribute.NameColumn != null)
		{
			var referenceToAdd = localColumnReferenceProvider.CreateColumnReference(attribute.NameColumn);

			// The reference is resolved against the current schema before the ids are compared, so
			// a name column that leads back to this same column is dropped instead of pointing at
			// itself.
			referenceToAdd = referenceToAdd.GetLatestReference(pipeline.Schema);
			
			if (referenceToAdd.ColumnId == columnId)
			{
				referenceToAdd = null;
			}

			// If the name column is a company name, don't map to it.
			var columnInformation = columnInformationProvider.FindMatchingDsvColumn(attribute.NameColumn);
			if (columnInformation != null && columnInformation.IsCompanyName())
			{
				referenceToAdd = null;
			}

			attributeAnalytics.NameColumn = referenceToAdd;
		}
		else
		{
			attributeAnalytics.NameColumn = null;
		}

		// The list is cleared first, so repeated calls replace the additional keys instead of
		// piling up duplicates.
		attributeAnalytics.ClearAdditionalKeyColumns();

		// Every key column except this column becomes an additional key. For example, keys
		// ["Company","CustNo"] for column "CustNo" add only "Company".
		attribute.KeyColumns.Where(c => c != columnName.Value).ForEach(c =>
		{

			attributeAnalytics.AddAdditionalKeyColumn(localColumnReferenceProvider.CreateColumnReference(c));
		});
	}

	private void PopulateMeasureAnalytics(ColumnId columnId, CubeModelMeasureInformation measure)
	{
		var measureAnalytics = pipeline.Analytics[columnId].MeasureAnalytics;

		measureAnalytics.Enabled = true;
		measureAnalytics.AggregationType = measure.AggregationType;
	}
}
