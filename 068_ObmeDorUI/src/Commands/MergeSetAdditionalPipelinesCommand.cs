/*
 * Replaces the merge state's additional pipelines with those named by AdditionalPipelineIds, in
 * the requested order. Pipelines already present keep their column mappings. Each new id is loaded
 * as a pipeline resource, its ancestor model is found, and an entry with empty match and mapped
 * mappings is built from both references. Pipelines whose ids are not requested drop out of the
 * state.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class MergeSetAdditionalPipelinesCommand : ICommand
{
    private MergeResource MergeResource { get; }
    private IInsecureResourceService InsecureResourceService { get; }

    public MergeSetAdditionalPipelinesCommand(MergeResource mergeResource, IInsecureResourceService insecureResourceService)
    {
        MergeResource = mergeResource;
        InsecureResourceService = insecureResourceService;
    }

    public System.Collections.Generic.IEnumerable<Guid> AdditionalPipelineIds { get; set; }

    public void Execute()
    {
        MergeResource.Data = Update(MergeResource.Data);
    }

    private IMergeState Update(IMergeState  currentState)
    {
        // ToDictionary throws ArgumentException if two current pipelines share a resource id, and
        // it needs every PipelineReference to be non-null.
        var currentAdditionalPipelines = currentState.AdditionalPipelines.ToDictionary(p => p.Pipeline.PipelineReference.ResourceId, p => p);

        // Duplicate requested ids are not collapsed, so the same pipeline can appear twice. For
        // example, current {A} and request [B, A] give [new B, existing A]. The lookups run
        // lazily, when ToList is called below.
        var requestedAdditionalPipelines = AdditionalPipelineIds.Select(p =>
        {
            if (!currentAdditionalPipelines.TryGetValue(p, out var existing))
            {
                IAdditionalPipeline mappedPipeline =
                    new AdditionalPipeline(CreateModelPipelineReference(p), System.Collections.Immutable.ImmutableDictionary<Core.Relational.ColumnId, (Core.Relational.ColumnId, Core.DomainModel.DisplayName)>.Empty, System.Collections.Immutable.ImmutableDictionary<Core.Relational.ColumnId, (Core.Relational.ColumnId, Core.DomainModel.DisplayName)>.Empty);
                return mappedPipeline;
            }
            return existing;
        });

        var updatedMergeState  = new MergeState(
            currentState.MergeTarget,
            requestedAdditionalPipelines.ToList(),
            currentState.MatchColumns,
            currentState.MappedColumns);
        return updatedMergeState;
    }

    private IModelPipelineReferenceState CreateModelPipelineReference(Guid pipelineId)
    {
        // When no ModelResource is found among the pipeline's ancestors, the Or fallback throws
        // "Model Missing". Because this happens inside Update, Data is never assigned.
        var pipeline = ContextualResourceService.GetForRead<PipelineResource>(InsecureResourceService, pipelineId);
        return CreateModelPipelineReference(
            pipeline.FindResourceInAncestors<ModelResource>(this.InsecureResourceService)
                .Or(() => throw new Exception("Model Missing")),pipeline);
    }

    private static IModelPipelineReferenceState CreateModelPipelineReference(ModelResource model, PipelineResource pipeline)
    {
        // The reference combines the model's id and name with the pipeline's data id, resource id
        // and name, all read from the loaded resources.
        return new ModelPipelineReferenceState(new ModelReferenceState(model.Id, model.Name.Value),new PipelineReferenceState(pipeline.Data.Id, pipeline.Id, pipeline.Name.Value));
    }

    public void Revert()
    {
        throw new NotImplementedException();
    }
}
