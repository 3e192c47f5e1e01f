/*
 * Turns a pipeline's index definitions into WarehouseIndex values for the staging and warehouse
 * tables. System indexes are chosen by their location flags. User indexes go to the warehouse for
 * the Table mode and to staging for the View and TrackChanges modes, according to the pipeline's
 * derived materialization mode. Any index whose columns cannot all be resolved against the given
 * schema is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Indexes;

public class PipelineWarehouseIndexes : IPipelineWarehouseIndexes
{
    private readonly IPipelineIndexes _pipelineIndexes;

    public PipelineWarehouseIndexes(IPipelineIndexes pipelineIndexes)
    {
        _pipelineIndexes = pipelineIndexes;
    }

    public IEnumerable<WarehouseIndex> ValidStagingIndexes(IPipeline pipeline, IPipelineTableSchema schema,
        IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
    {
        IEnumerable<WarehouseIndex> systemIndexes = SystemIndexes(pipeline, schema, PipelineIndexLocation.Staging);

        // In Table mode only system indexes reach staging, while View and TrackChanges also add
        // the user indexes here; any other mode throws.
        return pipeline.GetDerivedMaterializationMode() switch
        {
            WarehouseMaterializationMode.Table => systemIndexes,
            WarehouseMaterializationMode.View or WarehouseMaterializationMode.TrackChanges =>
                systemIndexes.Concat(UserIndexes(pipeline, schema)),
            _ => throw new ArgumentOutOfRangeException("GetDerivedMaterializationMode")
        };
    }

    public IEnumerable<WarehouseIndex> ValidWarehouseIndexes(IPipeline pipeline,
        IPipelineTableSchema schema,
        IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
    {
        IEnumerable<WarehouseIndex> systemIndexes = SystemIndexes(pipeline, schema, PipelineIndexLocation.Warehouse);

        // This mirrors the staging rule: user indexes are placed on the warehouse table only in
        // Table mode.
        return pipeline.GetDerivedMaterializationMode() switch
        {
            WarehouseMaterializationMode.Table => systemIndexes.Concat(UserIndexes(pipeline, schema)),
            WarehouseMaterializationMode.View or WarehouseMaterializationMode.TrackChanges =>
                systemIndexes,
            _ => throw new ArgumentOutOfRangeException("GetDerivedMaterializationMode")
        };
    }

    /// <summary>
    /// Because HasFlag is used, an index flagged Staging | Warehouse is returned for either
    /// location, while one flagged only Staging is skipped when the location is Warehouse.
    /// </summary>
    private IEnumerable<WarehouseIndex> SystemIndexes(IPipeline pipeline, IPipelineTableSchema schema, PipelineIndexLocation location)
    {
        return _pipelineIndexes.SystemGenerated(pipeline)
            .Where(index => index.Location.HasFlag(location))
            .Select(index => CreateIndex(schema, index))
            .NotNull();
    }

    private IEnumerable<WarehouseIndex> UserIndexes(IPipeline pipeline, IPipelineTableSchema schema)
    {
        return _pipelineIndexes.UserDefined(pipeline)
            .Select(index => CreateIndex(schema, index))
            .NotNull();
    }

    /// <summary>
    /// Returns null when any column reference fails to resolve, and the callers' NotNull then
    /// discards it. An index with zero columns passes the null check, gives an empty name array and
    /// throws ArgumentException.
    /// </summary>
    private static WarehouseIndex? CreateIndex(IPipelineTableSchema schema, IPipelineIndex index)
    {
        IColumn[] columns = ResolveColumns(index, schema).ToArray();

        if (columns.Any(c => c == null))
            return null;

        // Uses the columns' database names, in the order of the index's columns.
        string[] columnReferences = columns.NotNull().Select(column => (string)column.Name.Database).ToArray();

        if (columnReferences.None())
            throw new ArgumentException("columns can't be empty", nameof(columns));

        return new WarehouseIndex(
            index.Name,
            index.IsUnique,
            columnReferences,
            index.IndexType);
    }

    private static IEnumerable<IColumn> ResolveColumns(
        IPipelineIndex index,
        IPipelineTableSchema pipelineSchema)
    {
        return index.Columns.Select(indexColumn => indexColumn.Column.Resolve(pipelineSchema));
    }
}
