/*
 * Wraps a caller-supplied save action as a job that, when run, passes the stored pipeline to that
 * action. The job only invokes the delegate; the action given to the constructor decides how and
 * where the pipeline is saved.
 */
using System;
using System.Threading;
using Core = ObmeDor.Core;
using Autofac.AttributeExtensions;
using Add = ObmeDor.Core.Jobs.JobExtensions;

using UICore = ObmeDor.UICore;

namespace ObmeDor.UI.Jobs {
    public class SavePipelineJob : Core.DomainModel.Processing.Jobs.Job, UICore.ISavePipelineJob {
        private readonly Action<Core.DomainModel.Pipelines.IPipeline> saveAction;

        public SavePipelineJob(Core.DomainModel.Pipelines.IPipeline pipeline, Action<Core.DomainModel.Pipelines.IPipeline> saveAction) {
            this.saveAction = saveAction;
            Pipeline = pipeline;
        }

        public Core.DomainModel.Pipelines.IPipeline Pipeline { get; }

        public override ObmeDor.Core.Jobs.JobErrorBehavior ErrorBehavior => Core.Jobs.JobErrorBehavior.FailAndDontRunRemainingJobs;

        /// <summary>
        /// Runs synchronously. The cancellation token is not passed to the action.
        /// </summary>
        protected override void PerformAction(Serilog.ILogger logger, CancellationToken cancellationToken) {
            saveAction(Pipeline);
        }
    }
}
