/*
 * Job that, for one model process work item, may first upgrade the model's solution and then
 * processes the model. CreateChildren builds up to two child jobs and stores them in properties.
 * BootstrappedChildren then yields them in upgrade-then-process order. Until CreateChildren has
 * run, both properties are null and no children are listed. An error in the job makes it fail, as
 * set by ErrorBehavior.
 */
using Serilog;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.ModelUpdate;

namespace ObmeDor.UI.Processing;

public class UpgradeAndProcessModelResourceJob : BootstrappingJob, IUpgradeAndProcessModelResourceJob
{
    private readonly ILifetimeScope scope;
    private readonly SwitchingModelProcessingModule modelProcessingModule;
    private readonly ModelProcessWorkItem modelProcessWorkItem;
    private readonly IModelUpdater modelUpdater;
    private readonly IInsecureResourceService insecureResourceService;
    private readonly IReadOnlySolutionModelPropertiesResolver readOnlySolutionModelPropertiesResolver;

    public UpgradeAndProcessModelResourceJob(
        ILifetimeScope scope,
        SwitchingModelProcessingModule modelProcessingModule,
        ModelProcessWorkItem modelProcessWorkItem,
        IModelUpdater modelUpdater,
        IInsecureResourceService insecureResourceService,
        IReadOnlySolutionModelPropertiesResolver readOnlySolutionModelPropertiesResolver
    )
    {
        this.scope = scope;
        this.modelProcessingModule = modelProcessingModule;
        this.modelProcessWorkItem = modelProcessWorkItem;
        this.modelUpdater = modelUpdater;
        this.insecureResourceService = insecureResourceService;
        this.readOnlySolutionModelPropertiesResolver = readOnlySolutionModelPropertiesResolver;
    }

    /// <summary>
    /// Set by CreateChildren. When present, it is listed after the upgrade job.
    /// </summary>
    public BootstrappingProcessModelResourceJob? BootstrappingProcessModelResourceJob { get; set; }
    /// <summary>
    /// Stays null unless the work item is scheduled, the upgrade switch is on, and read-only
    /// solution properties were resolved for the model.
    /// </summary>
    public SolutionUpgradeJob? SolutionUpgradeJob { get; set; }
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override IEnumerable<IJob> BootstrappedChildren
    {
        get
        {
            // The upgrade job comes first, so the model is upgraded before it is processed.
            if (SolutionUpgradeJob != null)
                yield return SolutionUpgradeJob;

            if (BootstrappingProcessModelResourceJob != null)
                yield return BootstrappingProcessModelResourceJob;
        }
    }

    protected override void CreateChildren(ILogger logger)
    {
        // Resource properties are loaded once and shared by the upgrade decision and the
        // processing job.
        var modelResourceProperties = insecureResourceService.GetResourceProperties(modelProcessWorkItem.ModelId);
        if (modelProcessWorkItem.IsScheduled && ModellerSwitch.SolutionUpgradeOnScheduledModelProcess.Enabled)
        {
            var readOnlyModelProps =
                readOnlySolutionModelPropertiesResolver.Resolve(modelResourceProperties);

            // When the resolver yields nothing, OrNull leaves SolutionUpgradeJob null and only
            // processing is listed.
            SolutionUpgradeJob = readOnlyModelProps
                .Select(p => new SolutionUpgradeJob(modelUpdater, p))
                .OrNull();
        }

        // The processing child is always created, whether or not an upgrade job exists.
        BootstrappingProcessModelResourceJob = new BootstrappingProcessModelResourceJob(
            scope: scope,
            modelProcessingModule: modelProcessingModule,
            modelProcessWorkItem: modelProcessWorkItem,
            properties: modelResourceProperties);
    }
}
