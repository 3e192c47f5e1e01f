/*
 * GraphQL union for a pipeline reference. Resolvers return either unresolved reference state,
 * shown as InvalidModelPipelineReference, or resolved pipeline properties.
 */
using GraphQL.Types;

using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Controllers.GraphQL {
    public class ModelPipelineReferenceGraphType : UnionGraphType {
        public ModelPipelineReferenceGraphType() {
            Name = "ModelPipelineReference";
            Type<InvalidModelPipelineReferenceGraphType>();
            Type<Pipeline.PipelinePropertiesGraphType>();
        }
    }
}
