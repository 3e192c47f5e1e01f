/*
 * Exposes a merge resource to GraphQL with its primary pipeline, additional pipelines, match and
 * mapped column lists, and containing solution folder. The primary pipeline goes through the same
 * lookup as the additional pipelines. The merge target's resource id is resolved to resource
 * properties through the injected resource service. When that finds nothing, the raw reference
 * state is used instead, so the ModelPipelineReference union can report the reference as invalid.
 * The same service is also used to walk the merge's ancestors for its solution folder.
 */
using System.Linq;

using GraphQL.Types;

using OneOf;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Merge;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Helper;
using ResourceHelper = ObmeDor.UI.Helper.ResourceHelper;
using ObmeDor.UI.Resources;
using Pelvazo.Primitives;

using DisplayName = ObmeDor.Core.DomainModel.DisplayName;
using IAdditionalPipeline = ObmeDor.Core.DomainModel.Merge.IAdditionalPipeline;
using IModelPipelineReferenceState = ObmeDor.Core.DomainModel.Pipelines.IModelPipelineReferenceState;

namespace ObmeDor.UI.Controllers.GraphQL {
    public class MergeGraphType : ObjectGraphType<MergeResource> {
        private readonly IInsecureResourceService _insecureResourceService;

        public MergeGraphType(IInsecureResourceService insecureResourceService) {
            this.AddResourceInterface();
            Name = "Merge";
            Description = "Merge fields";
            _insecureResourceService = insecureResourceService;
            // Here Or yields the OneOf itself, not a Maybe. Value is therefore the properties
            // tuple or, when nothing was found, the reference state.
            Field<NonNullGraphType<ModelPipelineReferenceGraphType>>().Name("PrimaryPipeline").Resolve(context => ResolveModelPipelineReference(context.Source.Data.MergeTarget).Value);
            Field<NonNullGraphType<ListGraphType<NonNullGraphType<AdditionalPipelineGraphType>>>>()
                .Name("AdditionalPipelines")
                .Resolve(context => context.Source.Data.AdditionalPipelines);
            Field<NonNullGraphType<ListGraphType<NonNullGraphType<MergeColumnGraphType>>>>()
                .Name("MatchColumns")
                .Description("Columns to match during merge operation")
                .Resolve(context => context.Source.Data.MatchColumns.Select(c => (c.Item1, c.Item2)));
            Field<NonNullGraphType<ListGraphType<NonNullGraphType<MergeColumnGraphType>>>>()
                .Name("MappedColumns")
                .Description("Columns to map during merge operation")
                .Resolve(context => context.Source.Data.MappedColumns.Select(c => (c.Item1, c.Item2)));
            Field<NonNullGraphType<SolutionFolderGraphType>>()
                .Name("SolutionFolder")
                .Resolve(context => FindParentSolutionFolder(context.Source));
        }

        private OneOf.OneOf<(ResourceProperties prop, PipelineResourceProperties pipelineProps), IModelPipelineReferenceState>
            ResolveModelPipelineReference(IModelPipelineReferenceState modelPipelineReferenceState)
            => ResolvePipelineProperties(modelPipelineReferenceState.PipelineReference?.ResourceId ?? System.Guid.Empty)
              .Select(OneOf.OneOf<(ResourceProperties prop, PipelineResourceProperties pipelineProps), IModelPipelineReferenceState>.FromT0)
              .Or(OneOf.OneOf<(ResourceProperties prop, PipelineResourceProperties pipelineProps), IModelPipelineReferenceState>.FromT1(
                  modelPipelineReferenceState));

        private Maybe<(ResourceProperties prop, PipelineResourceProperties pipelineProperties)>
            ResolvePipelineProperties(System.Guid pipelineId)
            => _insecureResourceService
              .GetResourceProperties(pipelineId)
              .Maybe()
              .Select(properties => (properties, properties.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>()));

        /// <summary>
        /// Searches the merge's ancestors for a SolutionFolderResource. If none is found, the
        /// resolver throws ArgumentException with no message, so a merge outside any solution
        /// folder fails this non-null field.
        /// </summary>
        private SolutionFolderResource FindParentSolutionFolder(MergeResource mergeResource) => ResourceHelper
                                                                                               .FindResourceInAncestors<SolutionFolderResource>(
                                                                                                    mergeResource,
                                                                                                    _insecureResourceService)
                                                                                               .Or(() => throw new System.ArgumentException());
    }
}
