/*
 * Summarizes filter settings for one pipeline. It builds a parameter resolver from that pipeline's
 * parameters and gives it, with a new parameter-setting summary provider, to a clause summary
 * provider whose result is wrapped in a filter summary.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	public class FilterTransformSummaryProvider : IFilterTransformSummaryProvider
	{
		private readonly IPipelineParametersProvider pipelineParametersProvider;

		public FilterTransformSummaryProvider(IPipelineParametersProvider pipelineParametersProvider)
		{
			this.pipelineParametersProvider = pipelineParametersProvider;
		}

		public IWarehouseTransformSettingSummary SummarizeSettings(FilterSettings settings, IPipeline pipeline)
		{
			var parameterResolver = new ParameterResolver(pipelineParametersProvider.ParametersFor(pipeline));
			// The clause provider is built per call because its resolver depends on the pipeline
			// passed in.
			var filterClauseSettingSummaryProvider =
				new FilterClauseSettingSummaryProvider(new ParameterSettingSummaryProvider(), parameterResolver);
			return new FilterSettingSummary(filterClauseSettingSummaryProvider.SummarizeSettings(settings));
		}
	}
}
