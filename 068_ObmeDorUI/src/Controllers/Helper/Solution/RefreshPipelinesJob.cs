/*
 * Refreshes a model's pipelines from its primary data source as a bootstrapping job.
 * CreateChildren builds the child jobs, and BootstrappedChildren then runs them in order. The
 * chain refreshes the primary data source's tables, then the loader input schemas from the data
 * source, then the dependent pipeline schemas. Next it refreshes the pipeline configuration and
 * runs a second dependent-schema pass tied to the configuration job. Finally it saves the
 * pipelines and data sources and runs the picklist member loading jobs. The children are exposed
 * as properties so callers can inspect them after the run.
 */
using ObmeDor.Core.Source;
using System.Collections.Generic;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Controllers.Helper.Solution;

internal class RefreshPipelinesJob : BootstrappingJob, IRefreshPipelinesJob
{
    private readonly IModelWizardResource _modelWizard;

    private readonly IRefreshFromDataSourceLoaderInputSchemaJobFactory
        _refreshFromDataSourceLoaderInputSchemaJobFactory;

    private readonly IRefreshPipelinesConfigurationJobFactory _refreshPipelinesConfigurationJobFactory;

    private readonly IDependencyCycleCheckingRefreshDependentPipelineSchemasJobFactory
        _dependencyCycleCheckingRefreshDependentPipelineSchemasJobFactory;

    private readonly IChangeDetectingModifiedPipelinesProvider _changeDetectingModifiedPipelinesProvider;
    private readonly IDataSourceHydrater _dataSourceHydrater;
    private readonly IRefreshDataSourceTablesJobFactory _refreshDataSourceTablesJobFactory;
    private readonly IAdditionalDataSourcesProvider _additionalDataSourcesProvider;
    private readonly ILoadPicklistMembersJobGroupFactory _loadPicklistMembersJobGroupFactory;

    public RefreshPipelinesJob(
        IModelWizardResource modelWizard,
        IRefreshFromDataSourceLoaderInputSchemaJobFactory refreshFromDataSourceLoaderInputSchemaJobFactory,
        IRefreshPipelinesConfigurationJobFactory refreshPipelinesConfigurationJobFactory,
        IDependencyCycleCheckingRefreshDependentPipelineSchemasJobFactory
            dependencyCycleCheckingRefreshDependentPipelineSchemasJobFactory,
        SaveChangesJob saveChangesJob,
        IChangeDetectingModifiedPipelinesProvider changeDetectingModifiedPipelinesProvider,
        IDataSourceHydrater dataSourceHydrater,
        IRefreshDataSourceTablesJobFactory refreshDataSourceTablesJobFactory,
        IAdditionalDataSourcesProvider additionalDataSourcesProvider,
        ILoadPicklistMembersJobGroupFactory loadPicklistMembersJobGroupFactory)
    {
        _modelWizard = modelWizard;
        _refreshFromDataSourceLoaderInputSchemaJobFactory = refreshFromDataSourceLoaderInputSchemaJobFactory;
        _refreshPipelinesConfigurationJobFactory = refreshPipelinesConfigurationJobFactory;
        _dependencyCycleCheckingRefreshDependentPipelineSchemasJobFactory =
            dependencyCycleCheckingRefreshDependentPipelineSchemasJobFactory;
        _changeDetectingModifiedPipelinesProvider = changeDetectingModifiedPipelinesProvider;
        _dataSourceHydrater = dataSourceHydrater;
        _refreshDataSourceTablesJobFactory = refreshDataSourceTablesJobFactory;
        _additionalDataSourcesProvider = additionalDataSourcesProvider;
        _loadPicklistMembersJobGroupFactory = loadPicklistMembersJobGroupFactory;
        SaveChangesJob = saveChangesJob;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Skip;

    /// <summary>
    /// This method only builds the children; none of them runs here. Every property initialised to
    /// null! stays null until this method has run, so BootstrappedChildren must not be enumerated
    /// before it.
    /// </summary>
    protected override void CreateChildren(ILogger logger)
    {
        // The data source is hydrated from the wizard's DataSourceResource together with the
        // additional data sources before any child is created, because the table refresh job is
        // built around it.
        var dataSource = _dataSourceHydrater.Hydrate(_modelWizard.DataSourceResource, _additionalDataSourcesProvider);

        RefreshPrimaryDataSourceJob = new RefreshDataSourceJob(_refreshDataSourceTablesJobFactory.CreateJob(dataSource));
        RefreshFromDataSourceLoaderInputSchemasJob = _refreshFromDataSourceLoaderInputSchemaJobFactory.Create();
        // The snapshot is taken while the children are only being created, before any of them
        // runs. It therefore records the state before the refreshes below, and the first
        // dependent-schema pass is then given this provider.
        _changeDetectingModifiedPipelinesProvider.SnapshotOriginalState();
        FirstPassRefreshDependentPipelineSchemasJob =
            _dependencyCycleCheckingRefreshDependentPipelineSchemasJobFactory.CreateJob(
                _changeDetectingModifiedPipelinesProvider);
        RefreshPipelinesConfigurationJob = _refreshPipelinesConfigurationJobFactory.CreateJob();
        // The second pass comes from the same factory but receives
        // RefreshPipelinesConfigurationJob instead of the change-detecting provider. This is why
        // the configuration job must be created first.
        SecondPassRefreshDependentPipelineSchemasJob =
            _dependencyCycleCheckingRefreshDependentPipelineSchemasJobFactory.CreateJob(
                RefreshPipelinesConfigurationJob);
        LoadPicklistMembersJobGroup = _loadPicklistMembersJobGroupFactory.Create(false);
    }

    /// <summary>
    /// Yields the children in run order. Saving comes after both schema passes, and the picklist
    /// jobs are flattened into the sequence after the save rather than yielded as one job.
    /// </summary>
    protected override IEnumerable<IJob> BootstrappedChildren
    {
        get
        {
            yield return RefreshPrimaryDataSourceJob;
            yield return RefreshFromDataSourceLoaderInputSchemasJob;
            yield return FirstPassRefreshDependentPipelineSchemasJob;
            yield return RefreshPipelinesConfigurationJob;
            yield return SecondPassRefreshDependentPipelineSchemasJob;
            yield return SaveChangesJob;
            foreach (var job in LoadPicklistMembersJobGroup.Jobs)
                yield return job;
        }
    }

    public RefreshDataSourceJob RefreshPrimaryDataSourceJob { get; private set; } = null!;
    public RefreshFromDataSourceLoaderInputSchemaJob RefreshFromDataSourceLoaderInputSchemasJob { get; private set; } = null!;
    /// <summary>
    /// Unlike the other children, SaveChangesJob is injected once and never rebuilt by
    /// CreateChildren, so every run of CreateChildren reuses the same instance.
    /// </summary>
    public SaveChangesJob SaveChangesJob { get; }
    public DependencyCycleCheckingRefreshDependencyPipelineSchemasJob FirstPassRefreshDependentPipelineSchemasJob { get; private set; } = null!;
    public DependencyCycleCheckingRefreshPipelinesConfigurationJob RefreshPipelinesConfigurationJob { get; private set; } = null!;
    public DependencyCycleCheckingRefreshDependencyPipelineSchemasJob SecondPassRefreshDependentPipelineSchemasJob { get; private set; } = null!;
    public ILoadPicklistMembersJobGroup LoadPicklistMembersJobGroup { get; private set; } = null!;
}
