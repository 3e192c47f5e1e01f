/*
 * Applies source-provided overrides on top of analytics already filled by the automatic pass. The
 * three table-level settings are written only when the override carries a value. Each source
 * schema column goes to the column populator. Each override hierarchy is then matched by Id to an
 * existing hierarchy, or added as a new one, before its settings are copied in.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.Analytics.AnalyticsPopulation
{
    [SingleInstance(As = new[] { typeof(IAnalyticsOverridesPopulator) })]
    class AnalyticsOverridesPopulator : IAnalyticsOverridesPopulator
    {
        private readonly IColumnAnalyticsOverridesPopulator columnAnalyticsPopulator;

        public AnalyticsOverridesPopulator(IColumnAnalyticsOverridesPopulator columnAnalyticsPopulator)
        {
            this.columnAnalyticsPopulator = columnAnalyticsPopulator;
        }

        public void Populate(IPipelineAnalytics analytics, IPipelineTableSchema pipelineSchema, IPipelineTableSchema sourceSchema, AnalyticsOverrides analyticsOverrides)
        {
            // A null override leaves the automatically computed value in place; the same rule
            // holds for the next two settings.
            if (analyticsOverrides.MeasureGroupEnabled != null)
            {
                analytics.MeasureGroupEnabled = analyticsOverrides.MeasureGroupEnabled.Value;
            }

            if (analyticsOverrides.DimensionEnabled != null)
            {
                analytics.DimensionEnabled = analyticsOverrides.DimensionEnabled.Value;
            }

            if (analyticsOverrides.DimensionType != null)
            {
                analytics.DimensionType = analyticsOverrides.DimensionType.Value;
            }

            // Iterates the source schema's columns, not the pipeline's; the column populator
            // receives both schemas.
            foreach (var column in sourceSchema.Columns)
            {
                columnAnalyticsPopulator.Populate(analytics, pipelineSchema, sourceSchema, column, analyticsOverrides);
            }

            foreach (var sourceHierarchy in analyticsOverrides.DimensionHierarchies)
            {
                var hierarchyAnalytics = analytics.DimensionHierarchies.FirstOrDefault(h => h.Id == sourceHierarchy.Id);
                // Only a newly created hierarchy gets ForceNatural from NaturalByDefault; an
                // existing one keeps its current flag.
                if (hierarchyAnalytics == null)
                {
                    hierarchyAnalytics = new HierarchyAnalytics();
                    analytics.AddHierarchy(hierarchyAnalytics);
                    hierarchyAnalytics.ForceNatural = sourceHierarchy.NaturalByDefault;
                }

                // Runs for both matched and newly added hierarchies, so a repeated Id updates the
                // same hierarchy rather than adding a duplicate.
                hierarchyAnalytics.CopyFrom(sourceHierarchy, pipelineSchema);
            }
        }
    }
}
