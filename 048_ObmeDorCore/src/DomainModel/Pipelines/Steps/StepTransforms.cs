/*
 * Pairs each transform setting of a step with a schema. PreTransformSchemas gives the schema that
 * setting's transforms receive, and PostTransformSchemas gives the schema they produce. Both start
 * from the step's input schema and apply the schema transforms built from each setting in order.
 * The work happens lazily as the caller enumerates, so each enumeration builds the transforms
 * again.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using IPipelineReferenceFactory = ObmeDor.Core.DomainModel.IPipelineReferenceFactory;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    [SingleInstance(As = new []{ typeof(IStepTransforms)})]
    public class StepTransforms : IStepTransforms
    {
        private readonly ISchemaTransformsBuilder _transformsBuilder;

        public StepTransforms(ISchemaTransformsBuilder transformsBuilder)
        {
            _transformsBuilder = transformsBuilder;
        }

        public IEnumerable<(IWarehouseTransformSettings Settings, IPipelineTableSchema Schema)>
            PreTransformSchemas(IStep step, ICommonOutputStepTemplateReferenceHydrater outputStepTemplateReferenceHydrater)
        {
            var tss = step.TransformSettings.ToArray();
            // Last throws on a step with no settings, at the moment enumeration first starts.
            var lastSetting = tss.Last();
            var schema = step.InputSchema;
            foreach (var setting in tss)
            {
                yield return (setting, schema);
                // The last setting's transforms are skipped because no later pair needs their
                // output, so settings [S1, S2] yield (S1, input) and (S2, input after S1).
                if (!ReferenceEquals(setting, lastSetting))
                {
                    foreach (var transform in _transformsBuilder.BuildSchemaTransforms(setting, outputStepTemplateReferenceHydrater))
                        schema = transform.GetSchema(schema);
                }
            }
        }

        public IEnumerable<(IWarehouseTransformSettings Settings, IPipelineTableSchema Schema)>
            PostTransformSchemas(IStep step, ICommonOutputStepTemplateReferenceHydrater outputStepTemplateReferenceHydrater)
        {
            var schema = step.InputSchema;
            foreach (var item in step.TransformSettings)
            {
                foreach (var transform in _transformsBuilder.BuildSchemaTransforms(item, outputStepTemplateReferenceHydrater))
                    schema = transform.GetSchema(schema);
                // The pair is yielded after the transforms are applied, so [S1, S2] gives (S1,
                // after S1) and (S2, after S1 and S2).
                yield return (item, schema);
            }
        }

    }
}
