/*
 * Builds the job tree for a publish-and-process run. CreateJob wraps a fresh PublishAndProcessJob
 * in a ValidatingPublishAndProcessJob, together with the diagnostic-logging and validation jobs.
 * It then returns that wrapper as decorated by the activity-logging factory.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation.Model;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <summary>
/// Holds only the collaborators received in its constructor, in readonly fields, and passes them on
/// unchanged; it keeps no state between calls.
/// </summary>
internal class PublishAndProcessJobFactory : IPublishAndProcessJobFactory
{
	private readonly IActivityLoggingJobFactory activityLoggingJobFactory;
	private readonly LogDiagnosticInformationJob logDiagnosticInformationJob;
	private readonly IValidationJob<IModelRuleSet> validationJob;
	private readonly IPublishJobFactory publishJobFactory;
	private readonly IProcessJobFactory processJobFactory;
	private readonly IWarehouseNeedsRepublishingJudge warehouseNeedsRepublishingJudge;
	private readonly IModelProcessOperation processOperation;
	private readonly ProcessOptions processOptions;
	
	public PublishAndProcessJobFactory(IActivityLoggingJobFactory activityLoggingJobFactory, LogDiagnosticInformationJob logDiagnosticInformationJob, IValidationJob<IModelRuleSet> validationJob, IPublishJobFactory publishJobFactory, IProcessJobFactory processJobFactory, IWarehouseNeedsRepublishingJudge warehouseNeedsRepublishingJudge, IModelProcessOperation processOperation, ProcessOptions processOptions)
	{
		this.activityLoggingJobFactory = activityLoggingJobFactory;
		this.logDiagnosticInformationJob = logDiagnosticInformationJob;
		this.validationJob = validationJob;
		this.publishJobFactory = publishJobFactory;
		this.processJobFactory = processJobFactory;
		this.warehouseNeedsRepublishingJudge = warehouseNeedsRepublishingJudge;
		this.processOperation = processOperation;
		this.processOptions = processOptions;
	}

	/// <summary>
	/// Each call builds a new PublishAndProcessJob. The diagnostic and validation job instances
	/// held here are passed to every job this factory creates, so repeated calls share those two
	/// instances.
	/// </summary>
	public IValidatingPublishAndProcessJob CreateJob()
	{
		var publishAndProcessJob = new PublishAndProcessJob(publishJobFactory, processJobFactory, warehouseNeedsRepublishingJudge, processOperation, processOptions);
		ValidatingPublishAndProcessJob validatingPublishAndProcessJob = new(logDiagnosticInformationJob, validationJob, publishAndProcessJob);

		return activityLoggingJobFactory.CreateProcessModelJob(validatingPublishAndProcessJob);
	}
}
