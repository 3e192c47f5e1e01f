/*
 * Fills in a calculated column created during migration. It names the column, looks up a matching
 * cube attribute and measure by the source column name, writes their analytics settings and marks
 * the calculation valid. Each step delegates to one injected helper. The order matters because
 * analytics are written with the database name set in the first step.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.MigrationAssistant.CubeModel;

namespace ObmeDor.UI.Helper.CxMigration;

public class CxMigrationCalculationConfigurationWorker
{
	private CxMigrationColumnAnalyticsPopulator columnAnalyticsPopulator;
	private AttributeInformationProvider attributeInformationProvider;
	private MeasureInformationProvider measureInformationProvider;
	private CxMigrationColumnNamesProvider columnNamesProvider;

	public CxMigrationCalculationConfigurationWorker(
		CxMigrationColumnAnalyticsPopulator columnAnalyticsPopulator,
		AttributeInformationProvider attributeInformationProvider,
		MeasureInformationProvider measureInformationProvider,
		CxMigrationColumnNamesProvider columnNamesProvider
		)
	{
		this.columnAnalyticsPopulator = columnAnalyticsPopulator;
		this.attributeInformationProvider = attributeInformationProvider;
		this.measureInformationProvider = measureInformationProvider;
		this.columnNamesProvider = columnNamesProvider;
	}

	public void ConfigureCalculatedColumn(
		IHydratedCalculationSettings calculation,
		string columnName
		)
	{
		UpdateCalculatedColumnName(calculation, columnName);

		var attribute = FindMatchingAttribute(columnName);
		var measure = FindMatchingMeasure(columnName);

		PopulateCalculatedColumnAnalytics(
			calculation,
			attribute,
			measure
			);

		calculation.Status = CalculationStatus.Valid;
	}

	private void UpdateCalculatedColumnName(IHydratedCalculationSettings calculation, string columnName)
	{
		var friendlyName = columnNamesProvider.GetColumnDisplayName(columnName);
		// The last argument is true only when the display text equals the raw column name. For
		// example, "Region" shown as "Region" gives true, while "CustNo" shown as "Customer
		// Number" gives false.
		calculation.Name = new DatabaseObjectName(
			friendlyName,
			new DatabaseName(columnName),
			columnName == friendlyName.Value
			);
	}

	private void PopulateCalculatedColumnAnalytics(
		IHydratedCalculationSettings calculation,
		CubeModelAttributeInformation? attribute,
		CubeModelMeasureInformation? measure
		)
	{
		// This reads calculation.Name.Database, so it must run after UpdateCalculatedColumnName.
		columnAnalyticsPopulator.PopulateColumnAnalytics(
			calculation.OutputColumnId,
			calculation.Name.Database,
			attribute,
			measure);

		// This flag is set even when neither an attribute nor a measure was found and nothing was
		// written.
		calculation.AnalyticsPopulated = true;
	}

	private CubeModelMeasureInformation? FindMatchingMeasure(string columnName)
	{
		return measureInformationProvider.FindMatchingMeasure(columnName);
	}

	private CubeModelAttributeInformation? FindMatchingAttribute(string columnName)
	{
		return attributeInformationProvider.FindMatchingAttribute(columnName);
	}
}
