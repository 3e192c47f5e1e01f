using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.ActivityLogging;

namespace ObmeDor.UI.Processing
{
	/// <summary>
	/// Adds activity logging around an IValidatingPublishAndProcessJob. The base class receives the
	/// inner job, the activity and the logger factory, and both members return the inner job's own
	/// validation job and publish-and-process job.
	/// </summary>
	public class ValidatingPublishAndProcessActivityLoggingJob : ActivityLoggingJob, IValidatingPublishAndProcessJob
	{
		private readonly IValidatingPublishAndProcessJob validatingPublishAndProcessJob;

		public ValidatingPublishAndProcessActivityLoggingJob(IValidatingPublishAndProcessJob validatingPublishAndProcessJob, JobActivity activity, IModellerTimedActivityLoggerFactory loggerFactory)
			: base(validatingPublishAndProcessJob, activity, loggerFactory)
		{
			this.validatingPublishAndProcessJob = validatingPublishAndProcessJob;
		}

		/// <summary>
		/// The validation job is returned as the inner job holds it, so it is not wrapped in
		/// further activity logging here.
		/// </summary>
		public IValidationJob<IModelRuleSet> ValidationJob => validatingPublishAndProcessJob.ValidationJob;

		/// <summary>
		/// The publish-and-process job is returned unchanged from the inner job.
		/// </summary>
		public PublishAndProcessJob PublishAndProcessJob => validatingPublishAndProcessJob.PublishAndProcessJob;
	}
}
