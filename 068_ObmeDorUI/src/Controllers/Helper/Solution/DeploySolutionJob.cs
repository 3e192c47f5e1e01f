/*
 * Groups the steps that deploy a solution into one aggregate job and fixes their run order. The
 * order is: model import, structure scripts, optional imported-role configuration, removal of
 * relationships missing a primary key, pipeline refresh, then optional analytics deployment. The
 * two optional steps arrive as Maybe values and are left out of the sequence when absent.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Controllers.Helper.ModelCreation;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class DeploySolutionJob : AggregateJob, IInitializeNewlyCreatedModelJob
{
    private readonly RemoveRelationshipsWithMissingPrimaryKeyJob _removeRelationshipsWithMissingPrimaryKeyJob;
    private readonly Maybe<ConfigureImportedRolesJob> _importedRolesJob;

    public DeploySolutionJob(ImportModelJob importModelJob, RemoveRelationshipsWithMissingPrimaryKeyJob removeRelationshipsWithMissingPrimaryKeyJob, IRefreshPipelinesJob refreshPipelinesJob, Maybe<DeployAnalyticsJob> deployAnalyticsJob, RunStructureScriptsJob runStructureScriptsJob, Maybe<ConfigureImportedRolesJob> importedRolesJob)
    {
        _removeRelationshipsWithMissingPrimaryKeyJob = removeRelationshipsWithMissingPrimaryKeyJob;
        _importedRolesJob = importedRolesJob;
        ImportModelJob = importModelJob;
        RefreshPipelinesJob = refreshPipelinesJob;
        DeployAnalyticsJob = deployAnalyticsJob;
        RunStructureScriptsJob = runStructureScriptsJob;
    }

    public ImportModelJob ImportModelJob { get; }
    public RunStructureScriptsJob RunStructureScriptsJob { get; }
    public IRefreshPipelinesJob RefreshPipelinesJob { get; }
    public Maybe<DeployAnalyticsJob> DeployAnalyticsJob { get; }

    /// <summary>
    /// An iterator builds this sequence, so it is produced afresh on each enumeration. The yield
    /// order here, not the constructor's parameter order, decides which step runs first.
    /// </summary>
    protected override IEnumerable<IJob> Children
    {
        get
        {
            yield return ImportModelJob;
            yield return RunStructureScriptsJob;

            // OrNull gives null when no roles job was supplied, and then nothing is yielded for
            // that step.
            var importedRolesJob = _importedRolesJob.OrNull();
            if (importedRolesJob is not null)
                yield return importedRolesJob;

            yield return _removeRelationshipsWithMissingPrimaryKeyJob;
            yield return RefreshPipelinesJob;
            var job = DeployAnalyticsJob.OrNull();
            if(job is not null)
                yield return job;
        }
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Skip;
}
