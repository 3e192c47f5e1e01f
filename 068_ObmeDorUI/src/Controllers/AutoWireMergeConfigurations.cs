/*
 * Automatically sets up merge resources when a model wizard adds a model to a solution folder. The
 * public ConfigureMerges finds the folder's other models and merges and picks a primary model. It
 * then pairs each new pipeline with the primary pipeline built from the same common pipeline
 * definition name. A pair whose primary pipeline is already a merge target is appended to that
 * merge; otherwise a new merge is built. All of the folder's existing merges are saved, and new
 * merges are created under the folder.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using PipelineResource = ObmeDor.UI.Resources.PipelineResource;

namespace ObmeDor.UI.Controllers
{
    public class AutoWireMergeConfigurations
    {
        private readonly IUserResourceService _resourceService;
        private readonly IResourceRepository _resourceRepository;

        public AutoWireMergeConfigurations(IUserResourceService resourceService, IResourceRepository resourceRepository) =>
            (_resourceService, _resourceRepository) = (resourceService, resourceRepository);

        public void ConfigureMerges(ModelWizardResource wizardResource)
        {
            // Nothing happens when the merge feature switch is off or the wizard has no solution
            // folder.
            if (!ModellerCoreSwitch.Merge.Enabled || !wizardResource.SolutionFolderId.HasValue)
            {
                return;
            }

            var solutionFolder = _resourceService.GetForRead<SolutionFolderResource>(wizardResource.SolutionFolderId.Value);
            // The wizard's own model is excluded, so it can never be chosen as the primary model.
            var existingModels = _resourceService.SearchDescendantResourcesOfType<ModelResource>(solutionFolder.Id).Where(m => m.Id != wizardResource.ModelResource.Id).ToList();
            var existingMerges = _resourceService.SearchDescendantResourcesOfType<MergeResource>(solutionFolder.Id).ToList();

            var primaryModel = DetectPrimaryModel(existingModels, existingMerges);

            // When no primary model is detected, the empty callback leaves everything unchanged
            // and nothing is saved.
            primaryModel.Do(primary => ConfigureMerges(primary, wizardResource.ModelResource, existingMerges, solutionFolder), () => {});
        }

        private void ConfigureMerges(ModelResource primaryModel, ModelResource createdModel, List<MergeResource> existingMerges, SolutionFolderResource solutionFolder)
        {
            // Each map is keyed by the default-culture name of the pipeline's common pipeline
            // definition. Pipelines yielding no definition are dropped. Two pipelines in one model
            // sharing a definition name make ToDictionary throw on the duplicate key.
            var commonPipelinesByName = _resourceService.SearchDescendantResourcesOfType<PipelineResource>(primaryModel.Id)
                .Select(CommonPipelineDefinitionForPipeline)
                .Values().ToDictionary(t => t.Item2.Name.DefaultCultureValue, t => t.Item1);

            var createdPipelinesByKey = _resourceService.SearchDescendantResourcesOfType<PipelineResource>(createdModel.Id)
                .Select(CommonPipelineDefinitionForPipeline)
                .Values().ToDictionary(t => t.Item2.Name.DefaultCultureValue, t => t.Item1);

            var newMerges = new List<MergeResource>();
            foreach (var createdPipeline in createdPipelinesByKey)
            {
                var existingPipeline = Maybe.GetMaybe(commonPipelinesByName, createdPipeline.Key);
                // An existing merge is found by comparing its target pipeline's resource id with
                // the matched primary pipeline's id.
                var existingMerge = existingPipeline.SelectMaybe(p => existingMerges.FirstOrNone(m => m.Data.MergeTarget.PipelineReference?.ResourceId == p.Id));

                // When a merge already targets the primary pipeline, it is changed in place and
                // None is returned, so nothing is added to newMerges. A new merge is built only
                // when a matching primary pipeline exists but no merge targets it. A created
                // pipeline with no matching name yields None.
                var mergeResource = existingPipeline.SelectMaybe(pipeline => existingMerge.Select(merge =>
                    {
                        ConfigureExistingMerge(merge, createdPipeline.Value, createdModel);
                        return Maybe.None<MergeResource>();
                    })
                    .Or(() => existingPipeline.Select(p => CreateNewMerge((p, primaryModel), (createdPipeline.Value, createdModel)))));

                newMerges.AddRange(mergeResource);
            }

            // Every existing merge in the folder is saved, whether or not the loop changed it.
            existingMerges.ForEach(SaveExistingMerge);
            newMerges.ForEach(m => PersistNewMerge(m, solutionFolder));
        }

        private static Maybe<ModelResource> DetectPrimaryModel(IReadOnlyCollection<ModelResource> existingModels, IReadOnlyCollection<MergeResource> existingMerges)
        {
            // A single existing model is taken as primary. Otherwise the distinct target model ids
            // of the existing merges must narrow to one id, and that id must belong to one of the
            // existing models.
            return existingModels.SingleOrNoneIfMore()
                .OrMaybe(() =>
                {
                    var primaryModelId = existingMerges.Select(m => m.Data.MergeTarget.ModelReference.ResourceId).Distinct().SingleOrNoneIfMore();
                    return primaryModelId.SelectMaybe(t => existingModels.FirstOrNone(m => m.Id == t));
                });
        }

        /// <summary>
        /// Looks through the common output steps' template references, loads each referenced
        /// resource, and pairs the pipeline with the first one that is a common pipeline
        /// definition.
        /// </summary>
        private Maybe<(PipelineResource,CommonPipelineDefinitionResource)> CommonPipelineDefinitionForPipeline(PipelineResource pipeline) =>
            pipeline.Data.Steps.OfType<CommonOutputStepState>().SelectMany(s => s.CommonOutputTransformSettings.Template)
                .Select(t => t.ResourceId)
                .Select(t => _resourceService.GetResourceForRead(t))
                .OfType<CommonPipelineDefinitionResource>()
                .FirstOrNone()
                .Select(cpd => (pipeline,cpd));

        private static MergeResource CreateNewMerge(
            (PipelineResource,ModelResource) existing, (PipelineResource,ModelResource) created)
        {
            var merge = (MergeResource)Resource.CreateDefault(typeof(MergeResource), GarmeFen.Core.Security.OrganizationProfile.Current);

            merge.Data = new MergeState(
                mergeTarget: CreateModelPipelineReference(existing.Item1,existing.Item2),
                additionalPipelines: CreateAdditionalPipelinesReferences(created.Item1, created.Item2),
                matchColumns: new List<(ColumnId,DisplayName)>(),
                mappedColumns: new List<(ColumnId,DisplayName)>()
            );
            // For example, primary model "Sales" with pipeline "Orders" gives the name "Merge
            // Sales_Orders".
            merge.Name = new GarmeFen.Core.Localization.LocalizableString($"Merge {existing.Item2.Name.DefaultCultureValue}_{existing.Item1.Name.DefaultCultureValue}");
            return merge;
        }

        private static void ConfigureExistingMerge(MergeResource merge, PipelineResource additionalPipeline,
            ModelResource additionalPipelineModel)
        {
            merge.Data = MergeMergeState(merge.Data, additionalPipeline, additionalPipelineModel);
        }

        private static IMergeState MergeMergeState(IMergeState mergeState, PipelineResource additionalPipeline,
            ModelResource additionalPipelineModel)
        {
            // The target is kept and the new pipeline reference is appended after the current
            // ones. Both column lists are replaced with empty lists, so the merge's existing match
            // and mapped column settings are cleared.
            return new MergeState(
                mergeState.MergeTarget,
                mergeState.AdditionalPipelines.Concat(CreateAdditionalPipelinesReferences(additionalPipeline, additionalPipelineModel)).ToList(),
                matchColumns: new List<(ColumnId, DisplayName)>(),
                mappedColumns: new List<(ColumnId, DisplayName)>());
        }

        private static IReadOnlyList<IAdditionalPipeline> CreateAdditionalPipelinesReferences(
            PipelineResource createdPipeline, ModelResource createdModel)
        {
            // The new pipeline starts with empty match and mapped column mappings.
            return new List<IAdditionalPipeline>
            {
                new AdditionalPipeline(
                    CreateModelPipelineReference(createdPipeline, createdModel),
                    matchColumnMappings: ImmutableDictionary<ColumnId, (ColumnId, DisplayName)>.Empty,
                    mappedColumnMappings: ImmutableDictionary<ColumnId, (ColumnId, DisplayName)>.Empty
                )
            };
        }


        private static ModelPipelineReferenceState CreateModelPipelineReference(PipelineResource pipeline,
            ModelResource model)
        {
            return new ModelPipelineReferenceState(
                new ModelReferenceState(model.Id, model.Name.DefaultCultureValue),
                new PipelineReferenceState(pipeline.Data.Id, pipeline.Id, pipeline.Name.DefaultCultureValue));
        }

        private void SaveExistingMerge(MergeResource merge)
        {
            _resourceRepository.SystemSave(merge);
        }
        
        private void PersistNewMerge(MergeResource merge, SolutionFolderResource solutionFolder)
        {
            // The parent is assigned before Create so the new merge is stored under the solution
            // folder.
            merge.Parent = solutionFolder;
            _resourceRepository.Create(merge);
        }
    }
}
