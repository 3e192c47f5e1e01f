/*
 * Builds the read-only model set for the current solution folder: one primary model plus all the
 * others. GetModels asks the folder provider for the folder, and Create searches the folder's
 * descendant resources for models and for merges. The first merge found names the primary model
 * through its merge target's model reference id. Every other model becomes an additional model.
 * The factory turns each one into a read-only model, and the nested SolutionFolderModels holds the
 * result. The answer is None when there is no folder, no merge, or no model whose id matches the
 * merge target.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Collections.MaybeLinq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Resources
{
    [InstancePerLifetimeScope]
    public class SolutionFolderModelsProvider : ISolutionFolderModelsProvider
    {
        public SolutionFolderModelsProvider(
            ISolutionFolderResourceProvider solutionFolderResourceProvider,
            IInsecureResourceService insecureResourceRepository,
            IReadOnlyModelFactory readOnlyModelFactory)
        {
            m_SolutionFolderResourceProvider = solutionFolderResourceProvider;
            m_InsecureResourceRepository = insecureResourceRepository;
            m_ReadOnlyModelFactory = readOnlyModelFactory;
        }

        public Maybe<ISolutionFolderModels> GetModels()
        {
            // When no solution folder is found, SelectMany returns None without calling Create;
            // otherwise it returns whatever Create yields.
            return m_SolutionFolderResourceProvider
                .FindSolutionFolderResource()
                .SelectMany(solutionFolder => Create(solutionFolder), (solutionFolder, solutionFolderModels) => solutionFolderModels);
        }

        private Maybe<ISolutionFolderModels> Create(SolutionFolderResource solutionFolder)
        {
            // Models are fetched before the merge check, so both repository searches run even when
            // the folder has no merge.
            var models = Models(solutionFolder);
            // Only the first merge in search order counts and any others are ignored; an empty
            // merge list makes the whole result None.
            var mergeMaybe = Merges(solutionFolder).FirstOrNone();

            return mergeMaybe
                .Select(merge => new { merge, primaryModelId = merge.Data.MergeTarget.ModelReference.ResourceId })
                .SelectMany(a => models.FirstOrNone(m => m.Id == a.primaryModelId), (a, primaryModel) => new { a, primaryModel })
                .Select(
                    a => new
                    {
                        a,
                        additionalModels = models
                            .Where(m => m.Id != a.a.primaryModelId)
                            .ToList()
                    })
                .Select(a => CreateFromModelResources(a.a.primaryModel, a.additionalModels));
        }

        private List<ModelResource> Models(SolutionFolderResource solutionFolder)
        {
            // Cast throws InvalidCastException if the search yields anything that is not a
            // ModelResource.
            return m_InsecureResourceRepository
                .SearchDescendantResources(
                    solutionFolder.Id,
                    new ResourceTypeFilter([typeof(ModelResource)]))
                .Cast<ModelResource>()
                .ToList();
        }

        private List<MergeResource> Merges(SolutionFolderResource solutionFolder)
        {
            return m_InsecureResourceRepository
                .SearchDescendantResources(
                    solutionFolder.Id,
                    new ResourceTypeFilter([typeof(MergeResource)]))
                .Cast<MergeResource>()
                .ToList();
        }

        private ISolutionFolderModels CreateFromModelResources(
            ModelResource primaryModel,
            List<ModelResource> additionalModels)
        {
            var primaryReadOnlyModel = m_ReadOnlyModelFactory.Create(primaryModel);
            // ToList creates each read-only model once, in the same order as the resources, rather
            // than on every enumeration.
            var additionalReadOnlyModels = additionalModels.Select(m => m_ReadOnlyModelFactory.Create(m)).ToList();

            return new SolutionFolderModels(primaryReadOnlyModel, additionalReadOnlyModels);
        }

        /// <summary>
        /// Holds the two values and exposes them only through getters.
        /// </summary>
        private class SolutionFolderModels : ISolutionFolderModels
        {
            public SolutionFolderModels(
                IReadOnlyModel primaryModel,
                IReadOnlyCollection<IReadOnlyModel> additionalModels)
            {
                PrimaryModel = primaryModel;
                AdditionalModels = additionalModels;
            }

            public IReadOnlyModel PrimaryModel { get; }
            public IReadOnlyCollection<IReadOnlyModel> AdditionalModels { get; }
        }

        private ISolutionFolderResourceProvider m_SolutionFolderResourceProvider;
        private IInsecureResourceService m_InsecureResourceRepository;
        private IReadOnlyModelFactory m_ReadOnlyModelFactory;
    }
}
