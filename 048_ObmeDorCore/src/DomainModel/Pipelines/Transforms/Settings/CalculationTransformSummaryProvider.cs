/*
 * Builds a summary of a calculation transform's settings. It hydrates the stored settings through
 * the reference factory and builds one parameter resolver from the pipeline's parameters. It then
 * passes each column setting, with that resolver and the input schema, to the injected per-setting
 * summary provider.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	public class CalculationTransformSummaryProvider : ICalculationTransformSummaryProvider
	{
		private readonly ICalculationSettingSummaryProvider calculationSettingSummaryProvider;
		private readonly IPipelineReferenceFactory pipelineReferenceFactory;
		private readonly ICalculationTransformSettingsHydrater transformSettingsHydrater;
		private readonly IPipelineParametersProvider pipelineParametersProvider;

		public CalculationTransformSummaryProvider(
			ICalculationSettingSummaryProvider calculationSettingSummaryProvider,
			IPipelineReferenceFactory pipelineReferenceFactory,
			ICalculationTransformSettingsHydrater transformSettingsHydrater,
			IPipelineParametersProvider pipelineParametersProvider)
		{
			this.calculationSettingSummaryProvider = calculationSettingSummaryProvider;
			this.pipelineReferenceFactory = pipelineReferenceFactory;
			this.transformSettingsHydrater = transformSettingsHydrater;
			this.pipelineParametersProvider = pipelineParametersProvider;
		}

		public IWarehouseTransformSettingSummary SummarizeSettings(
			IPipeline pipeline,
		 	CalculationTransformSettings settings,
			IPipelineTableSchema inputSchema)
		{
			// Hydration must come first because ColumnSettings is read from the hydrated form, not
			// from the raw settings passed in.
			var hydratedSettings = transformSettingsHydrater.HydrateSettings(settings, pipelineReferenceFactory);

			var parameterResolver = new ParameterResolver(pipelineParametersProvider.ParametersFor(pipeline));

			IWarehouseTransformSettingSummary summary =
				new CalculationTransformSettingSummary(hydratedSettings.ColumnSettings
					.Select(m => calculationSettingSummaryProvider.SummarizeSettings(m, parameterResolver, inputSchema))
					.ToList());
			
			return summary;

		}
	}


}
