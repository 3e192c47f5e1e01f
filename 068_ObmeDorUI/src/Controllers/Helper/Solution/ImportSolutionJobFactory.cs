/*
 * Assembles a DeploySolutionJob for a list of module names. Each call creates a new import job
 * through the import-model factory, a new analytics job through its factory, and a new
 * RunStructureScriptsJob. The relationship-removal job, the pipeline-refresh job and the roles job
 * are the single instances injected into this factory, and they are handed to every job it
 * creates.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class ImportSolutionJobFactory : IImportSolutionJobFactory
{
    private readonly IReadOnlyModel _model;
    private readonly IImportModelJobFactory _importModelJobFactory;
    private readonly RemoveRelationshipsWithMissingPrimaryKeyJob _removeRelationshipsWithMissingPrimaryKeyJob;
    private readonly IRefreshPipelinesJob _refreshPipelinesJob;
    private readonly IDeployAnalyticsJobFactory _deployAnalyticsJobFactory;
    private readonly IParallelStructureScriptsJobFactory _parallelStructureScriptsJobFactory;
    private readonly IShouldDeployRolesJudge _deployRolesJudge;
    private readonly ConfigureImportedRolesJob _configureImportedRolesJob;

    public ImportSolutionJobFactory(
        IReadOnlyModel model,
        IImportModelJobFactory importModelJobFactory,
        RemoveRelationshipsWithMissingPrimaryKeyJob removeRelationshipsWithMissingPrimaryKeyJob,
        IRefreshPipelinesJob refreshPipelinesJob,
        IDeployAnalyticsJobFactory deployAnalyticsJobFactory,
        IParallelStructureScriptsJobFactory parallelStructureScriptsJobFactory,
        IShouldDeployRolesJudge deployRolesJudge,
        ConfigureImportedRolesJob configureImportedRolesJob)
    {
        _model = model;
        _importModelJobFactory = importModelJobFactory;
        _removeRelationshipsWithMissingPrimaryKeyJob = removeRelationshipsWithMissingPrimaryKeyJob;
        _refreshPipelinesJob = refreshPipelinesJob;
        _deployAnalyticsJobFactory = deployAnalyticsJobFactory;
        _parallelStructureScriptsJobFactory = parallelStructureScriptsJobFactory;
        _deployRolesJudge = deployRolesJudge;
        _configureImportedRolesJob = configureImportedRolesJob;
    }

    /// <summary>
    /// The arguments follow DeploySolutionJob's constructor order, not its run order. The roles job
    /// is included only when ShouldDeployRoles is true. Otherwise null is passed in its place, so
    /// the deploy sequence has no roles step.
    /// </summary>
    public DeploySolutionJob CreateImportSolutionJob(IReadOnlyList<string> moduleNames) => new(
        _importModelJobFactory.CreateJob(moduleNames),
        _removeRelationshipsWithMissingPrimaryKeyJob,
        _refreshPipelinesJob,
        _deployAnalyticsJobFactory.CreateDeployAnalyticsJob(),
        new RunStructureScriptsJob(_model, _parallelStructureScriptsJobFactory),
        _deployRolesJudge.ShouldDeployRoles ? _configureImportedRolesJob : null
    );
}
