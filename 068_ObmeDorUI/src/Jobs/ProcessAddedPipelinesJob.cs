/*
 * Groups the work done on newly added pipelines into one composite job. That work is profiling
 * pipeline loaders with validation, configuring the pipelines from their source, and configuring
 * them from their data. CreateChildren builds the three child jobs from the provider's
 * AddedPipelines. BootstrappedChildren yields them in that order.
 */
using Serilog;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.UI.Jobs;

internal sealed class ProcessAddedPipelinesJob : BootstrappingJob, IProcessAddedPipelinesJob, IJob
{
	private readonly IValidatingProfilePipelineLoadersJobFactory validatingProfilePipelineLoadersJobFactory;
	private readonly IConfigurePipelinesFromSourceJobFactory configurePipelinesFromSourceJobFactory;
	private readonly IConfigurePipelinesFromDataJobFactory configurePipelinesFromDataJobFactory;
	/// <summary>
	/// This field is the source of the pipeline list that all three child jobs are built over.
	/// </summary>
	private readonly IAddedPipelinesProvider addedPipelinesProvider;

	public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

	public IValidatingProfilePipelineLoadersJob ValidatingProfilePipelineLoadersJob { get; private set; }

	public IConfigurePipelinesFromSourceJob ConfigurePipelinesFromSourceJob { get; private set; }

	public IConfigurePipelinesFromDataJob ConfigurePipelinesFromDataJob { get; private set; }

	public ProcessAddedPipelinesJob(IValidatingProfilePipelineLoadersJobFactory validatingProfilePipelineLoadersJobFactory, IConfigurePipelinesFromSourceJobFactory configurePipelinesFromSourceJobFactory, IConfigurePipelinesFromDataJobFactory configurePipelinesFromDataJobFactory, IAddedPipelinesProvider addedPipelinesProvider)
	{
		this.validatingProfilePipelineLoadersJobFactory = validatingProfilePipelineLoadersJobFactory;
		this.configurePipelinesFromSourceJobFactory = configurePipelinesFromSourceJobFactory;
		this.configurePipelinesFromDataJobFactory = configurePipelinesFromDataJobFactory;
		this.addedPipelinesProvider = addedPipelinesProvider;
	}

	/// <summary>
	/// AddedPipelines is read three times, once per child. All three children work on the same set
	/// only as long as the provider returns the same list on each call.
	/// </summary>
	protected override void CreateChildren(ILogger logger)
	{
		ValidatingProfilePipelineLoadersJob = validatingProfilePipelineLoadersJobFactory.CreateJob(addedPipelinesProvider.AddedPipelines);
		ConfigurePipelinesFromSourceJob = configurePipelinesFromSourceJobFactory.CreateJob(addedPipelinesProvider.AddedPipelines);
		ConfigurePipelinesFromDataJob = configurePipelinesFromDataJobFactory.CreateJob(addedPipelinesProvider.AddedPipelines);
	}

	/// <summary>
	/// Profiling comes first, then source configuration, then data configuration. These properties
	/// are null until CreateChildren has run.
	/// </summary>
	protected override IEnumerable<IJob> BootstrappedChildren
	{
		get
		{
			yield return ValidatingProfilePipelineLoadersJob;
			yield return ConfigurePipelinesFromSourceJob;
			yield return ConfigurePipelinesFromDataJob;
		}
	}
}
