/*
 * Saves a set of modified pipelines with one child job per pipeline. Each child uses the save
 * action supplied at construction. CreateChildren gathers the pipelines from all providers, and
 * BootstrappedChildren runs the resulting list.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UICore;

namespace ObmeDor.UI.Jobs;

internal sealed class SavePipelinesJob : BootstrappingJob, ISavePipelinesJob, IJob
{
	private readonly IEnumerable<IModifiedPipelinesProvider> modifiedPipelinesProviders;

	private readonly Action<IPipeline> savePipelineAction;

	public IReadOnlyList<ISavePipelineJob> SavePipelineJobs { get; private set; }

	public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

	public SavePipelinesJob(IEnumerable<IModifiedPipelinesProvider> modifiedPipelinesProviders, Action<IPipeline> savePipelineAction)
	{
		this.modifiedPipelinesProviders = modifiedPipelinesProviders;
		this.savePipelineAction = savePipelineAction;
		// Starts as an empty list, so BootstrappedChildren yields nothing if CreateChildren has
		// not run.
		SavePipelineJobs = new List<SavePipelineJob>();
	}

	protected override void CreateChildren(ILogger logger)
	{
		// Distinct drops any pipeline reported by more than one provider. For example, providers
		// reporting {A, B} and {B, C} produce three jobs, for A, B and C. ModifiedPipelines is
		// read at this point, not at construction.
		SavePipelineJobs = (from p in modifiedPipelinesProviders.SelectMany((IModifiedPipelinesProvider p) => p.ModifiedPipelines).Distinct()
			select new SavePipelineJob(p, savePipelineAction)).ToList();
	}

	protected override IEnumerable<IJob> BootstrappedChildren => SavePipelineJobs;
}
