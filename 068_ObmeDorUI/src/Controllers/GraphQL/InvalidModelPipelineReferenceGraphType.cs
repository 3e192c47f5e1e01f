/*
 * Describes a pipeline reference that could not be resolved, reporting the last known resource id,
 * model name and pipeline name directly from the reference state. A missing PipelineReference
 * gives Guid.Empty and an empty name instead of null.
 */
using System;

using GraphQL.Types;

using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Controllers.GraphQL {
    public class InvalidModelPipelineReferenceGraphType : ObjectGraphType<IModelPipelineReferenceState> {
        public InvalidModelPipelineReferenceGraphType() {
            Name = "InvalidModelPipelineReference";
            Field<GuidGraphType>()
                .Name("LastKnownId")
                .Description("Last known Resource Id")
                .Resolve(c => c.Source.PipelineReference?.ResourceId ?? Guid.Empty);
            Field<StringGraphType>()
                .Name("LastKnownModelName")
                .Resolve(c => c.Source.ModelReference.Name);
            Field<StringGraphType>()
                .Name("LastKnownPipelineName")
                .Resolve(c => c.Source.PipelineReference?.Name ?? string.Empty);
        }
    }
}
