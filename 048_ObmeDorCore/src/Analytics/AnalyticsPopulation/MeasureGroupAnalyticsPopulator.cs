/*
 * Runs the measure pass over every pipeline schema column, then decides whether the measure group
 * is enabled, then turns on the count measure. The group is enabled only when the table relates to
 * a dimension and at least one column became a measure. The dimension check reads
 * DimensionEnabled, so the dimension pass has to run before this one.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.Analytics.AnalyticsPopulation
{
    [SingleInstance(As = new[] { typeof(IMeasureGroupAnalyticsPopulator) })]
    public class MeasureGroupAnalyticsPopulator : IMeasureGroupAnalyticsPopulator
    {
        private readonly IMeasureAnalyticsPopulator measureAnalyticsPopulator;
        private readonly ColumnWithAnalyticsBuilder columnWithAnalyticsBuilder;

        public MeasureGroupAnalyticsPopulator(IMeasureAnalyticsPopulator measureAnalyticsPopulator, ColumnWithAnalyticsBuilder columnWithAnalyticsBuilder)
        {
            this.measureAnalyticsPopulator = measureAnalyticsPopulator;
            this.columnWithAnalyticsBuilder = columnWithAnalyticsBuilder;
        }

        public void Populate(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
        {
            // Covers all pipeline schema columns, unlike the dimension pass, which uses only those
            // also in the staging schema.
            foreach (var column in pipelineSchema.Columns)
            {
                measureAnalyticsPopulator.Populate(column, pipeline.Loader.DataInfo, pipeline.CubeRelationships, pipeline.Analytics);
            }

            pipeline.Analytics.MeasureGroupEnabled = ShouldEnableMeasureGroup(pipeline, pipelineSchema);
            // The count measure is enabled regardless of whether the measure group ended up
            // enabled.
            AddCountMeasure(pipeline.Analytics);
        }

        private bool ShouldEnableMeasureGroup(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
        {
            return IsMeasureGroupRelatedToDimension(pipeline) && AtLeastOneColumnWasDetectedAsMeasure(pipeline, pipelineSchema);
        }

        private bool AtLeastOneColumnWasDetectedAsMeasure(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
        {
            return columnWithAnalyticsBuilder.Build(pipeline, pipelineSchema).Any(ca => ca.MeasureAnalytics.Enabled);
        }

        private static void AddCountMeasure(IPipelineAnalytics analytics)
        {
            analytics.CountMeasureEnabled = true;
        }
                
        private static bool IsMeasureGroupRelatedToDimension(IPipeline pipeline)
        {
            // True when this table is itself an enabled dimension, or when any relationship leads
            // to one.
            return pipeline.Analytics.DimensionEnabled || HasRelationshipToDimension(pipeline);
        }

        private static bool HasRelationshipToDimension(IPipeline pipeline)
        {
            // Relationships whose primary key resolves to null are skipped by NotNull, not treated
            // as failures.
            return pipeline.CubeRelationships.Select(r => r.ResolvePrimaryKey()).NotNull().Any(pk => pk.Analytics.DimensionEnabled);
        }
    }
}
