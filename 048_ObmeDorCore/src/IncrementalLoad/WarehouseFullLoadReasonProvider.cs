/*
 * Decides from pipeline settings and the input schema whether a full warehouse load is required,
 * returning the first reason found or null when incremental loading may proceed. Since checks run
 * in a fixed order, a pipeline failing several reports only the earliest.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.IncrementalLoad;

[SingleInstance(As = new []{typeof(IWarehouseFullLoadReasonProvider)})]
public class WarehouseFullLoadReasonProvider: IWarehouseFullLoadReasonProvider
{
    private readonly IPipelineEnforcesUniquenessJudge _pipelineEnforcesUniquenessJudge;

    public WarehouseFullLoadReasonProvider(IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge)
    {
        _pipelineEnforcesUniquenessJudge = pipelineEnforcesUniquenessJudge;
    }

    public IFullLoadReason? GetStaticFullLoadReason(IPipeline pipeline, WarehouseTableSchema inputSchema)
    {
        // Track-changes pipelines never get a reason here, even without keys or a modified-time
        // column.
        if (pipeline.MaterializationMode == PipelineMaterializationMode.TrackChanges)
            return null;
        if(!_pipelineEnforcesUniquenessJudge.WillEnforceUniqueness(pipeline))
        {
            return new FullLoadReason(FullLoadReasonCode.KeyUniquenessNotEnforced);
        }
        // Auto mode passes even with incremental loading switched off, while any other mode then
        // forces a full load.
        if(!pipeline.PerformWarehouseIncrementalLoad && pipeline.MaterializationMode != PipelineMaterializationMode.Auto)
        {
            return new FullLoadReason(FullLoadReasonCode.PipelineWarehouseIncrementalIsDisabled);
        }
        if(inputSchema.KeyColumns().None())
        {
            return new FullLoadReason(FullLoadReasonCode.NoWarehouseKeysDefined);
        }
        // Some column must be recognized as the warehouse modified time.
        if(inputSchema.Columns.None(c =>
               WarehouseIncrementalLoadSchema.IsWarehouseModifiedTimeColumn(c)))
        {
            return new FullLoadReason(FullLoadReasonCode.WarehouseModifiedTimeColumnNotExistingInTable);
        }
        return null;
    }
}
