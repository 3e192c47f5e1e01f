/*
 * Presents a data-entry materialization job as a read-from-source tree node with no child jobs.
 * Its messages come from the shared materialization message provider, which receives the job, this
 * node's Id, the job's materialize info and its exception. The Id is the view model type name
 * followed by the pipeline id, so each pipeline gets a distinct node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs
{
    public class MaterializeFromDataEntrySourceJobViewModel : JobViewModel
    {
        private IMaterializeFromDataEntryLoaderSourceJob _materializeJob;
        private ISourceMaterializationJobMessageViewModelsProvider _materializationJobMessageViewModelsProvider;

        public override Enum Code => ProcessModelJobCode.ReadFromSource;

        public override string Id => $"{base.GetType()}{_materializeJob.Pipeline.Id}";

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages => _materializationJobMessageViewModelsProvider.GetMaterializationMessages(_materializeJob, Id,
            _materializeJob.MaterializeInfo, _materializeJob.Exception);

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs => Enumerable.Empty<IJobViewModelTreeNode>();

        /// <summary>
        /// A job whose error behavior is Ignore shows its errors as IgnoreAndCollapse; every other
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
