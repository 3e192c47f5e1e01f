/*
 * Turns a combined model-and-pipeline reference into the model state, the pipeline state and a
 * step template hydrater tied to that model. It finds the solution folder and resolves the model
 * reference inside it through ModelReferenceResolver. It then builds a repository and a hydrater
 * for that model, resolves the pipeline reference to a resource id and reads the pipeline. An
 * empty result at any step makes the whole result empty.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Collections.MaybeLinq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation.Merge;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Resources
{
	[InstancePerLifetimeScope]
	public class ModelPipelineReferenceResolver : IModelPipelineReferenceResolver
	{
		private readonly ModelReferenceResolver _modelReferenceResolver;
		/// <summary>
		/// These factory delegates take a model provider, so each resolved model gets its own
		/// repository and hydrater.
		/// </summary>
		private readonly Func<IModelResourceProvider, IRepository> _getRepository;
		private readonly IContextualResourceService _resourceService;
		private readonly ISolutionFolderResourceProvider _solutionFolderResourceProvider;
		private readonly Func<IModelResourceProvider, ICommonOutputStepTemplateReferenceHydrater> _commonOutputStepTemplateReferenceHydraterFactory;

		public ModelPipelineReferenceResolver(ModelReferenceResolver modelReferenceResolver,
			Func<IModelResourceProvider, IRepository> getRepository,
			IContextualResourceService resourceService,
			ISolutionFolderResourceProvider solutionFolderResourceProvider,
			Func<IModelResourceProvider, ICommonOutputStepTemplateReferenceHydrater>
				commonOutputStepTemplateReferenceHydraterFactory)
		{
			_modelReferenceResolver = modelReferenceResolver;
			_getRepository = getRepository;
			_resourceService = resourceService;
			_solutionFolderResourceProvider = solutionFolderResourceProvider;
			_commonOutputStepTemplateReferenceHydraterFactory = commonOutputStepTemplateReferenceHydraterFactory;
		}

		/// <summary>
		/// The query stops at the first empty Maybe: no folder, no matching model, no id from the
		/// repository, or a failed read. The let clauses run before the id check, so the repository
		/// lookup and the hydrater are built even when no id results. The pipeline reference is
		/// cast to IDomainReferenceState for its ResourceId and Name, and the cast throws if the
		/// reference does not implement that interface.
		/// </summary>
		public Maybe<(IModelState ModelState, IPipelineState PipelineState, ICommonOutputStepTemplateReferenceHydrater StepTemplateHydrator)>
			ResolveReference(IModelPipelineReferenceState reference) =>
			from solutionFolder in _solutionFolderResourceProvider.FindSolutionFolderResource()
			from model in _modelReferenceResolver.ResolveReference(reference.ModelReference, solutionFolder)
			let repository = _getRepository(new ModelResourceModelResourceProvider(model))
			let resourceInfo = repository.Resolve<PipelineResource>(
								((IDomainReferenceState) reference.PipelineReference).ResourceId,
								((IDomainReferenceState) reference.PipelineReference).Name)
			let hydrater = _commonOutputStepTemplateReferenceHydraterFactory(new ModelResourceModelResourceProvider(model))
			from resourceId in resourceInfo.Id.Maybe()
			from pipeline in _resourceService.GetForRead<PipelineResource>(resourceId).Maybe()
			select (model.Data, pipeline.Data, hydrater);
	}
}
