/*
 * Lists the other pipelines that a pipeline step depends on, each tagged with a StepDependencyType
 * category. Two sources feed the list: the columns of the step's built schema, where only
 * picklist-typed columns add a pipeline, and the transform settings configured on the step, where
 * only some transform kinds add references. CategorizedDependencies yields the schema-derived
 * entries first, then the transform-derived ones, lazily; Dependencies is the same sequence with
 * the categories dropped. The injected hydraters and builders are shared, while the relationship
 * provider, parent judge and reference factory come with each call and are passed through to every
 * hydration.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.CalculationTemplates;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// Autofac registers one shared instance, exposed only as IStepDependenciesProvider; its fields
    /// are set once in the constructor and hold no per-call data, because each call's context
    /// arrives as parameters.
    /// </summary>
    [SingleInstance(As = new[] {typeof(IStepDependenciesProvider)})]
    public class StepDependenciesProvider : IStepDependenciesProvider
    {
        // Turns lookup column settings into hydrated lookups whose dependencies are then read.
        private readonly ILookupSettingsHydrater lookupSettingsHydrater;
        private readonly IStepTransformSettings stepTransformSettings;
        // Also used for the snapshot date relationship and the forecasting aggregation
        // relationship, which both end as the related pipeline's primary key.
        private readonly IRelationshipReferenceHydrater relationshipReferenceHydrater;
        private readonly IStepSchemaBuilder stepSchemaBuilder;
        // Only consulted when a calculated column uses a template, to resolve that template's
        // pipeline references.
        private readonly ICalculationTemplates calculationTemplates;

        public StepDependenciesProvider(ILookupSettingsHydrater lookupSettingsHydrater, 
                                        IStepTransformSettings stepTransformSettings, 
                                        IRelationshipReferenceHydrater relationshipReferenceHydrater, 
                                        IStepSchemaBuilder stepSchemaBuilder,
                                        ICalculationTemplates calculationTemplates)
        {
            this.lookupSettingsHydrater = lookupSettingsHydrater;
            this.stepTransformSettings = stepTransformSettings;
            this.relationshipReferenceHydrater = relationshipReferenceHydrater;
            this.stepSchemaBuilder = stepSchemaBuilder;
            this.calculationTemplates = calculationTemplates;
        }

        // Duplicates are not removed, so a pipeline referenced by two picklist columns or two
        // transforms appears once per reference.
        public IEnumerable<IPipelineReferenceState> Dependencies(IStepState step,
                                                                 IRelationshipProviderReference relationshipProviderReference,
                                                                 IIsParentPipelineJudge isParentPipelineJudge,
                                                                 IPipelineReferenceFactory pipelineReferenceFactory,
                                                                 ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater)
        {
            // Projection only; order and laziness are those of CategorizedDependencies, so the
            // schema and hydrations run again on each enumeration.
            return CategorizedDependencies(step, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory, commonOutputStepTemplateReferenceHydrater)
                  .Select(dependency => dependency.Pipeline);
        }

        // An iterator: nothing, not even the schema build, happens until the caller starts
        // enumerating, and a caller that stops early skips the transform hydrations entirely.
        public IEnumerable<CategorizedStepDependency> CategorizedDependencies(IStepState step, 
                                                                              IRelationshipProviderReference relationshipProviderReference,
                                                                              IIsParentPipelineJudge isParentPipelineJudge,
                                                                              IPipelineReferenceFactory pipelineReferenceFactory,
                                                                              ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater)
        {
            // The schema is built with the common output template hydrater, so columns contributed
            // through a shared output template count too; each column's data type expands to zero
            // or one pipeline references.
            var dataTypeDependencies =
                stepSchemaBuilder.GetSchema(step, commonOutputStepTemplateReferenceHydrater)
                                 .Columns.SelectMany(c => DataTypeDependencies(c.DataType));
            // All DataType entries are yielded before any transform entry; for a schema with an
            // integer column and a picklist column this yields exactly one DataType entry, the
            // picklist's pipeline.
            foreach (var d in dataTypeDependencies)
            {
                yield return new CategorizedStepDependency(StepDependencyType.DataType, d);
            }

            // These entries already carry their own category from the transform that produced
            // them.
            foreach (var dependency in GetStepDependencies(step, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory))
            {
                yield return dependency;
            }
        }

        // Seven of the eight data type cases yield an empty array; only the last case yields one
        // element, its PicklistPipeline.
        private static IEnumerable<IPipelineReferenceState> DataTypeDependencies(DataType dataType)
        {
            return dataType.Match(integer => new IPipelineReferenceState[0],
                                  s => new IPipelineReferenceState[0],
                                  dt => new IPipelineReferenceState[0],
                                  n => new IPipelineReferenceState[0],
                                  b => new IPipelineReferenceState[0],
                                  b => new IPipelineReferenceState[0],
                                  d => new IPipelineReferenceState[0],
                                  p => new[] {p.PicklistPipeline});
        }

        // Goes through the step's transform settings in order; each transform kind maps to zero or
        // more categorized dependencies, and the per-transform results are concatenated.
        private IEnumerable<CategorizedStepDependency> GetStepDependencies(IStepState step,
                                                                           IRelationshipProviderReference relationshipProviderReference,
                                                                           IIsParentPipelineJudge isParentPipelineJudge,
                                                                           IPipelineReferenceFactory pipelineReferenceFactory)
        {
            // Eleven transform kinds yield nothing. Calculation yields every column calculation's
            // references as Calculation. Snapshotting hydrates the snapshot date relationship, if
            // any, and yields its current primary key, also as Calculation. Lookup hydrates each
            // column setting and yields the state of each lookup dependency as Lookup. SQL
            // statements yield every token as Step. Union yields its union pipeline, if set, as
            // Step. Forecasting hydrates the relationship of its aggregation settings, if present,
            // and yields that primary key as Step, falling back to an empty list otherwise.
            return stepTransformSettings.TransformSettings(step)
                                        .SelectMany(t => t.Match(aggregateSettings => new CategorizedStepDependency[0],
                                                                 columnMappingSettings => new CategorizedStepDependency[0],
                                                                 filterSettings => new CategorizedStepDependency[0],
                                                                 historySettings => new CategorizedStepDependency[0],
                                                                 calculationSettings => calculationSettings
                                                                    .ColumnSettings.SelectMany(CalculatedColumnDependencies)
                                                                    .Select(dep => new CategorizedStepDependency(StepDependencyType.Calculation, dep)),
                                                                 historyCompensatingSettings => new CategorizedStepDependency[0],
                                                                 historyScdSettings => new CategorizedStepDependency[0],
                                                                 historySnapshottingSettings => historySnapshottingSettings.SnapshotDateColumnSettings
                                                                                                                           .Maybe(s => s.DateRelationship)
                                                                                                                           .Select(dr =>
                                                                                                                                relationshipReferenceHydrater.Hydrate(dr, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory))
                                                                                                                           .Select(r => r.CurrentState.PrimaryKey)
                                                                                                                           .Select(dep => new CategorizedStepDependency(StepDependencyType.Calculation, dep))
                                                                                                                           .AsEnumerable(),
                                                                 lookupSettings => lookupSettings.ColumnSettings.Select(s => lookupSettingsHydrater.Hydrate(s, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory))
                                                                                                 .SelectMany(HydratedLookupSettingsHelper.LookupDependencies)
                                                                                                 .Select(s => s.State)
                                                                                                 .Select(dep => new CategorizedStepDependency(StepDependencyType.Lookup, dep)),
                                                                 sqlStatementSettings => sqlStatementSettings.Tokens.Select(dep => new CategorizedStepDependency(StepDependencyType.Step, dep)),
                                                                 unionSettings => unionSettings.UnionPipeline.Maybe().Select(dep => new CategorizedStepDependency(StepDependencyType.Step, dep)).AsEnumerable(),
                                                                 unmapTransforms => new CategorizedStepDependency[0],
                                                                 unpivotTransforms => new CategorizedStepDependency[0],
                                                                 commonTransform => new CategorizedStepDependency[0],
                                                                 classificationTransform => new CategorizedStepDependency[0],
                                                                 restTransform => new CategorizedStepDependency[0],
                                                                 forecastingSettings => forecastingSettings.ForecastingAggregationSettings
                                                                                                           .Safe(ag => new CategorizedStepDependency(StepDependencyType.Step,
                                                                                                                                                     relationshipReferenceHydrater
                                                                                                                                                        .Hydrate(ag.Relationship,
                                                                                                                                                                 relationshipProviderReference,
                                                                                                                                                                 isParentPipelineJudge,
                                                                                                                                                                 pipelineReferenceFactory)
                                                                                                                                                        .CurrentState
                                                                                                                                                        .PrimaryKey).ToEnumerable())
                                                                                                           .OrEmptyList()));
        }

        // Decides which pipelines a single calculated column needs; the result feeds the
        // Calculation branch above.
        private IEnumerable<IPipelineReferenceState> CalculatedColumnDependencies(ICalculationSettings calculation)
        {
            // A SQL expression supplies its own precomputed Dependencies, the second case never
            // references a pipeline, and a template resolves its references against the injected
            // calculation templates.
            return calculation.Match(sqlExpression => sqlExpression.Dependencies,
                                     _ => new IPipelineReferenceState[0],
                                     template => template.PipelineReferences(calculationTemplates));
        }
    }
}
