/*
 * Chooses the warehouse key columns that identify a dimension's rows and the key columns behind a
 * single attribute. The key method picks one of three shapes by pipeline mode: LiteMode
 * dimensions, TrackChanges pipelines whose dimension analytics are not LiteMode, and all other
 * pipelines. Each shape becomes warehouse columns with SQL data types and a null third argument.
 * The attribute method only forwards to the column-with-additional-keys extension.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Analytics.CubeModel
{
    /// <summary>
    /// Registered through the Autofac attribute as one shared instance behind its interface, which
    /// works because the class keeps no fields.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAttributeKeyColumnsProvider) })]
    public class AttributeKeyColumnsProvider : IAttributeKeyColumnsProvider
    {

        public IReadOnlyList<WarehouseTableColumn> GetKeyAttributeKeyColumns(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
        {
            // LiteMode dimensions with more than one hierarchy-enabled, non-PK column
            // use a synthetic composite [Pelvazo_LiteMode_PK] key.
            if (pipeline.Analytics.DimensionAnalytics.LiteMode)
            {
                var nonKeyAttributes = CubeModelPipelineDimensionExtensions
                    .GetHierarchyEnabledNonKeyAttributesWithAdditionalKeys(pipeline, pipelineSchema)
                    .ToArray();

                // With two or more such attributes, one composite key column typed by
                // CompositeKeyHelper replaces them all. With exactly one attribute, or none, the
                // attributes themselves are returned, so zero attributes yields an empty list.
                if (nonKeyAttributes.Length > 1)
                {
                    return new[]
                    {
                        new WarehouseTableColumn(
                            "Pelvazo_LiteMode_PK",
                            CompositeKeyHelper.CompositeKeyDataType.ToSqlDataType(),
                            null)
                    };
                }

                return nonKeyAttributes
                    .Select(c => new WarehouseTableColumn(c.Name.Database, c.DataType.ToSqlDataType(), null))
                    .ToArray();
            }

            // Graph pipelines (TrackChanges mode) also include the revision ID column.
            if (pipeline?.MaterializationMode == PipelineMaterializationMode.TrackChanges
                && pipeline.Analytics?.DimensionAnalytics is { LiteMode: false })
            {
                var graphColumns = new List<WarehouseTableColumn>();

                graphColumns.AddRange(pipeline
                    .CubeKeyColumns(pipelineSchema)
                    .Select(c => new WarehouseTableColumn(c.Name.Database, c.DataType.ToSqlDataType(), null)));

                // Added after the cube key columns, so the revision ID is always the last key
                // column for these TrackChanges pipelines.
                graphColumns.Add(new WarehouseTableColumn(
                    "Pelvazo_RevisionId",
                    ChangeTracking.RevisionIdDataType,
                    null));

                return graphColumns;
            }

            return pipeline.CubeKeyColumns(pipelineSchema)
                .Select(c => new WarehouseTableColumn(c.Name.Database, c.DataType.ToSqlDataType(), null))
                .ToArray();
        }

        public IReadOnlyList<IColumn> GetAttributeKeyColumns(IPipeline pipeline, IPipelineTableSchema pipelineSchema, IColumn column)
        {
            return pipeline.ColumnWithAdditionalKeys(pipelineSchema, column)
                .ToArray();
        }
    }
}
