using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational;

/// <summary>
/// The table ids processing writes to (the preview generator's live counterpart; no file held it). Warehouse and
/// history tables keep the ids stored on the pipeline and step; the change-tracking table and its compensating view
/// are named after the pipeline's warehouse table (the schema info adds their suffixes); REST results go to the
/// table their settings name; forecasts to the step's result table; the process timestamp to the Pelvazo table
/// InitializeWarehouseTimestampJob fills.
/// </summary>
[SingleInstance(As = new[] { typeof(IProcessTableIdGenerator) })]
public class ProcessTableIdGenerator : IProcessTableIdGenerator
{
    private readonly IRestResultTableIdProvider _restResultTableIdProvider;

    public ProcessTableIdGenerator(IRestResultTableIdProvider restResultTableIdProvider)
    {
        _restResultTableIdProvider = restResultTableIdProvider;
    }

    public IWarehouseTableId CreateWarehouseTableId(IPipeline pipeline) => pipeline.WarehouseTableId;

    public ChangeTrackingTableId CreateChangeTrackingTableId(IPipeline pipeline) => new ChangeTrackingTableId(pipeline.WarehouseTableId.Table);

    public ChangeTrackingViewId CreateChangeTrackingViewId(IPipeline pipeline) => new ChangeTrackingViewId(pipeline.WarehouseTableId.Table);

    public HistoryTableId CreateHistoryTableId(IHistoryStep historyStep) => historyStep.HistoryTableId;

    public RestResultTableId CreateRestResultTableId(RestSettings restSettings) => _restResultTableIdProvider.GetResultTableId(restSettings);

    public ForecastingResultTableId CreateForecastingResultTableId(ForecastingSettings forecastingSettings) =>
        new ForecastingResultTableId(forecastingSettings.ResultTable);

    public ITableId CreateProcessTimestampTableId() => new PelvazoTableId(WarehouseIncrementalLoadSchema.ProcessTimestampTableName);
}
