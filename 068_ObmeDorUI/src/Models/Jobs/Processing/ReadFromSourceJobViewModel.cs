/*
 * Builds the read-from-source node for one pipeline over a group of source materialization jobs,
 * whose combined state drives the node. When the group reduces to one job reading its default
 * table, the node shows that job's own messages and children, removing one level. Otherwise it
 * lists one child view model per job and has no messages of its own. Child view models are chosen
 * by job kind and share the formatter and message providers passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.Jobs.Processing;

public class ReadFromSourceJobViewModel : JobGroupViewModel
{
    private readonly MaterializeSourceJobGroup _materializeSourceJobGroup;
    private readonly IPipeline pipeline;
    private readonly IFromDataSourceMaterializationJobMessageViewModelsProvider _fromDataSourceMaterializationJobMessageViewModelsProvider;
    private readonly ISourceMaterializationJobMessageViewModelsProvider _materializationJobMessageViewModelsProvider;
    private readonly ITimeFormatter _timeFormatter;

    public ReadFromSourceJobViewModel(
        MaterializeSourceJobGroup materializeSourceJobGroup,
        IPipeline pipeline,
        IFromDataSourceMaterializationJobMessageViewModelsProvider fromDataSourceMaterializationJobMessageViewModelsProvider,
        ISourceMaterializationJobMessageViewModelsProvider materializationJobMessageViewModelsProvider,
        ITimeFormatter timeFormatter
        )
        : base(new AggregateJobStateProvider(materializeSourceJobGroup), timeFormatter)
    {
        _timeFormatter = timeFormatter;
        _materializeSourceJobGroup = materializeSourceJobGroup;
            this.pipeline = pipeline;
        _fromDataSourceMaterializationJobMessageViewModelsProvider = fromDataSourceMaterializationJobMessageViewModelsProvider;
        _materializationJobMessageViewModelsProvider = materializationJobMessageViewModelsProvider;
    }

    public override string Id => GetType().ToString() + pipeline.Id;

    public override Enum Code => ProcessModelJobCode.ReadFromSource;

    /// <summary>
    /// Both members cast the built view model to JobViewModelTreeNode to reach its Messages and
    /// ChildJobs. With no single default job, Messages is empty.
    /// </summary>
    public override IEnumerable<IJobMessageViewModelTreeNode> Messages => SingleMaterializeSourceJob
        .Select(materializeSourceJob => ((JobViewModelTreeNode)GetJobViewModel(materializeSourceJob)).Messages).Or(Enumerable.Empty<IJobMessageViewModelTreeNode>());

    /// <summary>
    /// Example: a group of three table jobs yields three children, while a group of one query job
    /// yields that job's own children.
    /// </summary>
    public override IEnumerable<IJobViewModelTreeNode> ChildJobs =>
        SingleMaterializeSourceJob
            .Select(materializeSourceJob => ((JobViewModelTreeNode)GetJobViewModel(materializeSourceJob)).ChildJobs)
            .Or(() => _materializeSourceJobGroup.MaterializeSourceJobs.Select(GetJobViewModel));

    /// <summary>
    /// A single job with ErrorBehavior Continue shows its errors as warnings, and one with any
    /// other behavior shows them as errors. Groups without a single default job keep the base
    /// setting.
    /// </summary>
    protected override ErrorDisplayType DisplayErrorsAs => SingleMaterializeSourceJob
        .Select(j => j.ErrorBehavior == JobErrorBehavior.Continue ? ErrorDisplayType.Warning : ErrorDisplayType.Error)
        .Or(base.DisplayErrorsAs);

    /// <summary>
    /// Maps each of the four job kinds to its view model. Date and data-entry jobs take only the
    /// general message provider, not the from-data-source one. A new view model is built on each
    /// call.
    /// </summary>
    private JobViewModel GetJobViewModel(IMaterializeSourceJob job) => job.Match<JobViewModel>(
        tableJob => new MaterializeFromDataSourceTableLoaderSourceJobViewModel(tableJob, 
            _timeFormatter, 
            _fromDataSourceMaterializationJobMessageViewModelsProvider,
            _materializationJobMessageViewModelsProvider),
        queryJob => new MaterializeFromDataSourceQueryLoaderSourceJobViewModel(queryJob, 
            _timeFormatter, 
            _fromDataSourceMaterializationJobMessageViewModelsProvider,
            _materializationJobMessageViewModelsProvider),
        dateJob => new MaterializeFromDateSettingsSourceJobViewModel(dateJob, _timeFormatter, _materializationJobMessageViewModelsProvider),
        dataEntryJob => new MaterializeFromDataEntrySourceJobViewModel(dataEntryJob, _timeFormatter, _materializationJobMessageViewModelsProvider)
    );
    
    /// <summary>
    /// Yields a job only when SingleOrNoneIfMore returns one and IsDefaultTable accepts it.
    /// </summary>
    private Maybe<IMaterializeSourceJob> SingleMaterializeSourceJob => _materializeSourceJobGroup.MaterializeSourceJobs
        .SingleOrNoneIfMore().Where(IsDefaultTable);

    /// <summary>
    /// A table job counts only if its virtual table, mapped back to a source, equals the supplier's
    /// source table. Query, date and data-entry jobs always count.
    /// </summary>
    private bool IsDefaultTable(IMaterializeSourceJob job) => job.Match(
        tableJob => tableJob.DataSupplier.VirtualTable.ToSource().Equals(tableJob.DataSupplier.SourceTable),
        queryJob => true,
        dateJob => true,
        dataEntry => true
    );
}
