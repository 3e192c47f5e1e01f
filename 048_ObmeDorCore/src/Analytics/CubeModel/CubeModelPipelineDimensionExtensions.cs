/*
 * Query helpers that select a pipeline's attribute columns for building its cube dimension.
 * GetAllNonKeyAttributes is the base set: the pipeline's columns with analytics, leaving out the
 * primary key and keeping only enabled attributes. The other helpers narrow that set by display
 * type or add each attribute's additional key columns. The results are lazy, so every enumeration
 * rebuilds the columns through ColumnWithAnalyticsBuilder.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;


namespace ObmeDor.Core.Analytics.CubeModel
{
	public static class CubeModelPipelineDimensionExtensions
	{
		public static IEnumerable<IColumnWithAnalytics> MemberProperties(this IPipeline pipeline, IPipelineTableSchema pipelineSchema) => 
			pipeline.GetAllNonKeyAttributes(pipelineSchema).Where(c => c.AttributeAnalytics.AttributeDisplayType == AttributeDisplayType.MemberProperty);

		public static IEnumerable<IColumnWithAnalytics> HierarchyAttributes(this IPipeline pipeline, IPipelineTableSchema pipelineSchema) => 
			pipeline.GetAllNonKeyAttributes(pipelineSchema).Where(c => c.AttributeAnalytics.AttributeDisplayType == AttributeDisplayType.Hierarchy);

		public static IEnumerable<IColumnWithAnalytics> GetAllNonKeyAttributes(this IPipeline pipeline, IPipelineTableSchema pipelineSchema)
		{
			var analytics = pipeline.Analytics;
            return new ColumnWithAnalyticsBuilder().Build(pipeline, pipelineSchema)
				.Where(column => !column.Id.Equals(analytics.PrimaryKeyColumnId) && column.AttributeAnalytics.Enabled);
		}

		public static IEnumerable<IHierarchyAnalytics> Hierarchies(this IPipeline pipeline) => 
			pipeline.Analytics.DimensionHierarchies.Where(h => h.Enabled);
		
		/// <summary>
		/// Everything that is not a MemberProperty passes, so Hierarchy, Drillthrough and any other
		/// display type are all kept.
		/// </summary>
		public static IEnumerable<IColumnWithAnalytics> GetHierarchyEnabledNonKeyAttributes(this IPipeline pipeline, 
			IPipelineTableSchema pipelineSchema)
			=> pipeline.GetAllNonKeyAttributes(pipelineSchema).Where(c =>
				c.AttributeAnalytics.AttributeDisplayType != AttributeDisplayType.MemberProperty);

		/// <summary>
		/// Gets all members that are included in the dimension's hierarchies.
		/// </summary>
		public static IEnumerable<IColumn> GetHierarchyEnabledNonKeyAttributesWithAdditionalKeys(this IPipeline pipeline, IPipelineTableSchema pipelineSchema)
		{
			// Distinct removes a column that appears more than once, for example as an additional
			// key shared by two attributes; it relies on the column type's equality.
			return pipeline.GetHierarchyEnabledNonKeyAttributes(pipelineSchema).SelectMany(column => 
				pipeline.ColumnWithAdditionalKeys(pipelineSchema, column) ).Distinct();
		}

		public static IEnumerable<IColumn> ColumnWithAdditionalKeys(this IPipeline pipeline, IPipelineTableSchema pipelineSchema, IColumn column)
		{
			// Additional key references that do not resolve against the schema are dropped by
			// NotNull rather than failing.
			var additionalKeyColumns = pipeline.Analytics[column.Id].AttributeAnalytics.AdditionalKeyColumns.
				Select(c => c.Resolve(pipelineSchema)).NotNull();

			// The attribute column always comes first, followed by its additional keys in their
			// stored order.
			return column.ToEnumerable().Concat(additionalKeyColumns);
		}
	}
}
