/*
 * Produces summaries for each history reporting kind, with one overload per settings class. Each
 * overload resolves the pipeline's parameters into a fresh resolver and builds a per-call setting
 * summary provider around it. The compensating overload summarizes the compensating-column and
 * revision-date settings, and the SCD overload summarizes only the revision date. The snapshotting
 * overload first hydrates its settings against the pipeline, then summarizes the snapshot-date
 * column.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.SummaryModel;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	public class HistoryReportingSettingsSummaryProvider : IHistoryReportingSettingsSummaryProvider
	{
		private readonly IHistorySnapshottingSettingsHydrater historySnapshottingSettingsHydrater;
		/// <summary>
		/// Used only by the snapshotting overload, to hydrate references.
		/// </summary>
		private readonly IPipelineReferenceFactory pipelineReferenceFactory;
		private readonly IPipelineParametersProvider pipelineParametersProvider;

		public HistoryReportingSettingsSummaryProvider(IHistorySnapshottingSettingsHydrater historySnapshottingSettingsHydrater, IPipelineReferenceFactory pipelineReferenceFactory, IPipelineParametersProvider pipelineParametersProvider)
		{
			this.historySnapshottingSettingsHydrater = historySnapshottingSettingsHydrater;
			this.pipelineReferenceFactory = pipelineReferenceFactory;
			this.pipelineParametersProvider = pipelineParametersProvider;
		}

		/// <summary>
		/// Overloads are chosen by the static settings type, so a caller holding only
		/// IHistoryReportingSettings needs Match from HistoryReportingSettingsExtensions to reach
		/// the right one.
		/// </summary>
		public IWarehouseTransformSettingSummary SummarizeSettings(HistoryCompensatingSettings settings, IPipeline pipeline)
		{
			var parameterResolver = new ParameterResolver(pipelineParametersProvider.ParametersFor(pipeline));

			var settingSummaryProvider = new HistoryReportingSettingSummaryProvider(
				new CreatingOutputColumnSettingSummaryProvider(),
				new ParameterSettingSummaryProvider(),
				parameterResolver
				);

			return new HistoryCompensatingReportingSettingsSummary(
				settings.CompensatingColumnSettings.Safe(s => settingSummaryProvider.SummarizeSettings(pipeline, s)), 
				settings.RevisionDate.Safe(s => settingSummaryProvider.SummarizeSettings(s)));
		}
		public IWarehouseTransformSettingSummary SummarizeSettings(HistoryScdSettings settings, IPipeline pipeline)
		{
			var parameterResolver = new ParameterResolver(pipelineParametersProvider.ParametersFor(pipeline));

			var settingSummaryProvider = new HistoryReportingSettingSummaryProvider(
				new CreatingOutputColumnSettingSummaryProvider(),
				new ParameterSettingSummaryProvider(),
				parameterResolver
			);

			return new HistorySCDReportingSettingsSummary(
				settings.RevisionDate.Safe(s => settingSummaryProvider.SummarizeSettings(s)));
		}
		public IWarehouseTransformSettingSummary SummarizeSettings(HistorySnapshottingSettings settings, IPipeline pipeline)
		{
			// Hydration comes first because the snapshot-date setting is read from the hydrated
			// result. That result is built with a relationship provider over the pipeline's state
			// and a judge keyed on the pipeline's id.
			var reportingSettings = historySnapshottingSettingsHydrater.Hydrate(
				settings,
				new InstanceRelationshipProviderReference(pipeline.State),
				new IsParentPipelineJudge(pipeline.Id),
				pipelineReferenceFactory);

			var parameterResolver = new ParameterResolver(pipelineParametersProvider.ParametersFor(pipeline));

			var settingSummaryProvider = new HistoryReportingSettingSummaryProvider(
				new CreatingOutputColumnSettingSummaryProvider(),
				new ParameterSettingSummaryProvider(),
				parameterResolver
			);

			return new HistorySnapshottingReportingSettingsSummary(
				reportingSettings.SnapshotDateColumnSettings.Safe(s => settingSummaryProvider.SummarizeSettings(s)));
		}
	}
}
