/*
 * Translates a deploy-solution job into the ordered job view model tree nodes shown for it, one
 * node per step. Visit is an iterator, so nothing is built until the caller enumerates it, and
 * each enumeration creates new view models. The optional steps at the start and end are left out
 * when they are absent. Every refresh step always yields a node: a real view model when the
 * matching sub-job exists, otherwise a placeholder tied to the refresh-pipelines job. A
 * save-data-source job yields no nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Controllers.Helper.ModelCreation;
using ObmeDor.UI.Models.Jobs.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.Jobs.ModelCreation;

public class InitializeNewlyCreatedModelJobViewModelFactory
    : IInitializeNewlyCreatedModelJobVisitor<IEnumerable<IJobViewModelTreeNode>>
{    
    #region Dependencies

    private readonly ITimeFormatter timeFormatter;
    private readonly IProcessScriptJobViewModelFactory processScriptJobViewModelFactory;

    #endregion

    public InitializeNewlyCreatedModelJobViewModelFactory(
        ITimeFormatter timeFormatter,
        IProcessScriptJobViewModelFactory processScriptJobViewModelFactory)
    {
        this.timeFormatter = timeFormatter;
        this.processScriptJobViewModelFactory = processScriptJobViewModelFactory;
    }

    #region IInitializeNewlyCreatedModelJobVisitor

    /// <summary>
    /// The yielded order is fixed: import, optional pre-structure scripts, data source, loader
    /// input schema, schema pass 1, configuration, schema pass 2, save changes, picklist members,
    /// optional analytics.
    /// </summary>
    public IEnumerable<IJobViewModelTreeNode> Visit(Controllers.Helper.Solution.DeploySolutionJob job)
    {
        yield return new Solution.ImportModelJobViewModel(job.ImportModelJob, this.timeFormatter);

        // The pre-structure scripts node appears only when the Safe check over StructureScriptsJob
        // reports at least one process script job. Otherwise it is skipped entirely rather than
        // replaced by a placeholder.
        if (job.RunStructureScriptsJob.StructureScriptsJob.Safe(j => j.ProcessScriptJobs.Any()))
            yield return
                new Processing.PreStructureProcessScriptsJobViewModel(
                    job.RunStructureScriptsJob.StructureScriptsJob,
                    this.timeFormatter,
                    this.processScriptJobViewModelFactory);

        // Read once and passed to all six refresh helpers, each of which inspects one of its
        // sub-job properties.
        Controllers.Helper.Solution.IRefreshPipelinesJob refreshPipelinesJob = job.RefreshPipelinesJob;
        yield return this.GetRefreshDataSourceSchemasJobViewModel(refreshPipelinesJob);
        yield return this.GetRefreshPipelinesSourceSchemaJobViewModel(refreshPipelinesJob);

        // Both dependent-schema passes use the same helper. The pass number (1 here, 2 below) is
        // handed to the view model or the placeholder, so each node carries the pass it belongs
        // to.
        yield return this.CreateRefreshPipelineSchemasJobViewModel(
            refreshPipelinesJob,
            refreshPipelinesJob.FirstPassRefreshDependentPipelineSchemasJob,
            1);

        yield return this.CreateRefreshPipelinesConfigurationJobViewModel(refreshPipelinesJob);

        yield return this.CreateRefreshPipelineSchemasJobViewModel(
            refreshPipelinesJob,
            refreshPipelinesJob.SecondPassRefreshDependentPipelineSchemasJob,
            2);

        yield return this.CreateSaveChangesJobViewModel(refreshPipelinesJob);

        yield return this.CreateLoadPicklistMembersJobViewModel(refreshPipelinesJob);

        // The pattern binds only a non-null result of OrNull, so the analytics node is yielded
        // only when one exists, and nothing stands in for it otherwise.
        if (job.DeployAnalyticsJob.OrNull() is { } importAnalyticsJob) yield return new ImportAnalyticsJobViewModel(importAnalyticsJob, this.timeFormatter);
    }

    /// <summary>
    /// A null RefreshPrimaryDataSourceJob yields a placeholder wrapping the whole refresh-pipelines
    /// job instead of the real data-source view model.
    /// </summary>
    private IJobViewModelTreeNode GetRefreshDataSourceSchemasJobViewModel(
        Controllers.Helper.Solution.IRefreshPipelinesJob refreshPipelinesJob)
    {
        return refreshPipelinesJob.RefreshPrimaryDataSourceJob is not null
                   ? new Solution.RefreshDataSourceJobViewModel(
                       refreshPipelinesJob.RefreshPrimaryDataSourceJob,
                       this.timeFormatter)
                   : new Solution.RefreshDataSourcePlaceholderJobViewModel(refreshPipelinesJob);
    }

    private IJobViewModelTreeNode GetRefreshPipelinesSourceSchemaJobViewModel(
        Controllers.Helper.Solution.IRefreshPipelinesJob refreshPipelinesJob)
    {
        return refreshPipelinesJob.RefreshFromDataSourceLoaderInputSchemasJob is not null
                   ? new Solution.RefreshFromDataSourceLoaderInputSchemaJobViewModel(
                       refreshPipelinesJob.RefreshFromDataSourceLoaderInputSchemasJob,
                       this.timeFormatter)
                   : new Solution.RefreshFromDataSourceLoaderInputSchemaPlaceholderJobViewModel(refreshPipelinesJob);
    }

    private IJobViewModelTreeNode CreateRefreshPipelinesConfigurationJobViewModel(
        Controllers.Helper.Solution.IRefreshPipelinesJob refreshPipelinesJob)
    {
        return refreshPipelinesJob.RefreshPipelinesConfigurationJob is not null
                   ? new Solution.RefreshPipelinesConfigurationJobViewModel(
                       refreshPipelinesJob.RefreshPipelinesConfigurationJob,
                       this.timeFormatter)
                   : new Solution.RefreshPipelinesConfigurationPlaceholderJobViewModel(refreshPipelinesJob);
    }

    /// <summary>
    /// Unlike the other helpers, this one receives the sub-job to check as a parameter, so one
    /// method serves both passes. For pass 2 it receives
    /// SecondPassRefreshDependentPipelineSchemasJob; if that is null, it returns a placeholder
    /// built with passNumber 2.
    /// </summary>
    private IJobViewModelTreeNode CreateRefreshPipelineSchemasJobViewModel(
        Controllers.Helper.Solution.IRefreshPipelinesJob refreshPipelinesJob,
        DependencyCycleCheckingRefreshDependencyPipelineSchemasJob refreshDependentPipelineSchemasJob,
        int passNumber)
    {
        return refreshDependentPipelineSchemasJob is not null
                   ? new RefreshDependentPipelinesSchemasJobViewModel(
                       refreshDependentPipelineSchemasJob,
                       this.timeFormatter,
                       passNumber)
                   : new RefreshDependentPipelinesSchemasPlaceholderJobViewModel(refreshPipelinesJob, passNumber);
    }

    private IJobViewModelTreeNode CreateSaveChangesJobViewModel(
        Controllers.Helper.Solution.IRefreshPipelinesJob refreshPipelinesJob)
    {
        return refreshPipelinesJob.SaveChangesJob is not null
                   ? new SaveChangesJobViewModel(refreshPipelinesJob.SaveChangesJob, this.timeFormatter)
                   : new SaveChangedPlaceholderJobViewModel(refreshPipelinesJob);
    }

    private IJobViewModelTreeNode CreateLoadPicklistMembersJobViewModel(
        Controllers.Helper.Solution.IRefreshPipelinesJob refreshPipelinesJob)
    {
        return refreshPipelinesJob.LoadPicklistMembersJobGroup is not null
                   ? new LoadAllPicklistMembersJobViewModel(
                       refreshPipelinesJob.LoadPicklistMembersJobGroup,
                       this.timeFormatter)
                   : new LoadAllPicklistMembersPlaceholderJobViewModel(refreshPipelinesJob);
    }
    #endregion IInitializeNewlyCreatedModelJobVisitor

    /// <summary>
    /// Returns an empty sequence, not null, so callers can enumerate the result without checks.
    /// </summary>
    public IEnumerable<IJobViewModelTreeNode> Visit(SaveDataSourceJob job)
    {
        yield break;
    }
}

/// <summary>
/// Placeholder yielded by CreateSaveChangesJobViewModel when SaveChangesJob is null; it reports the
/// SaveChanges code from InitializeModelJobCode.
/// </summary>
public class SaveChangedPlaceholderJobViewModel : PlaceholderJobViewModel
{
    public SaveChangedPlaceholderJobViewModel(Controllers.Helper.Solution.IRefreshPipelinesJob dependency)
        : base(dependency)
    {
    }

    public override Enum Code => InitializeModelJobCode.SaveChanges;
}
