/*
 * Derives the cube-facing parts of a pipeline's measure group: its measures, its cube
 * relationships and its enabled tabular DAX measures. Every public method returns an empty list
 * when the measure group is disabled, so callers need not check that flag first. Measures are
 * rebuilt through ColumnWithAnalyticsBuilder on each call and filtered by mode, and TrackChanges
 * pipelines are narrowed to Sum aggregation. Relationships are kept only when their resolved
 * target is an enabled, non-LiteMode dimension that is not in TrackChanges mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Results;

using Pelvazo.Primitives;

namespace ObmeDor.Core.Analytics.CubeModel
{
    public static class CubeModelPipelineMeasureGroupExtensions
    {
        /// <summary>
        /// Convenience overload that reads the pipeline's own schema.
        /// </summary>
        public static IReadOnlyList<IColumnWithAnalytics> Measures(this IPipeline pipeline)
        {            
            if (!pipeline.Analytics.MeasureGroupEnabled)
            {
                return Array.Empty<IColumnWithAnalytics>();
            }

            return pipeline.Measures(pipeline.Schema);
        }
        
        public static IReadOnlyList<IColumnWithAnalytics> Measures(this IPipeline pipeline, IPipelineTableSchema schema)
        {
            if (!pipeline.Analytics.MeasureGroupEnabled)
            {
                return [];
            }

            if (pipeline.MaterializationMode != PipelineMaterializationMode.TrackChanges)
            {
                return new ColumnWithAnalyticsBuilder().Build(pipeline, schema)
                    .Where(c => c.MeasureAnalytics.Enabled)
                    .ToList();
            }

            // TrackChanges (Graph) pipelines only expose enabled measures
            // aggregated with Sum.
            return new ColumnWithAnalyticsBuilder().Build(pipeline, schema)
                .Where(c => c.MeasureAnalytics is
                    {
                        Enabled: true,
                        AggregationType: MeasureAggregationType.Sum
                    })
                .ToList();
        }

        public static IReadOnlyList<ICubeRelationship> CubeRelationships(this IPipeline pipeline)
        {
            if (!pipeline.Analytics.MeasureGroupEnabled)
            {
                return [];
            }

            return pipeline.CubeRelationships
                .Where(ShouldCreateInCube)
                .ToList();
        }

        /// <summary>
        /// A null target, a target whose dimension is disabled, or a LiteMode dimension fails the
        /// pattern and returns false. A target that matches is still rejected when it is
        /// materialized in TrackChanges mode.
        /// </summary>
        private static bool ShouldCreateInCube(ICubeRelationship relationship)
        {
            var resolved = relationship.ResolvePrimaryKey();
            var analytics = resolved?.Analytics;

            if (analytics is { DimensionEnabled: true, DimensionAnalytics: { LiteMode: false } })
            {
                // The null-forgiving operator holds here because the pattern above only matches a
                // non-null analytics object taken from a non-null resolved pipeline.
                var materializationMode = resolved!.MaterializationMode;

                return materializationMode != PipelineMaterializationMode.TrackChanges;
            }

            return false;
        }

        public static IReadOnlyList<ITabularDaxMeasureAnalytics> DaxMeasures(this IPipeline pipeline)
        {
            if (!pipeline.Analytics.MeasureGroupEnabled)
            {
                return [];
            }

            // Only values whose Enabled flag is set are kept.
            return pipeline.Analytics.TabularAnalytics.Values
                .Where(d => d.Enabled)
                .ToList();
        }
    }
}
