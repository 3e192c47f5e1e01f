/*
 * Builds CommonStepImplementation objects by combining per-call arguments that describe one step
 * and its pipeline context with seven services injected once into this factory. The factory is
 * registered as a single instance, so it and its stored services are shared by every caller. Each
 * Create call still returns a new implementation.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;


namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

[SingleInstance]
public class CommonStepImplementationFactory
{
    public CommonStepImplementationFactory(
        IStepSchemaBuilder stepSchemaBuilder,
        ITransformsBuilder transformsBuilder,
        IStepDependenciesProvider stepDependenciesProvider,
        IStepTransformSettings stepTransformSettings,
        ICalculationTransformBuilder calculationTransformBuilder,
        ICalculationTransformSettingsHydrater calculationTransformSettingsHydrater,
        ILookupTransformSettingsHydrater lookupTransformSettingsHydrater)
    {
        this.stepSchemaBuilder = stepSchemaBuilder;
        this.transformsBuilder = transformsBuilder;
        this.stepDependenciesProvider = stepDependenciesProvider;
        this.stepTransformSettings = stepTransformSettings;
        this.calculationTransformBuilder = calculationTransformBuilder;
        this.calculationTransformSettingsHydrater = calculationTransformSettingsHydrater;
        this.lookupTransformSettingsHydrater = lookupTransformSettingsHydrater;
    }

    /// <summary>
    /// Arguments are passed positionally in the order the implementation's constructor takes them,
    /// which differs from this method's order. pipelineReferenceFactory goes second, and
    /// templateReferenceHydrater sits among the injected services, so keep both lists in step when
    /// either changes.
    /// </summary>
    public CommonStepImplementation Create(
        IStepState stepState,
        IRelationshipProviderReference relationshipProviderReference,
        IIsParentPipelineJudge isParentPipelineJudge,
        IPipelineReferenceFactory pipelineReferenceFactory,
        ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater) =>
        new (
            stepState,
            pipelineReferenceFactory,
            relationshipProviderReference,
            isParentPipelineJudge,
            stepSchemaBuilder,
            templateReferenceHydrater,
            transformsBuilder,
            stepDependenciesProvider,
            stepTransformSettings,
            calculationTransformBuilder,
            calculationTransformSettingsHydrater,
            lookupTransformSettingsHydrater);
    
    /// <summary>
    /// These fields are set once in the constructor and only read by Create.
    /// </summary>
    private readonly IStepSchemaBuilder stepSchemaBuilder;
    private readonly ITransformsBuilder transformsBuilder;
    private readonly IStepDependenciesProvider stepDependenciesProvider;
    private readonly IStepTransformSettings stepTransformSettings;
    private readonly ICalculationTransformBuilder calculationTransformBuilder;
    private readonly ICalculationTransformSettingsHydrater calculationTransformSettingsHydrater;
    private readonly ILookupTransformSettingsHydrater lookupTransformSettingsHydrater;
}
