/*
 * Detects a single primary key column from a pipeline's loaded data and makes it the loader's
 * primary key. PerformActionForPipeline asks the key detector, using the warehouse command
 * executor and the table id supplied by the table id provider. When a column is found, the
 * detected column becomes the loader's key with no additional keys. Its data type may then be
 * overridden to one the warehouse accepts for primary keys, with the change cascaded through the
 * pipeline. Only after that are the loader keys copied to the pipeline keys. If no column is
 * detected, nothing is changed.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class DetectLoaderPrimaryKeyFromDataJob : PipelineJob
{
    private readonly IPipeline<IFromDataSourceTableLoader> _pipeline;
    private readonly IPrimaryKeyDetector keyDetector;
    private readonly ICopyLoaderKeysToPipelineKeysUpdater pipelineKeysUpdater;
    private readonly IWarehouseCapabilitiesProvider warehouseCapabilitiesProvider;
    private readonly IWarehouseOperationContext warehouseOperationContext;
    private readonly KeyDetectionOptions options;
    private readonly IPreviewTableIdProvider tableIdProvider;
    private readonly IChangeColumnStepCascader changeColumnStepCascader;

    public DetectLoaderPrimaryKeyFromDataJob(IPipeline<IFromDataSourceTableLoader> pipeline, IPrimaryKeyDetector keyDetector, ICopyLoaderKeysToPipelineKeysUpdater pipelineKeysUpdater,
        IWarehouseCapabilitiesProvider warehouseCapabilitiesProvider,
        IWarehouseOperationContext warehouseOperationContext, KeyDetectionOptions options, IPreviewTableIdProvider tableIdProvider, IChangeColumnStepCascader changeColumnStepCascader) : base(pipeline)
    {
        _pipeline = pipeline;
        this.keyDetector = keyDetector;
        this.pipelineKeysUpdater = pipelineKeysUpdater;
        this.warehouseCapabilitiesProvider = warehouseCapabilitiesProvider;
        this.warehouseOperationContext = warehouseOperationContext;
        this.options = options;
        this.tableIdProvider = tableIdProvider;
        this.changeColumnStepCascader = changeColumnStepCascader;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        // The table id decides which table the detector reads; the preview factory passes the
        // preview loader job here, so detection then runs against that job's preview table.
        var keyColumn = keyDetector.DetectKeyColumn(_pipeline, options, warehouseOperationContext.CommandExecutor, tableIdProvider.TableId, cancellationToken);
        if (keyColumn != null)
        {
            // The detected column is wrapped as a local reference and passed with an empty set of
            // additional keys.
            _pipeline.Loader.SetKeys(new LocalColumnReference(keyColumn), Enumerable.Empty<ILocalColumnReference>());
            // The type override and its cascade run before the pipeline keys are updated, so the
            // keys are copied from a loader whose key column already has its final type.
            OverridePrimaryKeyDataTypeIfNecessary(keyColumn);
            pipelineKeysUpdater.UpdatePipelineKeys(_pipeline);
        }

        return Task.CompletedTask;
    }
    
    /// <summary>
    /// Makes sure the key column's type is one the warehouse accepts for a primary key, and changes
    /// the loader only when it is not.
    /// </summary>
    private void OverridePrimaryKeyDataTypeIfNecessary(IColumn keyColumn)
    {
        // The judge maps the column's current type to a type valid for a primary key; when the two
        // are equal, the column is left untouched.
        var dataType = warehouseCapabilitiesProvider.WarehouseCapabilities.SupportedPrimaryKeyDataTypeJudge.GetValidDataTypeForPrimaryKey(keyColumn.DataType);
        if (!keyColumn.DataType.Equals(dataType))
        {
            var overrideOptions = new LoaderColumnUpdateOptions(dataType);
            // The override is stored on the loader under the column id, and the cascade then
            // carries the changed column through the pipeline's steps.
            _pipeline.Loader.SetOverride(keyColumn.Id, overrideOptions);
            changeColumnStepCascader.CascadeColumnChangesInPipeline(_pipeline, keyColumn.Id);
        }
    }
}
