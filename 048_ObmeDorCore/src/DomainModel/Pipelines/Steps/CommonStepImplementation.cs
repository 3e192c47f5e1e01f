/*
 * Serves a step's data to the rest of the pipeline by reading and writing one IStepState, and by
 * calling the shared builders and hydraters with that state for anything derived. Four reference
 * helpers go to the builders: the pipeline reference factory, template reference hydrater,
 * relationship provider reference and parent-pipeline judge. This way references resolve the same
 * way for transforms, schemas, dependencies and settings. Writes go straight to the state, through
 * the Name setter and UpdateInputSchema.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

/// <summary>
/// What every step shares: its stored state (name, input schema, notes, data info, transform
/// settings) and the transforms and schemas built from that state by the shared builders. Nothing is
/// cached, so a change to the state shows up on the next read.
/// </summary>
public class CommonStepImplementation : ICommonStepImplementation
{
    /// <summary>
    /// The only state this object holds; every other member reads or writes through it or passes it
    /// to a builder.
    /// </summary>
    private readonly IStepState stepState;
    private readonly IPipelineReferenceFactory pipelineReferenceFactory;
    private readonly IRelationshipProviderReference relationshipProviderReference;
    private readonly IIsParentPipelineJudge isParentPipelineJudge;
    private readonly IStepSchemaBuilder stepSchemaBuilder;
    private readonly ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater;
    private readonly ITransformsBuilder transformsBuilder;
    private readonly IStepDependenciesProvider stepDependenciesProvider;
    private readonly IStepTransformSettings stepTransformSettings;
    private readonly ICalculationTransformBuilder calculationTransformBuilder;
    private readonly ICalculationTransformSettingsHydrater calculationTransformSettingsHydrater;
    private readonly ILookupTransformSettingsHydrater lookupTransformSettingsHydrater;

    public CommonStepImplementation(
        IStepState stepState,
        IPipelineReferenceFactory pipelineReferenceFactory,
        IRelationshipProviderReference relationshipProviderReference,
        IIsParentPipelineJudge isParentPipelineJudge,
        IStepSchemaBuilder stepSchemaBuilder,
        ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater,
        ITransformsBuilder transformsBuilder,
        IStepDependenciesProvider stepDependenciesProvider,
        IStepTransformSettings stepTransformSettings,
        ICalculationTransformBuilder calculationTransformBuilder,
        ICalculationTransformSettingsHydrater calculationTransformSettingsHydrater,
        ILookupTransformSettingsHydrater lookupTransformSettingsHydrater)
    {
        this.stepState = stepState;
        this.pipelineReferenceFactory = pipelineReferenceFactory;
        this.relationshipProviderReference = relationshipProviderReference;
        this.isParentPipelineJudge = isParentPipelineJudge;
        this.stepSchemaBuilder = stepSchemaBuilder;
        this.templateReferenceHydrater = templateReferenceHydrater;
        this.transformsBuilder = transformsBuilder;
        this.stepDependenciesProvider = stepDependenciesProvider;
        this.stepTransformSettings = stepTransformSettings;
        this.calculationTransformBuilder = calculationTransformBuilder;
        this.calculationTransformSettingsHydrater = calculationTransformSettingsHydrater;
        this.lookupTransformSettingsHydrater = lookupTransformSettingsHydrater;
    }

    /// <summary>The pipelines the step reads from (lookups, unions, templates), resolved from their references.</summary>
    public IEnumerable<IPipeline> Dependencies =>
        stepDependenciesProvider.Dependencies(stepState, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory, templateReferenceHydrater)
            .Select(pipelineReferenceFactory.CreatePipelineReference)
            .Where(reference => reference.IsValid)
            .Select(reference => reference.Resolve());

    public IStepDataInfo DataInfo => stepState.DataInfo;

    /// <summary>The step's transform settings in the order they apply.</summary>
    public IReadOnlyList<IWarehouseTransformSettings> TransformSettings => stepTransformSettings.TransformSettings(stepState).ToList();

    /// <summary>
    /// Built from a fresh settings list on every read, and lazily: the transforms builder runs only
    /// as the result is enumerated, once per enumeration.
    /// </summary>
    public IEnumerable<ITransform> Transforms => BuildTransforms(TransformSettings);

    /// <summary>The transforms that apply before the calculated columns.</summary>
    public IEnumerable<ITransform> PreCalculationTransforms => BuildTransforms(TransformSettings.TakeWhile(settings => !settings.IsCalculationSettings()));

    /// <summary>
    /// Built from the raw calculation settings on each read, with only the pipeline reference
    /// factory to resolve references.
    /// </summary>
    public CalculationTransform CalculationTransform => calculationTransformBuilder.BuildCalculationTransform(stepState.CalculationTransformSettings, pipelineReferenceFactory);

    /// <summary>
    /// The action edits the state's input schema in place, so the change is visible through
    /// InputSchema, which returns that same object.
    /// </summary>
    public void UpdateInputSchema(Action<IMutablePipelineTableSchema> updateSchemaAction) => updateSchemaAction(stepState.InputSchema);

    public IPipelineTableSchema InputSchema => stepState.InputSchema;

    /// <summary>
    /// The full output schema, left to the schema builder with the template hydrater.
    /// </summary>
    public IPipelineTableSchema GetSchema() => stepSchemaBuilder.GetSchema(stepState, templateReferenceHydrater);

    /// <summary>
    /// The generic argument names the schema transform the builder stops before; here that is the
    /// schema as it stands ahead of the lookup transform.
    /// </summary>
    public IPipelineTableSchema GetPreLookupSchema() => stepSchemaBuilder.GetPreTransformSchema<LookupSchemaTransform>(stepState, templateReferenceHydrater);

    /// <summary>
    /// Same as GetPreLookupSchema, but stopping ahead of the calculation transform.
    /// </summary>
    public IPipelineTableSchema GetPreCalculationSchema() => stepSchemaBuilder.GetPreTransformSchema<CalculationSchemaTransform>(stepState, templateReferenceHydrater);

    public string Name
    {
        // Reads and writes the state directly, with no validation here.
        get => stepState.Name;
        set => stepState.Name = value;
    }

    public Guid Id => stepState.Id;

    /// <summary>
    /// Hydrated on each read with only the pipeline reference factory, unlike the lookup settings
    /// below.
    /// </summary>
    public IHydratedCalculationTransformSettings CalculationTransformSettings =>
        calculationTransformSettingsHydrater.HydrateSettings(stepState.CalculationTransformSettings, pipelineReferenceFactory);

    /// <summary>
    /// Lookup hydration also receives the relationship provider reference and the parent-pipeline
    /// judge.
    /// </summary>
    public IHydratedLookupTransformSettings LookupTransformSettings =>
        lookupTransformSettingsHydrater.Hydrate(stepState.LookupTransformSettings, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory);

    /// <summary>
    /// This and the next two members pass the stored objects through without building anything.
    /// </summary>
    public UnmapTransformSettings UnmapTransformSettings => stepState.UnmapTransformSettings;

    public FilterSettings FilterSettings => stepState.FilterSettings;

    public IColumnNotes ColumnNotes => stepState.ColumnNotes;

    /// <summary>
    /// Each settings entry may yield any number of transforms, flattened in settings order.
    /// PreCalculationTransforms gives this only the settings before the first calculation entry.
    /// For settings A, B, calculation, C it builds only the transforms of A and B, so C is dropped
    /// as well.
    /// </summary>
    private IEnumerable<ITransform> BuildTransforms(IEnumerable<IWarehouseTransformSettings> settings) =>
        settings.SelectMany(s => transformsBuilder.BuildTransforms(s, pipelineReferenceFactory, templateReferenceHydrater, relationshipProviderReference, isParentPipelineJudge));
}
