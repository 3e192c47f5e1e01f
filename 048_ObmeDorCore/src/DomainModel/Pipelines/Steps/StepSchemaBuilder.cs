/*
 * Works out a step's output schema by starting from its input schema and passing it through each
 * schema transform in turn. The transforms come from expanding each of the step's transform
 * settings with the schema transforms builder, so one setting may add several transforms.
 * GetPreTransformSchema stops before the first transform of a given type, which gives the schema
 * that transform would receive.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using IPipelineReferenceFactory = ObmeDor.Core.DomainModel.IPipelineReferenceFactory;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    [SingleInstance(As = new []{ typeof(IStepSchemaBuilder)})]
    public class StepSchemaBuilder : IStepSchemaBuilder
    {
        private readonly ISchemaTransformsBuilder _schemaTransformsBuilder;
        private readonly IStepTransformSettings _stepTransformSettings;

        public StepSchemaBuilder(ISchemaTransformsBuilder schemaTransformsBuilder, IStepTransformSettings stepTransformSettings)
        {
            _schemaTransformsBuilder = schemaTransformsBuilder;
            _stepTransformSettings = stepTransformSettings;
        }

        public IPipelineTableSchema GetSchema(IStepState step, ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater)
        {
            IPipelineTableSchema unmappedSchema = step.InputSchema;
            // This is a fold in which each transform's output schema becomes the next one's input,
            // and with no transforms the input schema comes back unchanged.
            return SchemaTransforms(step, commonOutputStepTemplateReferenceHydrater)
                .Aggregate(unmappedSchema, 
                    (current, transform) => transform.GetSchema(current));
        }

        public IPipelineTableSchema GetPreTransformSchema<T>(IStepState step, ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater) where T : ISchemaTransform
        {
            IPipelineTableSchema unmappedSchema = step.InputSchema;
            return SchemaTransforms(step, commonOutputStepTemplateReferenceHydrater)
                .TakeWhile(transform => transform is not T)
                .Aggregate(unmappedSchema,
                    (current, transform) => transform.GetSchema(current));
        }

        private IEnumerable<ISchemaTransform> SchemaTransforms(IStepState step, ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater)
        {
            // SelectMany is lazy, so under TakeWhile the settings after the one that produces the
            // first T are never expanded.
            return _stepTransformSettings.TransformSettings(step)
                .SelectMany(t => _schemaTransformsBuilder.BuildSchemaTransforms(t, commonOutputStepTemplateReferenceHydrater));
        }

    }
}
