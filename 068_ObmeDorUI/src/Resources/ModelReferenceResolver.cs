/*
 * Finds the model resource a model reference points to among the child model resources of one
 * solution folder. It tries the resource id first and falls back to the name only when no id
 * matches.
 */
using System;
using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Resources
{
	public class ModelReferenceResolver
	{
		private readonly IContextualResourceService _resourceService;

		public ModelReferenceResolver(IContextualResourceService resourceService)
		{
			_resourceService = resourceService;
		}

		public Maybe<ModelResource> ResolveReference(
			IModelReferenceState modelReference,
			SolutionFolderResource solutionFolderResource)
		{
			// The unfiltered search runs once and ToList keeps its results, so both lookups scan
			// the same list instead of searching twice.
			var modelsInSolutionFolder =
				_resourceService
					.SearchChildResourcesOfType<ModelResource>(solutionFolderResource.Id, Array.Empty<ISearchFilter>())
					.ToList();

			return
				FindById(
						modelReference,
						modelsInSolutionFolder)
					.OrMaybe(() => FindByName(modelReference, modelsInSolutionFolder));
		}

		private static Maybe<ModelResource> FindById(
			IModelReferenceState modelReference,
			System.Collections.Generic.List<ModelResource> modelsInSolutionFolder) =>
			modelsInSolutionFolder
				.FirstOrNone(m => m.Id.Equals(modelReference.ResourceId));

		/// <summary>
		/// Compares the reference name only with each model's DefaultCultureValue. When names
		/// repeat, the first model in search order wins.
		/// </summary>
		private static Maybe<ModelResource> FindByName(
			IModelReferenceState modelReference,
			System.Collections.Generic.IEnumerable<ModelResource> modelsInSolutionFolder) =>
			modelsInSolutionFolder
				.FirstOrNone(m => m.Name.DefaultCultureValue.Equals(modelReference.Name));
	}
}
