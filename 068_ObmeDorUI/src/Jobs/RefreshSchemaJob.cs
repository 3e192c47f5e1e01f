/*
 * Composite job that refreshes pipeline schemas, optionally reloads pipeline names and
 * descriptions, and then saves the pipelines. Children yields the steps in that order. The reload
 * step is skipped when no reload job was supplied.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UICore;

namespace ObmeDor.UI.Jobs;

public sealed class RefreshSchemaJob : AggregateJob
{
	public DependencyCycleCheckingRefreshPipelinesSchemasJob RefreshPipelinesSchemasJob { get; private set; }

	public ReloadPipelinesNameAndDescriptionJob ReloadPipelinesNameAndDescriptionJob { get; private set; }

	public ISavePipelinesJob SavePipelinesJob { get; private set; }

	public RefreshSchemaJob(DependencyCycleCheckingRefreshPipelinesSchemasJob refreshPipelinesSchemasJob, ISavePipelinesJob savePipelinesJob)
	{
		RefreshPipelinesSchemasJob = refreshPipelinesSchemasJob;
		SavePipelinesJob = savePipelinesJob;
	}

	/// <summary>
	/// Chains to the two-argument constructor and then adds the optional reload job.
	/// </summary>
	public RefreshSchemaJob(DependencyCycleCheckingRefreshPipelinesSchemasJob refreshPipelinesSchemasJob, ISavePipelinesJob savePipelinesJob, ReloadPipelinesNameAndDescriptionJob reloadPipelinesNameAndDescriptionJob)
		: this(refreshPipelinesSchemasJob, savePipelinesJob)
	{
		ReloadPipelinesNameAndDescriptionJob = reloadPipelinesNameAndDescriptionJob;
	}

	protected override IEnumerable<IJob> Children
	{
		get
		{
			yield return RefreshPipelinesSchemasJob;
			// Only the three-argument constructor sets this property. With the two-argument
			// constructor it stays null, so only the refresh and save steps are yielded.
			if (ReloadPipelinesNameAndDescriptionJob != null)
			{
				yield return ReloadPipelinesNameAndDescriptionJob;
			}
			yield return SavePipelinesJob;
		}
	}

	public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;
}
