/*
 * Exposes a merge's secondary pipeline to GraphQL as an AdditionalPipeline object with a Pipeline
 * union field and two lists of column mappings. The Pipeline resolver reads the pipeline reference
 * from the source and looks up its resource properties through the injected resource service. If
 * the lookup finds them, the union receives those properties paired with their pipeline-specific
 * extended properties. If it finds nothing, the union receives the original reference state.
 * AdditionalPipelineColumnMappingGraphType renders each mapping entry, with its key as a string
 * and its value as a merge column.
 */
using System;
using System.Collections.Generic;

using GraphQL.Builders;
using GraphQL.Types;

using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Primitives;

using IAdditionalPipeline = ObmeDor.Core.DomainModel.Merge.IAdditionalPipeline;

namespace ObmeDor.UI.Controllers.GraphQL {
    public class AdditionalPipelineGraphType : ObjectGraphType<IAdditionalPipeline> {
        private readonly IInsecureResourceService _insecureResourceService;

        public AdditionalPipelineGraphType(IInsecureResourceService insecureResourceService) {
            _insecureResourceService = insecureResourceService;
            Name = "AdditionalPipeline";
            Description = "Secondary pipeline used in a merge";
            // The Maybe wraps one of two shapes. Value unwraps whichever branch is set, so
            // ModelPipelineReferenceGraphType can pick the matching member type. OrNull gives null
            // only when the Maybe itself is empty.
            Field<NonNullGraphType<ModelPipelineReferenceGraphType>>().Name("Pipeline").Resolve(
                context => {
                    Maybe<OneOf.OneOf<(ResourceProperties resourceProperties, PipelineResourceProperties pipelineProperties), Core.DomainModel.Pipelines.IModelPipelineReferenceState>> pipelineState =
                        ResolveModelPipelineReference(context.Source.Pipeline);
                    return pipelineState.Select(p => p.Value).OrNull();
                });
            Field<ListGraphType<NonNullGraphType<AdditionalPipelineColumnMappingGraphType>>>()
                .Name("Columns")
                .Description("Mappings for merge columns")
                .Resolve(context => context.Source.MatchColumnMappings);
            Field<ListGraphType<NonNullGraphType<AdditionalPipelineColumnMappingGraphType>>>()
                .Name("MappedColumns")
                .Description("Mappings for additional columns")
                .Resolve(context => context.Source.MappedColumnMappings);
        }

        /// <summary>
        /// A null PipelineReference sends Guid.Empty to the lookup instead of throwing. Found
        /// properties become the first OneOf branch. Otherwise Or supplies the second branch, which
        /// carries the unchanged reference state that InvalidModelPipelineReference reads its
        /// last-known values from.
        /// </summary>
        private Maybe<OneOf.OneOf<(ResourceProperties resourceProperties, PipelineResourceProperties pipelineProperties), Core.DomainModel.Pipelines.IModelPipelineReferenceState>>
            ResolveModelPipelineReference(Core.DomainModel.Pipelines.IModelPipelineReferenceState pipelineReference)
            => ResolvePipelineProperties(pipelineReference.PipelineReference?.ResourceId ?? Guid.Empty)
              .Select(OneOf.OneOf<(ResourceProperties resourceProperties, PipelineResourceProperties pipelineProperties),
                    Core.DomainModel.Pipelines.IModelPipelineReferenceState>.FromT0)
              .Or(OneOf.OneOf<(ResourceProperties resourceProperties, PipelineResourceProperties pipelineProperties),
                  Core.DomainModel.Pipelines.IModelPipelineReferenceState>.FromT1(pipelineReference));

        /// <summary>
        /// The second tuple item comes from OfTypeOrDefault, so it may hold a default instead of
        /// pipeline properties when the extended properties are of another type.
        /// </summary>
        private Maybe<(ResourceProperties resourceProperties, PipelineResourceProperties pipelineProperties)>
            ResolvePipelineProperties(Guid pipelineId) => _insecureResourceService
                                                         .GetResourceProperties(pipelineId)
                                                         .Maybe()
                                                         .Select(p => (p, p.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>()));
    }

    public class AdditionalPipelineColumnMappingGraphType : ObjectGraphType<KeyValuePair<Core.Relational.ColumnId, (Core.Relational.ColumnId mappedColumn,
                                                                Core.DomainModel.DisplayName
                                                                displayName)>> {
        public AdditionalPipelineColumnMappingGraphType() {
            Name = "MappedColumns";
            Field<NonNullGraphType<StringGraphType>, string>()
                .Name("Primary")
                .Resolve(context => (string)(TypedString)context.Source.Key);
            Field<MergeColumnGraphType, (Core.Relational.ColumnId mappedColumn, Core.DomainModel.DisplayName displayName)>("Mapping")
                .Resolve(context => context.Source.Value);
        }
    }
}
