/*
 * Builds a RefreshSchemaJob for a given set of pipeline ids. It pairs a full schema refresh job
 * with a save job limited to those same ids. It never supplies the name and description reload
 * step, so every job built here has two children.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.UICore;

namespace ObmeDor.UI.Jobs;

public class RefreshSchemaJobFactory : IRefreshSchemaJobFactory
{
	private readonly IRefreshPipelinesJobFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob> refreshPipelinesSchemasJobFactory;
	private readonly IReadOnlyModel model;

	private readonly ISavePipelinesJobFactory savePipelinesJobFactory;

	public RefreshSchemaJobFactory(IRefreshPipelinesJobFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob> refreshPipelinesSchemasJobFactory, IReadOnlyModel model, ISavePipelinesJobFactory savePipelinesJobFactory)
	{
		this.refreshPipelinesSchemasJobFactory = refreshPipelinesSchemasJobFactory;
		this.model = model;
		this.savePipelinesJobFactory = savePipelinesJobFactory;
	}

	public RefreshSchemaJob CreateRefreshSchemaJob(IReadOnlyList<DomainObjectId> pipelineIds)
	{
		// Requests a full refresh for every listed pipeline id.
		DependencyCycleCheckingRefreshPipelinesSchemasJob refreshPipelinesSchemasJob = refreshPipelinesSchemasJobFactory.CreateJob(pipelineIds, fullRefresh: true);
		// SpecificModifiedPipelinesProvider limits saving to exactly the ids being refreshed,
		// resolved against the model, so pipelines outside this list are not saved by this job.
		ISavePipelinesJob savePipelinesJob = savePipelinesJobFactory.CreateJob(new SpecificModifiedPipelinesProvider(pipelineIds, model));

		// Uses the two-argument constructor, which leaves ReloadPipelinesNameAndDescriptionJob
		// null.
		return new RefreshSchemaJob(refreshPipelinesSchemasJob, savePipelinesJob);
	}
}
