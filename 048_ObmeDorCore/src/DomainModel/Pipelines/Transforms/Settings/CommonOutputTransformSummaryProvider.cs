/*
 * Summarizes a common-output transform. The stored state is hydrated with the template reference
 * hydrater, and the template's columns are split against the input schema into those mapped to an
 * existing input column and those still missing. Mapped columns become pairs of name and input
 * column id; missing ones are reported by database name only.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	public class CommonOutputTransformSummaryProvider : ICommonOutputTransformSummaryProvider
	{
		private readonly ICommonOutputTransformSettingsHydrater commonOutputTransformSettingsHydrater;
		private readonly ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater;

		public CommonOutputTransformSummaryProvider(
			ICommonOutputTransformSettingsHydrater commonOutputTransformSettingsHydrater,
			ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater)
		{
			this.commonOutputTransformSettingsHydrater = commonOutputTransformSettingsHydrater;
			this.templateReferenceHydrater = templateReferenceHydrater;
		}

		public IWarehouseTransformSettingSummary SummarizeSettings(CommonOutputTransformSettingsState settings, IPipelineTableSchema inputSchema)
		{
			var hydratedSettings = commonOutputTransformSettingsHydrater.Hydrate(settings, templateReferenceHydrater);
			var columnSettings = hydratedSettings.MappedOutputColumns(inputSchema);
			// Both lists use the same mappings and schema with the opposite test, so a given
			// column name never lands in both.
			var missingColumns = hydratedSettings.UnmappedOutputColumns(inputSchema);

			var columnSummaries = columnSettings.Select(SummarizeMapped).ToList();
			var missingColumnsSummaries = missingColumns.Select(c => c.Name.Database.Value).ToList();
			return new CommonOutputTransformSettingSummary(columnSummaries, missingColumnsSummaries);
		}

		private static MappedCommonOutputColumnSettingSummary SummarizeMapped(MappedCommonOutputColumnSetting setting)
		{
			return new MappedCommonOutputColumnSettingSummary((string)setting.Name.Database,
				setting.OutputColumnId.Value);
		}
	}
}
