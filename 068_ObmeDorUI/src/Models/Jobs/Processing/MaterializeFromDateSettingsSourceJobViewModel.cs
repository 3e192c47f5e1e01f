/*
 * Presents a date-settings source loading job as a leaf node of the job tree, with a fixed job
 * code and an Id built from the type name and pipeline id. The message list is rebuilt on each
 * read of Messages. GetMessages puts an optional skip notice first, then the bulk performance
 * messages and exception detail that the injected provider builds from the job's materialization
 * info. Whether errors show as errors or warnings follows the job's error behavior.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class MaterializeFromDateSettingsSourceJobViewModel : JobViewModel
    {
        private readonly ObmeDor.Core.DomainModel.Pipelines.Loaders.IMaterializeFromDateSettingsLoaderSourceJob _job;
        private readonly ISourceMaterializationJobMessageViewModelsProvider _materializationViewModelsProvider;
        private readonly ITimeFormatter _timeFormatter;

        public MaterializeFromDateSettingsSourceJobViewModel(ObmeDor.Core.DomainModel.Pipelines.Loaders.IMaterializeFromDateSettingsLoaderSourceJob job, ITimeFormatter timeFormatter, ISourceMaterializationJobMessageViewModelsProvider materializationViewModelsProvider)
            : base(job, timeFormatter)
        {
            _timeFormatter = timeFormatter;
            _job = job;
            _materializationViewModelsProvider = materializationViewModelsProvider;
        }

        public override Enum Code => ProcessModelJobCode.ReadFromSource;

        /// <summary>
        /// The type name plus the pipeline id keeps nodes for different pipelines apart, and the
        /// message ids below are built from this value.
        /// </summary>
        public override string Id => this.GetType().ToString() + this._job.Pipeline.Id;

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages => this.GetMessages().NotNull();

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs => Enumerable.Empty<IJobViewModelTreeNode>();

        /// <summary>
        /// Only the Fail behavior shows errors as errors; any other behavior shows them as
        /// warnings.
        /// </summary>
        protected override JobViewModelTreeNode.ErrorDisplayType DisplayErrorsAs => this._job.ErrorBehavior == JobErrorBehavior.Fail ? JobViewModelTreeNode.ErrorDisplayType.Error : JobViewModelTreeNode.ErrorDisplayType.Warning;

        private IEnumerable<IJobMessageViewModelTreeNode> GetMessages()
        {
            // The skip message always takes the first slot, even when GetSkipMessage returns null,
            // so the list can hold a null that Messages then passes through NotNull.
            var sourceTypeMatcherMessages = new List<IJobMessageViewModelTreeNode> { this.GetSkipMessage() };
            sourceTypeMatcherMessages.AddRange(this.GetMaterializationMessages());
            return sourceTypeMatcherMessages;
        }

        private IJobMessageViewModelTreeNode GetSkipMessage()
        {
            // Skipped is nullable: for null, !null is null and ?? turns it into true, so null and
            // false both return no message and only true reaches the notice.
            if (!this._job.MaterializeInfo.Skipped ?? true)
            {
                return null;
            }

            return new JobMessageViewModel(this.Id + "Skipped", new JobMessage(JobMessageType.Information, ProcessingJobText.Skipped_DatePipeline));
        }

        private IEnumerable<IJobMessageViewModelTreeNode> GetMaterializationMessages()
        {
            // The bulk performance messages need the nested info; without it the method still goes
            // on to the exception check.
            var materializeInfo = this._job.MaterializeInfo.MaterializeInfo;
            if (materializeInfo != null)
            {
                foreach (var jobMessageViewModelTreeNode in _materializationViewModelsProvider.GetBulkPerformanceMessages(this.Id, materializeInfo))
                {
                    yield return jobMessageViewModelTreeNode;
                }
            }

            if (this._job.Exception != null)
            {
                yield return this._materializationViewModelsProvider.CreateExceptionDetailJobViewModel(this.Id, this._job.Exception, this._job);
            }
        }
    }
}
