/*
 * Applies explicit attribute and measure overrides to one column's analytics, matching each
 * override to the column by database name. The attribute and measure overrides are looked up and
 * copied independently, so a column can receive either one, both or neither.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;


namespace ObmeDor.Core.Analytics.AnalyticsPopulation
{
	[SingleInstance(As = [typeof(IColumnAnalyticsOverridesPopulator)])]
	internal class ColumnAnalyticsOverridesPopulator : IColumnAnalyticsOverridesPopulator
	{
		public void Populate(IPipelineAnalytics analytics, IPipelineTableSchema pipelineSchema, IPipelineTableSchema sourceSchema,
			IColumn column, AnalyticsOverrides analyticsOverrides)
		{
			// Only the first override with a matching name is used; later duplicates are ignored.
			var overriddenAttributeAnalytics =
				analyticsOverrides.Attributes.FirstOrDefault(a => a.ColumnName == column.Name.Database);
			if (overriddenAttributeAnalytics != null)
				analytics[column.Id].AttributeAnalytics.CopyFrom(overriddenAttributeAnalytics, pipelineSchema, sourceSchema);

			var overriddenMeasureAnalytics =
				analyticsOverrides.Measures.FirstOrDefault(m => m.ColumnName == column.Name.Database);
			if (overriddenMeasureAnalytics != null)
				analytics[column.Id].MeasureAnalytics.CopyFrom(overriddenMeasureAnalytics);
		}
	}
}
