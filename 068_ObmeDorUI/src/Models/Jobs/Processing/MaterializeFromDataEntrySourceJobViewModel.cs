/*
 * Presents a job that materializes a data-entry pipeline source as a tree node with no child jobs.
 * Its messages are a skip note plus materialization details built from the job's MaterializeInfo.
 * Performance, full-load-reason and exception nodes come from the shared provider, with this
 * node's Id as their parent id. A job whose error behavior is Fail shows errors as errors; any
 * other behavior shows them as warnings.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using Pelvazo.Text;
using ObmeDor.UI.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class MaterializeFromDataEntrySourceJobViewModel : JobViewModel
    {
        private readonly IMaterializeFromDataEntryLoaderSourceJob _job;
        private readonly ISourceMaterializationJobMessageViewModelsProvider _jobMessageViewModelsProvider;

        public MaterializeFromDataEntrySourceJobViewModel(IMaterializeFromDataEntryLoaderSourceJob job, ITimeFormatter timeFormatter, ISourceMaterializationJobMessageViewModelsProvider jobMessageViewModelsProvider)
            : base(job, timeFormatter)
        {
            _job = job;
            _jobMessageViewModelsProvider = jobMessageViewModelsProvider;
        }

        public override System.Enum Code => ProcessModelJobCode.ReadFromSource;

        /// <summary>
        /// Type name plus pipeline id; the same string prefixes every message id built below.
        /// </summary>
        public override string Id => GetType().ToString() + _job.Pipeline.Id;

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            // GetMessages always puts the skip entry first, and that entry is null for a job that
            // was not skipped.
            get { return GetMessages().NotNull(); }
        }

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get { return new IJobViewModelTreeNode[] { }; }
        }

        protected override JobViewModelTreeNode.ErrorDisplayType DisplayErrorsAs =>
            _job.ErrorBehavior == JobErrorBehavior.Fail
                ? JobViewModelTreeNode.ErrorDisplayType.Error : JobViewModelTreeNode.ErrorDisplayType.Warning;

        private IEnumerable<IJobMessageViewModelTreeNode> GetMessages()
        {
            // The skip entry comes first so that, when present, it heads the list ahead of the
            // materialization details.
            var messages = new List<IJobMessageViewModelTreeNode> {GetSkipMessage()};
            messages.AddRange(GetMaterializationMessages());
            return messages;
        }

        private IJobMessageViewModelTreeNode GetSkipMessage()
        {
            return
                _job.MaterializeInfo.Skipped.GetValueOrDefault()
                    ? new JobMessageViewModel(Id + "Skipped",
                        new JobMessage(JobMessageType.Information,
                            Core.DomainModel.Processing.ProcessingJobText.Skipped_DataEntryPipeline))
                    : null;
        }

        /// <summary>
        /// Unlike the data-source provider, these checks are independent, so a full-load reason,
        /// bulk performance, merged rows, deleted rows and an error can all appear together, in
        /// this order.
        /// </summary>
        private IEnumerable<IJobMessageViewModelTreeNode> GetMaterializationMessages()
        {
            if (_job.MaterializeInfo.FullLoadReason is { } fullLoadReason)
            {
                yield return _jobMessageViewModelsProvider.CreateFullLoadReason(Id, fullLoadReason);
            }

            if (_job.MaterializeInfo.MaterializeInfo is { } bulk)
            {
                foreach (var message in _jobMessageViewModelsProvider.GetBulkPerformanceMessages(Id, bulk))
                {
                    yield return message;
                }
            }

            // Any present value is reported, zero included; a null value produces no message.
            if (_job.MaterializeInfo.IncrementalMergedRows is { } rowsMerged)
            {
                yield return new JobMessageViewModel(Id + "RowsUpdated",
                    new JobMessage(JobMessageType.Information,
                        ProcessingJobText.RowsUpdated.FormatWith(rowsMerged)));
            }

            if (_job.MaterializeInfo.IncrementalDeletedRows is { } rowsDeleted)
            {
                yield return new JobMessageViewModel(Id + "RowsDeleted",
                    new JobMessage(JobMessageType.Information,
                        ProcessingJobText.RowsDeleted.FormatWith(rowsDeleted)));
            }

            if (_job.Exception != null)
            {
                yield return _jobMessageViewModelsProvider.CreateExceptionDetailJobViewModel(Id, _job.Exception, _job);
            }
        }
    }
}
