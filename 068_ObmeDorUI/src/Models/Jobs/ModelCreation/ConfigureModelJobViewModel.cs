/*
 * Builds the child tree nodes for a model-configuration job. ChildJobs asks the job's
 * InitializeNewlyCreatedModelJob which case it holds. For a DeploySolutionJob, ForDeploySolution
 * yields a fixed sequence of step view models; any other case yields nothing. A default-roles node
 * follows in every case. Most refresh steps are optional on the refresh job, so each helper
 * returns a placeholder built from the parent refresh job when the step is null, and a real view
 * model otherwise. Children are created lazily, so every read of ChildJobs builds new node
 * objects.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Controllers.Helper.ModelCreation;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Models.Jobs.Processing;
using ObmeDor.UI.Models.Jobs.Solution;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.ModelCreation;

public class ConfigureModelJobViewModel : JobViewModel
{
    private readonly IConfigureModelJob _configureModelJob;
    private readonly IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;
    private readonly ITimeFormatter _timeFormatter;

    public ConfigureModelJobViewModel(IConfigureModelJob job, ITimeFormatter timeFormatter, IProcessScriptJobViewModelFactory processScriptJobViewModelFactory)
        : base(job, timeFormatter)
    {
        _timeFormatter = timeFormatter;
        _configureModelJob = job;
        _processScriptJobViewModelFactory = processScriptJobViewModelFactory;
    }

    public override Enum Code => InitializeModelJobCode.CreateModel;

    /// <summary>
    /// Id is the runtime type's full name, so every instance of this class reports the same Id.
    /// </summary>
    public override string Id => GetType().ToString();

    public override IEnumerable<IJobViewModelTreeNode> ChildJobs
    {
        get
        {
            // Match runs the handler for whichever case the job holds. The second handler ignores
            // its argument and returns an empty array, so a non-deploy case adds no nodes before
            // the roles node.
            foreach (var childJobViewModel in _configureModelJob.InitializeNewlyCreatedModelJob.Match(
                         ForDeploySolution,
                         _ => Array.Empty<IJobViewModelTreeNode>()))
            {
                yield return childJobViewModel;
            }
            // This line runs after the match whichever case matched, so the default-roles node is
            // always the last child.
            yield return new CreateDefaultRolesJobViewModel(_configureModelJob.CreateDefaultRolesJob, _timeFormatter);
        }
    }

    /// <summary>
    /// The order of the yields is the display order: import, optional pre-structure scripts, the
    /// refresh steps, save, picklist loading, then optional analytics import.
    /// </summary>
    private IEnumerable<IJobViewModelTreeNode> ForDeploySolution(DeploySolutionJob deploySolutionJob)
    {
        yield return new ImportModelJobViewModel(deploySolutionJob.ImportModelJob, _timeFormatter);

        var preProcessScriptsGroup = deploySolutionJob.RunStructureScriptsJob.StructureScriptsJob;
        // The null-conditional access and the property pattern together skip the scripts node when
        // the group is null, when its ProcessScriptJobs is null, or when that list has zero items.
        if (preProcessScriptsGroup?.ProcessScriptJobs is {Count: > 0} preProcessScriptsGroupProcessScriptJobs)
        {
            yield return new PreStructureProcessScriptsJobViewModel(preProcessScriptsGroup, _timeFormatter, _processScriptJobViewModelFactory);
        }

        var refreshPipelinesJob = deploySolutionJob.RefreshPipelinesJob;
        yield return GetRefreshDataSourceSchemasJobViewModel(refreshPipelinesJob);
        yield return GetRefreshPipelinesSourceSchemaJobViewModel(refreshPipelinesJob);
        // Dependent-schema refresh appears twice, as pass 1 before the configuration refresh and
        // pass 2 after it. The pass number is handed to the placeholder or real view model, so the
        // two nodes can be told apart.
        yield return CreateRefreshPipelineSchemasJobViewModel(refreshPipelinesJob, refreshPipelinesJob.FirstPassRefreshDependentPipelineSchemasJob, 1);
        yield return CreateRefreshPipelinesConfigurationJobViewModel(refreshPipelinesJob);
        yield return CreateRefreshPipelineSchemasJobViewModel(refreshPipelinesJob, refreshPipelinesJob.SecondPassRefreshDependentPipelineSchemasJob, 2);
        // Save changes has no null check and no placeholder branch; SaveChangesJob is passed
        // through as it is.
        yield return CreateSaveChangesJobViewModel(refreshPipelinesJob);
        yield return CreateLoadPicklistMembersJobViewModel(refreshPipelinesJob);

        // The analytics node is added only when OrNull yields a non-null job.
        var deployAnalyticsJob = deploySolutionJob.DeployAnalyticsJob.OrNull();
        if (deployAnalyticsJob is not null)
        {
            yield return new ImportAnalyticsJobViewModel(deployAnalyticsJob, _timeFormatter);
        }
    }

    /// <summary>
    /// A null RefreshPrimaryDataSourceJob means the step has no job object, so a placeholder built
    /// from the whole refresh job stands in for it. The helpers below follow the same
    /// null-to-placeholder rule.
    /// </summary>
    private IJobViewModelTreeNode GetRefreshDataSourceSchemasJobViewModel(IRefreshPipelinesJob refreshPipelinesJob)
    {
        return refreshPipelinesJob.RefreshPrimaryDataSourceJob == null
            ? new RefreshDataSourcePlaceholderJobViewModel(refreshPipelinesJob)
            : new RefreshDataSourceJobViewModel(refreshPipelinesJob.RefreshPrimaryDataSourceJob, _timeFormatter);
    }

    private IJobViewModelTreeNode GetRefreshPipelinesSourceSchemaJobViewModel(IRefreshPipelinesJob refreshPipelinesJob)
    {
        return refreshPipelinesJob.RefreshFromDataSourceLoaderInputSchemasJob == null
            ? new RefreshFromDataSourceLoaderInputSchemaPlaceholderJobViewModel(refreshPipelinesJob)
            : new RefreshFromDataSourceLoaderInputSchemaJobViewModel(refreshPipelinesJob.RefreshFromDataSourceLoaderInputSchemasJob, _timeFormatter);
    }

    private IJobViewModelTreeNode CreateRefreshPipelinesConfigurationJobViewModel(IRefreshPipelinesJob refreshPipelinesJob)
    {
        return refreshPipelinesJob.RefreshPipelinesConfigurationJob == null
            ? new RefreshPipelinesConfigurationPlaceholderJobViewModel(refreshPipelinesJob)
            : new RefreshPipelinesConfigurationJobViewModel(refreshPipelinesJob.RefreshPipelinesConfigurationJob, _timeFormatter);
    }

    /// <summary>
    /// The pass job is taken as a separate argument, so this one helper serves both the first and
    /// the second pass.
    /// </summary>
    private IJobViewModelTreeNode CreateRefreshPipelineSchemasJobViewModel(IRefreshPipelinesJob refreshPipelinesJob, DependencyCycleCheckingRefreshDependencyPipelineSchemasJob? refreshDependentPipelineSchemasJob, int passNumber)
    {
        return refreshDependentPipelineSchemasJob == null
            ? new RefreshDependentPipelinesSchemasPlaceholderJobViewModel(refreshPipelinesJob, passNumber)
            : new RefreshDependentPipelinesSchemasJobViewModel(refreshDependentPipelineSchemasJob, _timeFormatter, passNumber);
    }

    private IJobViewModelTreeNode CreateSaveChangesJobViewModel(IRefreshPipelinesJob refreshPipelinesJob)
    {
        return new SaveChangesJobViewModel(refreshPipelinesJob.SaveChangesJob, _timeFormatter);
    }

    private IJobViewModelTreeNode CreateLoadPicklistMembersJobViewModel(IRefreshPipelinesJob refreshPipelinesJob)
    {
        return refreshPipelinesJob.LoadPicklistMembersJobGroup == null
            ? new LoadAllPicklistMembersPlaceholderJobViewModel(refreshPipelinesJob)
            : new LoadAllPicklistMembersJobViewModel(refreshPipelinesJob.LoadPicklistMembersJobGroup, _timeFormatter);
    }
}
