/*
 * Groups three jobs into one aggregate: diagnostic logging first, then validation of the model
 * rule set, then publish and process. The validation and publish jobs are exposed as properties,
 * while the logging job stays private. The aggregate declares Fail as its error behavior.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    [NoAutomaticRegistration]
    public class ValidatingPublishAndProcessJob : DomainModel.Processing.Jobs.AggregateJob, IValidatingPublishAndProcessJob
    {
        private readonly LogDiagnosticInformationJob logDiagnosticInformationJob;

        public ValidatingPublishAndProcessJob(LogDiagnosticInformationJob logDiagnosticInformationJob,
            DomainModel.Processing.IValidationJob<Validation.Model.IModelRuleSet> validationJob, PublishAndProcessJob publishAndProcessJob)
        {
            this.logDiagnosticInformationJob = logDiagnosticInformationJob;
            ValidationJob = validationJob;
            PublishAndProcessJob = publishAndProcessJob;
        }

        public DomainModel.Processing.IValidationJob<Validation.Model.IModelRuleSet> ValidationJob { get; }

        public PublishAndProcessJob PublishAndProcessJob { get; }

        protected override IEnumerable<IJob> Children
        {
            get
            {
                // Children are yielded lazily in this order, so the validation job comes before
                // the publish and process job.
                yield return logDiagnosticInformationJob;
                yield return ValidationJob;
                yield return PublishAndProcessJob;
            }
        }

        /// <summary>
        /// Overrides the base aggregate's error behavior with Fail.
        /// </summary>
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
    }
}
