/*
 * Collects the resource pointers a pipeline step depends on. These are calculation and lookup
 * references, then step-type-specific ones (SQL tokens, a union pipeline, a common output
 * template), then picklist pipelines found in the step's output schema. The schema is built with a
 * hydrater that answers template lookups from the last known state saved in the step, so building
 * it loads no template resource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.CalculationTemplates;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Resources;

// Registered with Autofac as one shared instance exposed only as IStepResourcePointersProvider.
// Its two fields are never changed after construction.
[SingleInstance(As = new[] { typeof(IStepResourcePointersProvider) })]
#pragma warning disable 618
public class StepResourcePointersProvider : IStepResourcePointersProvider
{
    private readonly IStepSchemaBuilder _stepSchemaBuilder;
    private readonly ICalculationTemplates _calculationTemplates;

    public StepResourcePointersProvider(IStepSchemaBuilder stepSchemaBuilder, ICalculationTemplates calculationTemplates)
    {
        _stepSchemaBuilder = stepSchemaBuilder;
        _calculationTemplates = calculationTemplates;
    }

    public IEnumerable<IResourcePointer> GetResourcePointers(IStepState step)
    {
        // Calculation and lookup pointers come first, then step-specific and picklist ones, and
        // NotNull is applied to the combined sequence. Duplicates are kept: a pipeline referenced
        // by both a calculation and a lookup appears twice.
        return CommonPipelineReferences(step).Concat(GetStepPipelineReferences(step)).NotNull();
    }

    private IEnumerable<IResourcePointer> GetStepPipelineReferences(IStepState step)
    {
        // Every output column's data type is inspected, but only picklist columns yield a pointer.
        var dataTypeResources = BuildStepSchema(step).Columns.SelectMany(c => DataTypeDependencies(c.DataType));

        // Of the twelve step kinds, only SQL steps (their statement tokens), union steps (zero or
        // one union pipeline) and common output steps (their template) contribute pointers.
        var stepTypeSpecificResourceDependencies = step.Match(
            _ => Enumerable.Empty<IResourcePointer>(),
            _ => Enumerable.Empty<IResourcePointer>(),
            _ => Enumerable.Empty<IResourcePointer>(),
            sql => sql.SqlStatementSettings.Tokens,
            union => union.UnionSettings.UnionPipeline.ToEnumerableOrEmpty(),
            _ => Enumerable.Empty<IResourcePointer>(),
            _ => Enumerable.Empty<IResourcePointer>(),
            _ => Enumerable.Empty<IResourcePointer>(),
            commonOutputStep => commonOutputStep.CommonOutputTransformSettings.Template,
            _ => Enumerable.Empty<IResourcePointer>(),
            _ => Enumerable.Empty<IResourcePointer>(),
            _ => Enumerable.Empty<IResourcePointer>());

        // Filling the list evaluates both sequences now, so the schema and settings are read
        // during this call rather than when the caller enumerates.
        var pipelineReferences = new List<IResourcePointer> { };
        pipelineReferences.AddRange(stepTypeSpecificResourceDependencies);
        pipelineReferences.AddRange(dataTypeResources);
        return pipelineReferences;
    }

    private IPipelineTableSchema BuildStepSchema(IStepState step)
    {
#pragma warning disable 618
        // The hydrater lets the schema builder resolve common output templates without loading
        // their resources.
        return _stepSchemaBuilder.GetSchema(step, new LastKnownCommonOutputStepTemplateReferenceHydrater());
#pragma warning restore 618
    }

    // Hydrates each template reference into an object backed only by the state stored in the step.
    private class LastKnownCommonOutputStepTemplateReferenceHydrater : ICommonOutputStepTemplateReferenceHydrater
    {
        public ICommonOutputStepTemplateReference Hydrate(ICommonOutputStepTemplateReferenceState state)
        {
            return new LastKnownCommonOutputStepTemplateReference(state);
        }

        private class LastKnownCommonOutputStepTemplateReference : ICommonOutputStepTemplateReference
        {
            private readonly ICommonOutputStepTemplateReferenceState _state;

            public LastKnownCommonOutputStepTemplateReference(ICommonOutputStepTemplateReferenceState state)
            {
                _state = state;
            }

            public Maybe<Core.DomainModel.CommonDataModel.ICommonPipelineDefinition> Resolve()
            {
                // Always Some. It is a definition rebuilt from the stored name, id and last known
                // columns, so a template that no longer exists still yields a schema.
                return Maybe<Core.DomainModel.CommonDataModel.ICommonPipelineDefinition>.Some(
                    new Core.DomainModel.CommonDataModel.CommonPipelineDefinition(
                        _state.Name,
                        _state.Id,
                        new Core.DomainModel.CommonDataModel.CommonPipelineDefinitionState { Columns = _state.LastKnownTemplateState.Columns }));
            }

            public ILastKnownPipelineDefinitionState LastKnownState => _state.LastKnownTemplateState;

            /// <summary>
            /// Always true, so the schema builder never sees this reference as invalid.
            /// </summary>
            public bool IsValid => true;

            public LocalizableString Name => _state.Name;

            public Guid ResourceId => _state.ResourceId;
        }
    }

    private static IEnumerable<IResourcePointer> DataTypeDependencies(DataType dataType)
    {
        // Eight data type cases; only the last, picklist, yields a pointer, a one-element array
        // holding its pipeline.
        return dataType.Match(
            _ => Enumerable.Empty<IResourcePointer>(),
            _ => Enumerable.Empty<IResourcePointer>(),
            _ => Enumerable.Empty<IResourcePointer>(),
            _ => Enumerable.Empty<IResourcePointer>(),
            _ => Enumerable.Empty<IResourcePointer>(),
            _ => Enumerable.Empty<IResourcePointer>(),
            _ => Enumerable.Empty<IResourcePointer>(),
            picklist => new IResourcePointer[] { picklist.PicklistPipeline });
    }

    private IEnumerable<IResourcePointer> CommonPipelineReferences(IStepState stepState)
    {
        // Each calculation column is handed the shared calculation templates service and reports
        // its own pipeline references.
        var calculationReferences = stepState.CalculationTransformSettings.ColumnSettings
            .SelectMany(c => c.PipelineReferences(_calculationTemplates));

        return calculationReferences.Concat(LookupPipelineReferences(stepState.LookupTransformSettings));
    }

    private static IEnumerable<IResourcePointer> LookupPipelineReferences(LookupTransformSettings lookup)
    {
        // Each hop in a lookup path contributes the primary key from its relationship's last known
        // state. A column whose path goes from A to B to C has two hops and yields two pointers.
        return lookup.ColumnSettings.SelectMany(l => l.LookupPath).Select(
            l => l.RelationshipReference.LastKnownState.PrimaryKey);
    }
}
#pragma warning restore 618
