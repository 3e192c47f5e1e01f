/*
 * Adds one system index over the start-of-day and end-of-day columns, but only for pipelines
 * loaded from date settings; every other loader kind yields an empty sequence. The index is built
 * only when both columns are present in the pipeline schema. It is flagged for both the staging
 * and the warehouse tables, with the start column before the end column.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Date.Columns;

namespace ObmeDor.Core.DomainModel.Pipelines.Indexes;

[SingleInstance]
public class DatePipelineIndexes : ISystemPipelineIndexes
{
    public IEnumerable<ISystemPipelineIndex> Get(IPipeline pipeline)
    {
        return pipeline.Match(
            (IPipeline<IFromDataSourceTableLoader> _) => [],
            (IPipeline<IFromDataSourceQueryLoader> _) => [],
            (IPipeline<IFromDateSettingsLoader> datePipeline) => DateBoundariesIndex(datePipeline.Schema).AsIEnumerable(),
            (IPipeline<IFromDataEntryLoader> _) => [],
            (IPipeline<IFromPipelineLoader> _) => [],
            (IPipeline<IFromWarehouseQueryLoader> _) => []
        );
    }


    /// <summary>
    /// Both columns are looked up by the ids of fresh StartOfDayColumn and EndOfDayColumn
    /// instances. If either lookup returns null the result is None, so a schema with only one of
    /// the two columns gets no index rather than a one-column index.
    /// </summary>
    private static Maybe<ISystemPipelineIndex> DateBoundariesIndex(IPipelineTableSchema pipelineSchema)
    {
        var start = pipelineSchema[new StartOfDayColumn().ColumnId];
        var end = pipelineSchema[new EndOfDayColumn().ColumnId];

        if (start == null || end == null)
            return Maybe.None<ISystemPipelineIndex>();

        return new SystemPipelineIndex("Date Boundary (UTC)", SystemIndexText.DateBoundaryUtcIndexDesc, false,
            [IndexColumn(start), IndexColumn(end)], PipelineIndexLocation.Staging | PipelineIndexLocation.Warehouse);
    }

    private static PipelineIndexColumn IndexColumn(IColumn column)
    {
        return new PipelineIndexColumn(PipelineIndexColumnId.New(), new LocalColumnReference(column));
    }
}
