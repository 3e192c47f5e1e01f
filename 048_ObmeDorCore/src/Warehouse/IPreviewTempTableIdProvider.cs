/*
 * Builds ids for temporary preview objects: step transform views, loader staging tables, warehouse
 * and history tables, REST result tables, warehouse query loader tables and a process timestamp
 * table. Most take a database name. History and REST ids come from a pipeline, and a transform
 * view id also uses the step and transform numbers, a view suffix and the step id.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.SqlGraph;
using ObmeDor.Core.DomainModel;
using System;

namespace ObmeDor.Core.Warehouse;

public interface IPreviewTempTableIdProvider
{
    StepTransformPreviewViewId CreatePreviewTempTransformViewTableId(DatabaseName physicalName, int stepNumber, string viewSuffix, int transformNumber, System.Guid stepId);
    LoaderPreviewTableId CreatePreviewTempStagingTableId(DatabaseName tableName);
    PreviewTempWarehouseTableId CreatePreviewTempWarehouseTableId(DatabaseName tableName);
    PreviewTempHistoryTableId CreatePreviewTempHistoryTableId(IPipeline pipeline, Guid stepId);
    PreviewTempRestResultTableId CreatePreviewTempRestResultTableId(IPipeline pipeline, RestSettings restSettings);
    WarehouseQueryLoaderPreviewTableId CreateWarehouseQueryPreviewTableId(DatabaseName tableName);
    ITableId CreatePreviewTempProcessTimestampTableId();
}
