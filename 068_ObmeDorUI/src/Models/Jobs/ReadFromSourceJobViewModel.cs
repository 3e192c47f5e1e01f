/*
 * Represents the read-from-source step of a pipeline. When the group holds exactly one qualifying
 * source job, this node takes that job's messages, children and error display, so the job is
 * flattened into it. A non-table job always qualifies, and a table job qualifies only when its
 * virtual table maps back to its source table. Otherwise this node has no messages of its own and
 * lists one child per source job. GetJobViewModel dispatches on the four source-job kinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using ITimeFormatter = Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class ReadFromSourceJobViewModel : JobGroupViewModel
    {
        private readonly MaterializeSourceJobGroup _materializeSourceJobGroup;
        private readonly IPipeline _pipeline;
        private readonly ITimeFormatter _timeFormatter;
        private readonly SourceMaterializationJobMessageViewModelsProvider _sourceMaterializationJobMessageViewModelsProvider;

        public override string Id => GetType() + _pipeline.Id?.ToString();

        public override Enum Code => ProcessModelJobCode.ReadFromSource;
        /// <summary>
        /// With a single qualifying job, that job's messages are shown here; in every other case
        /// the list is empty.
        /// </summary>
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages => 
            SingleMaterializeSourceJob.Select(materializeSourceJob => GetJobViewModel(materializeSourceJob).Messages)
                .Or(Enumerable.Empty<IJobMessageViewModelTreeNode>());

        /// <summary>
        /// A single qualifying job's children replace it directly. Otherwise the delegate passed to
        /// Or builds one child view model per source job, and it runs only in that case.
        /// </summary>
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs =>
            SingleMaterializeSourceJob.Select(materializeSourceJob => GetJobViewModel(materializeSourceJob).ChildJobs)
                .Or(() => _materializeSourceJobGroup.MaterializeSourceJobs.Select(GetJobViewModel));

        /// <summary>
        /// TwoStrikes display is used only when the flattened single job has TwoStrikes error
        /// behavior; with several jobs or a non-qualifying one, the base display applies.
        /// </summary>
        protected override JobViewModelTreeNode.ErrorDisplayType DisplayErrorsAs =>
            SingleMaterializeSourceJob.Select(j => j.ErrorBehavior == JobErrorBehavior.TwoStrikes
                ? JobViewModelTreeNode.ErrorDisplayType.TwoStrikes
                : JobViewModelTreeNode.ErrorDisplayType.Standard)
                .Or(base.DisplayErrorsAs);

        /// <summary>
        /// Each call builds a fresh view model with its own new message provider, so every read of
        /// Messages, ChildJobs or the child list creates new objects.
        /// </summary>
        private JobViewModel GetJobViewModel(IMaterializeSourceJob job) =>
            job.Match(tableJob =>
                    new MaterializeFromDataSourceTableLoaderSourceJobViewModel(tableJob, _timeFormatter,
                        new SourceMaterializationJobMessageViewModelsProvider()),
                queryJob =>
                    new MaterializeFromDataSourceQueryLoaderSourceJobViewModel(queryJob, _timeFormatter,
                        new SourceMaterializationJobMessageViewModelsProvider()),
                dateJob =>
                    new MaterializeFromDateSettingsSourceJobViewModel(dateJob, _timeFormatter,
                        new SourceMaterializationJobMessageViewModelsProvider()),
                dataEntryJob =>
                    new MaterializeFromDataEntrySourceJobViewModel(dataEntryJob, _timeFormatter,
                        new SourceMaterializationJobMessageViewModelsProvider()));

        private Maybe<IMaterializeSourceJob> SingleMaterializeSourceJob
        {
            // SingleOrNoneIfMore gives none for zero jobs or for two or more, and Where then drops
            // a lone job that IsDefaultTable rejects. For example, a group with two table jobs
            // yields none, and ChildJobs lists both.
            get
            { return _materializeSourceJobGroup.MaterializeSourceJobs.SingleOrNoneIfMore().Where(IsDefaultTable); }
        }

        private bool IsDefaultTable(Core.DomainModel.Pipelines.Jobs.IMaterializeSourceJob job)
        {
            // A table job qualifies only when its virtual table's source equals its supplier's
            // source table. Query, date and data-entry jobs always qualify.
            return job.Match(tableJob =>
                    tableJob.DataSupplier.VirtualTable.ToSource().Equals(tableJob.DataSupplier.SourceTable),
                queryJob => true,
                dateJob => true,
                dataEntry => true);
        }
    }
}
