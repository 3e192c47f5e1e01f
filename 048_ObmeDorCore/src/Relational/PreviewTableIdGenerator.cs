using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational;

/// <summary>
/// The table ids a preview writes to (ProcessTableIdGenerator's preview counterpart; no file held it): each comes
/// from the preview run's temp-id provider, as PipelinePreviewWarehouseTableIdGenerator does for the warehouse and
/// history tables; forecasting results keep their settings' result table, as the interface says.
/// </summary>
[SingleInstance(As = new[] { typeof(IPreviewTableIdGenerator) })]
public class PreviewTableIdGenerator : IPreviewTableIdGenerator
{
    public IPreviewTableId CreatePreviewWarehouseTableId(IPipeline pipeline, IPreviewTempTableIdProvider tableIdProvider) =>
        tableIdProvider.CreatePreviewTempWarehouseTableId(pipeline.DerivedPipelineName.Database);

    public IPreviewTableId CreatePreviewHistoryTableId(IPipeline pipeline, IHistoryStep historyStep, IPreviewTempTableIdProvider tableIdProvider) =>
        tableIdProvider.CreatePreviewTempHistoryTableId(pipeline, historyStep.Id);

    public IPreviewTableId CreatePreviewRestResultTableId(IPipeline pipeline, RestSettings restSettings, IPreviewTempTableIdProvider tableIdProvider) =>
        tableIdProvider.CreatePreviewTempRestResultTableId(pipeline, restSettings);

    public ForecastingResultTableId CreateForecastingResultTableId(ForecastingSettings forecastingSettings) =>
        new ForecastingResultTableId(forecastingSettings.ResultTable);

    public ITableId CreateProcessTimestampTableId(IPreviewTempTableIdProvider tableIdProvider) =>
        tableIdProvider.CreatePreviewTempProcessTimestampTableId();
}
