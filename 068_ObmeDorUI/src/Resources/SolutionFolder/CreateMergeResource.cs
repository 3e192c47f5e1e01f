/*
 * Creates a merge resource for a pipeline when the Merge switch is on and returns its id, or null
 * otherwise. Create walks up from the pipeline to its model and then to that model's solution
 * folder, throwing if either is missing. It places the MergeResource in that folder. It then looks
 * through the other models in the folder for a pipeline with the same default-culture name and
 * records each match as an additional pipeline with empty column mappings. The resource is created
 * and then saved.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.Text;
using static ObmeDor.UI.Helper.ResourceHelper;

namespace ObmeDor.UI.Resources.SolutionFolder
{
    public class CreateMergeResource : ICreateMergeResource
    {
        private readonly IUserResourceService resourceService;
        private readonly IOrganizationScopedProfile profile;
        private readonly IPersistenceManager persistenceManager;

        public CreateMergeResource(IUserResourceService resourceService, IOrganizationScopedProfile profile,
            IPersistenceManager persistenceManager)
        {
            this.resourceService = resourceService;
            this.profile = profile;
            this.persistenceManager = persistenceManager;
        }

        public Guid? Create(Resource resource)
        {
            if (!ModellerCoreSwitch.Merge.Enabled || !(resource is PipelineResource pipelineResource))
            {
                return null;
            }

            // Or runs its lambda only when no ancestor is found, which turns a missing model or
            // folder into an InvalidOperationException.
            var parentModel = pipelineResource.FindResourceInAncestors<ModelResource>(resourceService)
                .Or(() => throw new InvalidOperationException("pipeline should be in a model"));
            var parentSolutionFolder = parentModel.FindResourceInAncestors<SolutionFolderResource>(resourceService)
                .Or(() => throw new InvalidOperationException("model should be in a solution folder"));
            var mergeResource = (MergeResource) Resource.CreateDefault(typeof(MergeResource), profile);
            mergeResource.Parent = parentSolutionFolder;
            // The pipeline's default-culture name is formatted into the localized default-name
            // template.
            mergeResource.Name = new LocalizableString(MergeText.DefaultResourceName.FormatWith(pipelineResource
                .Name.DefaultCultureValue));

            // The reference stores both the pipeline's Data.Id and its resource Id alongside its
            // name.
            var parentReference = new ModelPipelineReferenceState(
                new ModelReferenceState(parentModel.Id, parentModel.Name.DefaultCultureValue),
                new PipelineReferenceState(pipelineResource.Data.Id, pipelineResource.Id, pipelineResource.Name.DefaultCultureValue));

            var additionalPipelines = new List<IModelPipelineReferenceState>();
            // Candidate models come from the folder's child search, and the pipeline's own model
            // is excluded by id.
            resourceService.SearchChildResources(parentSolutionFolder.Id, new ResourceTypeFilter([typeof(ModelResource)]))
                .OfType<ModelResource>().Where(m => m.Id != parentModel.Id).ForEach(m =>
                {
                    // Names must match exactly, and only the first match per model is used. For
                    // example, with sibling models B and C where only B has a pipeline of that
                    // name, one additional pipeline results.
                    var samePipelineDifferentModel = resourceService.SearchDescendantResources(m.Id,
                            new ResourceTypeFilter([typeof(PipelineResource)]))
                        .OfType<PipelineResource>().Where(p =>
                            p.Name.DefaultCultureValue == pipelineResource.Name.DefaultCultureValue)
                        .FirstOrNone();
                    samePipelineDifferentModel.Do(p =>
                    {
                        additionalPipelines.Add(new ModelPipelineReferenceState(
                            new ModelReferenceState(m.Id, m.Name.DefaultCultureValue),
                            new PipelineReferenceState(p.Data.Id, p.Id, p.Name.DefaultCultureValue)));
                    });
                });
            // Both column lists start empty, and every additional pipeline gets empty mappings
            // through EmptyAdditionalPipeline.
            mergeResource.Data = new MergeState(parentReference,
                additionalPipelines.Select(EmptyAdditionalPipeline)
                    .ToList(),
                new List<(ColumnId columnId, DisplayName columnDisplayName)>(),
                new List<(ColumnId columnId, DisplayName columnDisplayName)>());
            persistenceManager.CreateResource(mergeResource);
            persistenceManager.SaveResource(mergeResource, ResourceRevision.Amend);
            return mergeResource.Id;
        }

        /// <summary>
        /// Pairs the reference with two empty immutable maps keyed by ColumnId.
        /// </summary>
        private static AdditionalPipeline EmptyAdditionalPipeline(IModelPipelineReferenceState reference)
        {
            return new AdditionalPipeline(reference,
                ImmutableDictionary<ColumnId, (ColumnId columnId, DisplayName displayName)>.Empty,
                ImmutableDictionary<ColumnId, (ColumnId columnId, DisplayName displayName)>.Empty);
        }
    }
}
