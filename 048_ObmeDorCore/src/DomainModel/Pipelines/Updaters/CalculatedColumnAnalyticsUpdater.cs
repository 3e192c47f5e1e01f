/*
 * Fills in measure and attribute analytics for a calculated column the first time its calculation
 * is valid. A schema column is generated from the calculation and passed to both populators along
 * with the pipeline's cube relationships and analytics. The calculation is then flagged so later
 * calls skip it.
 */
using ObmeDor.Core.Analytics.AnalyticsPopulation;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    /// <summary>
    /// Registered as a single shared instance; it keeps no per-call state, only its three
    /// collaborators.
    /// </summary>
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(ICalculatedColumnAnalyticsUpdater) })]
    public class CalculatedColumnAnalyticsUpdater : ICalculatedColumnAnalyticsUpdater
    {
        private readonly IMeasureAnalyticsPopulator measurePopulator;

        private readonly IAttributeAnalyticsPopulator attributePopulator;

        private readonly ICalculationSchemaColumnGenerator calculationSchemaColumnGenerator;

        public CalculatedColumnAnalyticsUpdater(IMeasureAnalyticsPopulator measurePopulator, IAttributeAnalyticsPopulator attributePopulator, ICalculationSchemaColumnGenerator calculationSchemaColumnGenerator)
        {
            this.measurePopulator = measurePopulator;
            this.attributePopulator = attributePopulator;
            this.calculationSchemaColumnGenerator = calculationSchemaColumnGenerator;
        }

        public void UpdateCalculatedColumnAnalytics(IPipeline pipeline, IHydratedCalculationSettings calculation)
        {
            // A calculation that is untested or invalid is left unflagged, so a later call can
            // populate it once its status becomes valid.
            if (!calculation.AnalyticsPopulated && IsValid(calculation))
            {
                var column = calculationSchemaColumnGenerator.GenerateSchemaColumn(calculation);
                measurePopulator.Populate(column, null, pipeline.CubeRelationships, pipeline.Analytics);
                attributePopulator.Populate(column, null, pipeline.CubeRelationships, pipeline.Analytics);
                calculation.AnalyticsPopulated = true;
            }
        }

        private static bool IsValid(IHydratedCalculationSettings calculation)
        {
            // Only the valid branch of the status match yields true.
            return calculation.Status.Match(valid => true, untested => false, invalid => false);
        }
    }
}
