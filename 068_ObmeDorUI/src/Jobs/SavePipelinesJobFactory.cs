/*
 * Creates save jobs whose per-pipeline save action is chosen once, when CreateJob is called. The
 * system save is used when solution editing is disabled for the model resource's properties, and
 * the normal save is used otherwise.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UICore;

namespace ObmeDor.UI.Jobs;

public class SavePipelinesJobFactory : ISavePipelinesJobFactory
{
	private readonly IRepository repository;

	private readonly IModelResourceProvider modelResourceProvider;

	private readonly IReadOnlySolutionAccess solutionAccess;

	public SavePipelinesJobFactory(IRepository repository, IModelResourceProvider modelResourceProvider, IReadOnlySolutionAccess solutionAccess)
	{
		this.repository = repository;
		this.modelResourceProvider = modelResourceProvider;
		this.solutionAccess = solutionAccess;
	}

	public ISavePipelinesJob CreateJob(params IModifiedPipelinesProvider[] modifiedPipelinesProviders)
	{
		// The editing check is evaluated on each call, and its result stays fixed for that job.
		// The params array lets callers pass one provider or several.
		return new SavePipelinesJob(modifiedPipelinesProviders, solutionAccess.SolutionEditingIsDisabled(modelResourceProvider.FindModelResource().Properties) ? new System.Action<IPipeline>(SystemSaveOrCreate) : new System.Action<IPipeline>(SaveOrCreate));
	}

	private void SystemSaveOrCreate(IPipeline pipeline)
	{
		repository.SystemSaveOrCreate(pipeline);
	}

	private void SaveOrCreate(IPipeline pipeline)
	{
		repository.SaveOrCreate(pipeline);
	}
}
