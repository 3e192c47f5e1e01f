using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.ModelUpdating;
using Pelvazo.Text;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.FinancialDimensionsUI
{
    /// <summary>
    /// UpdatePipelinesJobViewModel is the class for a run-time caption viewmodel generated from an add dimensions process update pipelines job.
    /// </summary>
    public class UpdatePipelinesJobViewModel : JobViewModel
    {
        /// <summary>
        /// ChildJobs builds new child view models from this job's UpdatePipelineJobs on every read,
        /// so each enumeration yields new instances.
        /// </summary>
        private readonly UpdatePipelinesJob _updatePipelinesJob;
        /// <summary>
        /// Passed unchanged to every child UpdatePipelineJobViewModel.
        /// </summary>
        private readonly ITimeFormatter _timeFormatter;

        public UpdatePipelinesJobViewModel(UpdatePipelinesJob updatePipelinesJob, ITimeFormatter timeFormatter)
            : base(updatePipelinesJob, timeFormatter)
        {
            _updatePipelinesJob = updatePipelinesJob;
            _timeFormatter = timeFormatter;
        }

        /// <summary>
        /// Gets the type name identifying this viewmodel.
        /// </summary>
        public override string Id => GetType().ToString();

        /// <summary>
        /// Gets an AddDimensionsJobCode identifying this viewmodel.
        /// </summary>
        public override Enum Code => AddDimensionsJobCode.UpdatePipelines;

        /// <summary>
        /// Gets the ordered viewmodels of the update pipeline jobs belonging to this job.
        /// </summary>
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs { get { return _updatePipelinesJob.UpdatePipelineJobs.Select(j => new UpdatePipelineJobViewModel(j, _timeFormatter)).OrderJobNodes(); } }

        /// <summary>
        /// Gets the error message raised when the pipelines being updated have a dependency cycle.
        /// </summary>
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // Messages is an iterator that is empty unless cycle detection has found cycles.
                // It yields at most one message.
                if(_updatePipelinesJob.DependencyCycleDetectionJob.HasDependencyCycles)
                {
                    // Id is the type name, so this message identifier is the same for every
                    // instance of this viewmodel.
                    yield return new JobMessageViewModel(
                        Id + "DependencyCycleError", 
                        new JobMessage(JobMessageType.Error,
                            FinancialDimensionsUIText.UpdatePipelines_Failed_CyclicDependency.FormatWith(
                                GetDependencyCycleNodeNames(_updatePipelinesJob.DependencyCycleDetectionJob))));
                }
            }
        }

        /// <summary>
        /// Quotes each pipeline's display name in the detected cycle and joins the results with the
        /// identifier delimiter, in the order DependencyCycle.Nodes lists them. For two pipelines A
        /// and B this gives quoted A, delimiter, quoted B.
        /// </summary>
        private static string GetDependencyCycleNodeNames(DependencyCycleDetectionJob<Core.DomainModel.Pipelines.IPipeline> dependencyCycleDetectionJob)
        {
            return dependencyCycleDetectionJob.DependencyCycle.Nodes
                .Select(p => ValidationCodeText.Identifier_Quotes.FormatWith(p.Name.Display.Value)).Join(ValidationCodeText.Identifier_Delimiter);
        }
    }
}
