/*
 * Decorates each kind of pipeline job with an activity-logging wrapper, so that running the job is
 * recorded against the matching node of a process-model activity tree. Every factory method builds
 * a JobActivity from the node for its job kind, the job itself, the shared failure-reason builder
 * and the culture set read at call time. It then hands that activity, the job and the timed logger
 * factory to a job-specific wrapper. The wrapper is returned under the same interface as the job
 * it wraps, so callers can use it in place of the job.
 */
namespace ObmeDor.UI.Processing
{
    using GarmeFen.Core.BackgroundTasks;
    using GarmeFen.Core.Cultures;
    using ObmeDor.Core.DomainModel.Pipelines.Jobs;
    using ObmeDor.Core.DomainModel.Processing;
    using ObmeDor.UI.ActivityLogging;

    class ActivityLoggingJobFactory : IActivityLoggingJobFactory
    {
        /// <summary>
        /// Passed to every wrapper so that each one can produce its own timed logger.
        /// </summary>
        IModellerTimedActivityLoggerFactory modellerTimedActivityLoggerFactory;
        /// <summary>
        /// Root of the activity tree; the methods below pick child activities from it so that each
        /// job logs under its own node.
        /// </summary>
        Activities.ProcessModelActivity processModelActivity;
        ITaskFailureReasonBuilder failureReasonBuilder;
        ICultureProvider cultures;

        public ActivityLoggingJobFactory(
            IModellerTimedActivityLoggerFactory modellerTimedActivityLoggerFactory,
            Activities.ProcessModelActivity processModelActivity,
            ITaskFailureReasonBuilder failureReasonBuilder,
            ICultureProvider cultures
            )
        {
            this.modellerTimedActivityLoggerFactory = modellerTimedActivityLoggerFactory;
            this.processModelActivity = processModelActivity;
            this.failureReasonBuilder = failureReasonBuilder;
            this.cultures = cultures;
        }

        public IValidatingPublishAndProcessJob CreateProcessModelJob(IValidatingPublishAndProcessJob validatingPublishAndProcessJob)
        {
            // The whole validate-publish-process job logs against the root activity; the other
            // jobs log against its children.
            JobActivity jobActivity = new JobActivity(this.processModelActivity, validatingPublishAndProcessJob, this.failureReasonBuilder, this.cultures.CultureSet);
            return new ValidatingPublishAndProcessActivityLoggingJob(validatingPublishAndProcessJob, jobActivity, this.modellerTimedActivityLoggerFactory);
        }

        public IPublishJob CreatePublishModelJob(IPublishJob publishModelJob)
        {
            // Publishing logs under the publish child of the root activity rather than under the
            // root itself.
            JobActivity jobActivity = new JobActivity(this.processModelActivity.PublishModelActivity, publishModelJob, this.failureReasonBuilder, this.cultures.CultureSet);
            return new PublishJobActivityLoggingJob(publishModelJob, jobActivity, this.modellerTimedActivityLoggerFactory);
        }

        public IProcessWarehouseJob CreateProcessWarehouseJob(IProcessWarehouseJob processWarehouseJob)
        {
            // Warehouse processing has its own child activity; the materialize jobs below also
            // hang their activities off this node.
            JobActivity jobActivity = new JobActivity(this.processModelActivity.ProcessWarehouseActivity, processWarehouseJob, this.failureReasonBuilder, this.cultures.CultureSet);
            return new ProcessWarehouseActivityLoggingJob(processWarehouseJob, jobActivity, this.modellerTimedActivityLoggerFactory);
        }

        public IProcessCubeJob CreateProcessCubeJob(IProcessCubeJob processCubeJob)
        {
            // Cube processing uses the cube child of the root activity, a sibling of the warehouse
            // node.
            JobActivity jobActivity = new JobActivity(this.processModelActivity.ProcessCubeActivity, processCubeJob, this.failureReasonBuilder, this.cultures.CultureSet);
            return new ProcessCubeActivityLoggingJob(processCubeJob, jobActivity, this.modellerTimedActivityLoggerFactory);
        }

        public IMaterializeResultJob CreateMaterializeResultJob(IMaterializeResultJob materializeResultJob)
        {
            // A new child activity is created for each call from the job's pipeline, so every
            // materialized result gets its own entry under the warehouse activity.
            JobActivity jobActivity = new JobActivity(this.processModelActivity.ProcessWarehouseActivity.CreateMaterializePipelineResultActivity(materializeResultJob.Pipeline), materializeResultJob, this.failureReasonBuilder, this.cultures.CultureSet);
            return new MaterializeResultActivityLoggingJob(materializeResultJob, jobActivity, this.modellerTimedActivityLoggerFactory);
        }

        public IMaterializeSourceJob CreateMaterializeSourceJob(IMaterializeSourceJob materializeSourceJob)
        {
            // Unlike the result case, the whole source job is passed in to create the activity,
            // not just its pipeline.
            JobActivity jobActivity = new JobActivity(this.processModelActivity.ProcessWarehouseActivity.CreateMaterializePipelineSourceActivity(materializeSourceJob), materializeSourceJob, this.failureReasonBuilder, this.cultures.CultureSet);
            return new MaterializeSourceActivityLoggingJob(materializeSourceJob, jobActivity, this.modellerTimedActivityLoggerFactory);
        }
    }
}
