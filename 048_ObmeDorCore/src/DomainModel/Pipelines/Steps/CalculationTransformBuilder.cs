/*
 * Assembles a calculation transform from its settings. The settings are hydrated against the given
 * pipeline reference factory, and a schema transform is built from the same settings. Both are
 * then combined with the shared query builder into one CalculationTransform. The three
 * collaborating services are injected once and reused for every call.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;


namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

[SingleInstance(As = [typeof(ICalculationTransformBuilder)])]
public class CalculationTransformBuilder : ICalculationTransformBuilder
{

    public CalculationTransformBuilder(
        ICalculationTransformSettingsHydrater transformSettingsHydrater,
        ICalculationQueryBuilder calculationQueryBuilder, 
        ICalculationSchemaColumnGenerator calculationSchemaColumnGenerator)
    {
        this.transformSettingsHydrater = transformSettingsHydrater;
        this.calculationQueryBuilder = calculationQueryBuilder;
        this.calculationSchemaColumnGenerator = calculationSchemaColumnGenerator;
    }

    public CalculationTransform BuildCalculationTransform(
        CalculationTransformSettings calculationTransformSettings,
        IPipelineReferenceFactory pipelineReferenceFactory)
    {
        // Despite its name, this local holds the result of HydrateSettings, not a hydrater, and
        // that result is what the CalculationTransform receives.
        var calculationTransformSettingsHydrater = 
            transformSettingsHydrater
                .HydrateSettings(
                    calculationTransformSettings, 
                    pipelineReferenceFactory);
        
        // The schema transform gets the settings as they were passed in, not the hydrated result
        // built above.
        CalculationSchemaTransform calculationSchemaTransform = new (
            calculationTransformSettings, calculationSchemaColumnGenerator);
        
        CalculationTransform calculationTransform = new (
            calculationTransformSettingsHydrater,
            calculationSchemaTransform,
            calculationQueryBuilder);
        return calculationTransform;
    }
    
    private readonly ICalculationTransformSettingsHydrater transformSettingsHydrater;
    private readonly ICalculationQueryBuilder calculationQueryBuilder;
    private readonly ICalculationSchemaColumnGenerator calculationSchemaColumnGenerator;   
}
