/*
 * Runs the automatic dimension pass for a pipeline. Attribute analytics are populated only for
 * columns present in both the loader's staging schema and the pipeline schema. The pass then marks
 * the dimension as Regular and enables it only when three checks hold. Columns found in just one
 * of the two schemas get no attribute population here.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.AnalyticsPopulation;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation.Analytics;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Analytics.AnalyticsPopulation
{
    [SingleInstance(As = new[] { typeof(IDimensionAnalyticsPopulator) })]
    class DimensionAnalyticsPopulator : IDimensionAnalyticsPopulator
    {
        private readonly IAttributeAnalyticsPopulator attributeAnalyticsPopulator;
        private readonly IIsDataTypeSupportedInCubeColumnJudge isDataTypeSupportedInCubeColumnJudge;
        private readonly ColumnWithAnalyticsBuilder columnWithAnalyticsBuilder;

        public DimensionAnalyticsPopulator(IAttributeAnalyticsPopulator attributeAnalyticsPopulator, 
                                           IIsDataTypeSupportedInCubeColumnJudge isDataTypeSupportedInCubeColumnJudge, 
                                           ColumnWithAnalyticsBuilder columnWithAnalyticsBuilder)
        {
            this.attributeAnalyticsPopulator           = attributeAnalyticsPopulator;
            this.isDataTypeSupportedInCubeColumnJudge = isDataTypeSupportedInCubeColumnJudge;
            this.columnWithAnalyticsBuilder           = columnWithAnalyticsBuilder;
        }

        public void Populate(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
        {
            // Columns are matched by Id, and Intersect yields staging-schema elements in their
            // order, with repeated Ids dropped.
            var selectedColumns = pipeline.Loader.StagingSchema.Columns.Intersect(pipelineSchema.Columns, Pelvazo.Collections.GenericEqualityComparer.PropertyComparer<IColumn, ColumnId>(c => c.Id));
            selectedColumns.ForEach(c => Populate(pipeline, c));
            // The type is set to Regular even when the next line leaves the dimension disabled.
            pipeline.Analytics.DimensionType = AnalyticsDimensionType.Regular;
            // Requires a primary key, at least one enabled attribute, and no enabled attribute or
            // measure with an unsupported data type. The checks short-circuit left to right, so
            // Build runs at most twice.
            pipeline.Analytics.DimensionEnabled = pipeline.Analytics.PrimaryKeyColumnId != null && HasAttributes(pipeline, pipelineSchema) && HasNoInvalidDataTypesAsAttributesOrMeasures(pipeline, pipelineSchema);
        }

        private void Populate(IPipeline pipeline, IColumn column)
        {
            attributeAnalyticsPopulator.Populate(column, pipeline.Loader.DataInfo, pipeline.CubeRelationships, pipeline.Analytics);
        }

        private bool HasAttributes(IPipeline pipeline, IPipelineTableSchema schema)
        {
            return columnWithAnalyticsBuilder.Build(pipeline, schema).Any(a => a.AttributeAnalytics.Enabled);
        }
                        
        // Measure flags are read as they stand when this runs. Example: one enabled attribute
        // whose data type the judge rejects makes this false, while a column with neither flag
        // enabled is ignored whatever its type.
        private bool HasNoInvalidDataTypesAsAttributesOrMeasures(IPipeline pipeline, IPipelineTableSchema schema)
        {
            return columnWithAnalyticsBuilder.Build(pipeline, schema)
                                             .Where(a => a.MeasureAnalytics.Enabled || a.AttributeAnalytics.Enabled)
                                             .None(a => !isDataTypeSupportedInCubeColumnJudge.IsValidDataType(a.DataType));
        }
    }
}
