/*
 * Presents a date-settings materialization job as a read-from-source tree node with no child jobs.
 * Its messages come from the shared materialization message provider, given the job, this node's
 * Id, the materialize info and the exception. The Id is the type name plus the pipeline id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    public class MaterializeFromDateSettingsSourceJobViewModel : JobViewModel
    {
        private IMaterializeFromDateSettingsLoaderSourceJob _materializeJob;
        private ISourceMaterializationJobMessageViewModelsProvider _materializationJobMessageViewModelsProvider;
        private readonly ITimeFormatter _timeFormatter;

        public override Enum Code => ProcessModelJobCode.ReadFromSource;

        public override string Id => $"{base.GetType()}{_materializeJob.Pipeline.Id}";

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages => _materializationJobMessageViewModelsProvider.GetMaterializationMessages(
            _materializeJob, Id, _materializeJob.MaterializeInfo, _materializeJob.Exception);

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs => Enumerable.Empty<IJobViewModelTreeNode>();

        /// <summary>
        /// A job whose error behavior is Ignore shows its errors as IgnoreAndCollapse; any other
        /// behavior uses Propagate.
        /// </summary>
        protected override JobViewModelTreeNode.ErrorDisplayType DisplayErrorsAs
        {
            get
            {
                if (_materializeJob.ErrorBehavior == Core.Jobs.JobErrorBehavior.Ignore)                    
                {
                    return JobViewModelTreeNode.ErrorDisplayType.IgnoreAndCollapse;
                }

                return JobViewModelTreeNode.ErrorDisplayType.Propagate;
            }
        }
    }
}
