/*
 * Populates pipeline analytics for a calculated column once, and only when the calculation's
 * status is valid. It builds a schema column from the calculation settings. It passes that column,
 * with the pipeline's cube relationships and analytics, first to the measure populator and then to
 * the attribute populator. It then flags the calculation so later calls skip it. The attribute
 * registers it as one shared instance behind its interface.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Analytics.AnalyticsPopulation;

namespace ObmeDor.UI.Commands
{
    [SingleInstance(As = new[] { typeof(ICalculatedColumnAnalyticsUpdater) })]
    public class CalculatedColumnAnalyticsUpdater : ICalculatedColumnAnalyticsUpdater
    {
        private readonly IMeasureAnalyticsPopulator _measurePopulator;
        private readonly IAttributeAnalyticsPopulator _attributePopulator;
        private readonly ICalculationSchemaColumnGenerator _calculationSchemaColumnGenerator;

        public CalculatedColumnAnalyticsUpdater(
            IMeasureAnalyticsPopulator measurePopulator,
            IAttributeAnalyticsPopulator attributePopulator,
            ICalculationSchemaColumnGenerator calculationSchemaColumnGenerator)
        {
            _measurePopulator = measurePopulator;
            _attributePopulator = attributePopulator;
            _calculationSchemaColumnGenerator = calculationSchemaColumnGenerator;
        }

        public void UpdateCalculatedColumnAnalytics(IPipeline pipeline, IHydratedCalculationSettings calculation)
        {
            // The flag is checked first, so a repeat call does nothing. Untested or invalid
            // calculations are not flagged, so a later call made after the status turns valid will
            // still populate.
            if (!calculation.AnalyticsPopulated && IsValid(calculation))
            {
                var calculationSchemaColumn = _calculationSchemaColumnGenerator.GenerateSchemaColumn(calculation);

                _measurePopulator.Populate(calculationSchemaColumn, null, pipeline.CubeRelationships, pipeline.Analytics);
                _attributePopulator.Populate(calculationSchemaColumn, null, pipeline.CubeRelationships, pipeline.Analytics);

                // Set only after both populators return; if either throws, the flag stays false
                // and the next call tries again.
                calculation.AnalyticsPopulated = true;
            }
        }

        private static bool IsValid(IHydratedCalculationSettings calculation)
        {
            // Of the three status cases, only valid maps to true.
            return calculation.Status.Match(valid => true, untested => false, invalid => false);
        }
    }
}
