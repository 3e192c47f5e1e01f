/*
 * Holds what processing contexts share: the last created table, the created views with AddView,
 * the pipeline name and the warehouse table id.
 */
using System.Collections.Generic;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Results;

public interface IProcessingContextBase
{
    ITableId LastCreatedTableId { get; }

    IReadOnlyList<ITableId> CreatedViews { get; }

    void AddView(ITableId view);
    
    DatabaseName PipelineName { get; }
    
    IWarehouseTableId WarehouseTableId { get; }
}
