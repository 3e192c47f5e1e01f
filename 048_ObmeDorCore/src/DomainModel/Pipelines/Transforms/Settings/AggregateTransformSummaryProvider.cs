/*
 * Builds a summary of aggregate transform settings by passing every column setting, the primary
 * key setting and the row count setting through the shared column summary provider. The summaries
 * are gathered into one AggregateSettingSummary. The provider is registered as a single instance,
 * so it keeps no state per call.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SummaryModel;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	[SingleInstance(typeof(IAggregateTransformSummaryProvider))]
	public class AggregateTransformSummaryProvider : IAggregateTransformSummaryProvider
	{
		private readonly IAggregationColumnSettingSummaryProvider _aggregationColumnSummaryProvider;

		public AggregateTransformSummaryProvider(
			IAggregationColumnSettingSummaryProvider aggregationColumnSummaryProvider)
		{
			_aggregationColumnSummaryProvider = aggregationColumnSummaryProvider;
		}

		public IWarehouseTransformSettingSummary SummarizeSettings(AggregateSettings settings)
		{
			// Every column setting is summarized and copied into a list. The primary key and row
			// count settings go through Safe instead of a direct call, so they are handled apart
			// from the column list.
			return new AggregateSettingSummary(
				settings.ColumnSettings.Select(m => _aggregationColumnSummaryProvider.SummarizeSettings(m)).ToList(),
				settings.PrimaryKeySettings.Safe(m => _aggregationColumnSummaryProvider.SummarizeSettings(m)),
				settings.RowCountSettings.Safe(m => _aggregationColumnSummaryProvider.SummarizeSettings(m))
			);
		}
	}
}
