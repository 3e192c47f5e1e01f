/*
 * Builds a pipeline whose loader reads from a warehouse query. The loader starts from a state
 * built without arguments and is given the pipeline reference factory. The shared pipeline factory
 * builds the pipeline with an initial mapping step over the loader's staging schema, and the
 * result is wrapped to expose the typed loader.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Factories;

using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

internal class FromWarehouseQueryPipelineFactory : IFromWarehouseQueryPipelineFactory
{
	private readonly IPipelineFactory pipelineFactory;
	private readonly IPipelineReferenceFactory pipelineReferenceFactory;

	public FromWarehouseQueryPipelineFactory(IPipelineFactory pipelineFactory, IPipelineReferenceFactory pipelineReferenceFactory)
	{
		this.pipelineFactory = pipelineFactory;
		this.pipelineReferenceFactory = pipelineReferenceFactory;
	}

	public IPipeline<IFromWarehouseQueryLoader> CreatePipeline(LocalizableString name)
	{
		var loader = new FromWarehouseQueryLoader(new FromWarehouseQueryLoaderState(), this.pipelineReferenceFactory);
		return new Pipeline<IFromWarehouseQueryLoader>(this.pipelineFactory.CreatePipeline(name, loader, new InitialMappingStepState(DomainObjectNames.InitialStep_Name, loader.StagingSchema)));
	}
}
