/*
 * Chooses how a single column is aggregated in a pipeline step. The timestamp provider is asked
 * first, and only when it returns null does the choice fall to the aggregation template, which
 * picks one of three providers. Each provider is built from the pipeline's analytics, cube
 * relationships or loader.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Aggregations
{
	[SingleInstance(As = new[] { typeof(IAggregationProvider) })]
	public class AggregationProvider : IAggregationProvider
	{
		#region Private variables

		private readonly TimestampColumnAggregationProvider _timestampColumnAggregationProvider;

		#endregion

		#region Construction and Destruction

		public AggregationProvider(TimestampColumnAggregationProvider timestampColumnAggregationProvider)
		{
			_timestampColumnAggregationProvider = timestampColumnAggregationProvider;
		}

		#endregion

		#region Public methods

		public AggregationColumnSettings AggregationForColumn(IPipeline pipeline, AggregationTemplate aggregationTemplate, IColumn column)
		{
			// Null from the timestamp check means the column is neither the warehouse
			// modified-time nor created-time column. A timestamp column therefore gets Max or Min
			// whatever template is passed.
			return _timestampColumnAggregationProvider.AggregationForTimestampColumn(column)
			       ?? AggregationForNonTimestampColumn(pipeline, aggregationTemplate, column);
		}

		#endregion

		#region Private methods

		private static AggregationColumnSettings AggregationForNonTimestampColumn(IPipeline pipeline, AggregationTemplate aggregationTemplate, IColumn column)
		{
			// A new provider is built on every call, so it reads the pipeline's current loader and
			// analytics. A template value outside these three cases throws.
			switch (aggregationTemplate)
			{
				case AggregationTemplate.Default:
					return new DefaultAggregationProvider(pipeline.Analytics, pipeline.CubeRelationships, pipeline.Loader).AggregationForNonTimestampColumn(column);
				case AggregationTemplate.IgnoreDuplicates:
					return new IgnoreDuplicatesAggregationProvider(pipeline.Loader).AggregationForNonTimestampColumn(column);
				case AggregationTemplate.SummarizeDuplicates:
					return new SummarizeDuplicatesAggregationProvider(pipeline.Analytics, pipeline.Loader).AggregationForNonTimestampColumn(column);
				default:
					throw new ArgumentOutOfRangeException("aggregationTemplate");
			}
		}

		#endregion
	}
}
