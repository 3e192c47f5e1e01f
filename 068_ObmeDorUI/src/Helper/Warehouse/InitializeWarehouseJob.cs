/*
 * Groups warehouse setup into two child jobs: the injected creation job and a parallel
 * structure-scripts job built from the model. StructureScriptsJob is null until CreateChildren
 * sets it, so BootstrappedChildren enumerated earlier would yield null as its second child. The
 * children are always yielded in a fixed order, creation first and scripts second.
 */
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Helper.Warehouse;

[NoAutomaticRegistration]
public class InitializeWarehouseJob : BootstrappingJob, IInitializeWarehouseJob
{
    private readonly IReadOnlyModel _model;
    private readonly IParallelStructureScriptsJobFactory _parallelStructureScriptsJobFactory;

    public InitializeWarehouseJob(
        IReadOnlyModel model,
        IParallelStructureScriptsJobFactory parallelStructureScriptsJobFactory,
        ICreateWarehouseJob createWarehouseJob)
    {
        _model = model;
        _parallelStructureScriptsJobFactory = parallelStructureScriptsJobFactory;
        CreateWarehouseJob = createWarehouseJob;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override void CreateChildren(ILogger logger)
    {
        StructureScriptsJob = CreateProcessScriptsJob();
    }

    private IParallelStructureScriptsJob CreateProcessScriptsJob()
    {
        // ToArray copies the model's structure scripts at the moment the children are created, so
        // the scripts job gets that fixed set.
        var structures = _model.StructureScripts.ToArray();
        // The scripts job is given Fail behaviour, matching this job's own ErrorBehavior.
        return _parallelStructureScriptsJobFactory.Create(structures, JobErrorBehavior.Fail);
    }

    protected override IEnumerable<IJob> BootstrappedChildren
    {
        get
        {
            yield return CreateWarehouseJob;
            yield return StructureScriptsJob;
        }
    }

    public IParallelStructureScriptsJob StructureScriptsJob { get; private set; }
    public ICreateWarehouseJob CreateWarehouseJob { get; }
}
