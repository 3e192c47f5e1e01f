/*
 * Turns one set of warehouse transform settings into the schema transforms for it. It dispatches
 * on the settings kind through Match and returns a one-element collection for each kind except SQL
 * statements, which produce two. Most transforms need only their settings. Calculation and REST
 * transforms also receive services injected into this builder, and the common output transform
 * receives the template reference hydrater passed by the caller.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

[SingleInstance(As = [typeof(ISchemaTransformsBuilder)])]
public class SchemaTransformsBuilder : ISchemaTransformsBuilder
{
    public SchemaTransformsBuilder(
        IRestSchemaProvider restSchemaProvider,
        ICalculationSchemaColumnGenerator calculationSchemaColumnGenerator)
    {
        this.restSchemaProvider = restSchemaProvider;
        this.calculationSchemaColumnGenerator = calculationSchemaColumnGenerator;
    }
    
    public IEnumerable<ISchemaTransform> BuildSchemaTransforms(
        IWarehouseTransformSettings settings, 
        ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater)
    {
        // Each named argument handles one settings kind, and the chosen lambda builds new
        // transform instances on every call.
        var transforms = settings.Match<IEnumerable<ISchemaTransform>>(
            aggregateSettings: aggregateSettings => 
                [
                    new AggregateTransform(aggregateSettings),
                ],

            mappingSettings: columnMappingTransformSettings => 
                [
                    new ColumnMappingTransform(columnMappingTransformSettings)
                ],
            filterSettings: _ =>
            [
                new FilterSchemaTransform()
            ],
            historySettings: historySettings =>
            [
                new HistorySchemaTransform(historySettings)
            ],

            calculationTransformSettings: calculationTransformSettings =>
                [
                    new CalculationSchemaTransform(calculationTransformSettings, calculationSchemaColumnGenerator)
                ],
            historyCompensatingSettings: historyCompensatingSettings =>
            [
                new HistoryCompensatingTransform(historyCompensatingSettings)
            ],
            historyScdSettings: historyScdSettings =>
            [
                new HistoryScdTransform(historyScdSettings)
            ],
            historySnapshottingSettings: historySnapshottingSettings =>
            [
                new HistorySnapshottingSchemaTransform(historySnapshottingSettings)
            ],
            lookupTransformSettings: lookupTransformSettings =>
                [
                    new LookupSchemaTransform(lookupTransformSettings)
                ],
            sqlStatementSettings: SqlTransforms,
            unionSettings: unionSettings =>
            [
                new UnionSchemaTransform(unionSettings),
            ],
            unmapSettings: unmapTransformSettings =>
            [
                new UnmapTransform(unmapTransformSettings)
            ],
            unpivotSettings: unpivotSettings =>
            [
                new UnpivotSchemaTransform(unpivotSettings)
            ],
            commonOutputTransformSettings:
            commonOutputTransformSettings =>
                [
                    new CommonOutputSchemaTransform(commonOutputTransformSettings, commonOutputStepTemplateReferenceHydrater)
                ],
            classificationSettings: classificationSettings =>
                [
                    new ClassificationSchemaTransform(classificationSettings)
                ],
            restSettings: restSettings => 
                [
                    new RestSchemaTransform(restSettings, this.restSchemaProvider)
                ],
            forecastingSettings:forecastSettings =>
            [
                new ForecastingTransform(forecastSettings),
            ]
        );
        return transforms;

        // As an iterator, SqlTransforms builds nothing until it is enumerated, and it builds new
        // instances each time its result is enumerated. It always yields the SQL schema transform
        // first and then the column mapping transform over the same SQL settings. Being static, it
        // cannot touch this builder's fields.
        static IEnumerable<ISchemaTransform> SqlTransforms(SqlStatementSettings sqlStatementSettings)
        {
            yield return new SqlSchemaTransform(sqlStatementSettings);
            yield return new ColumnMappingTransform(sqlStatementSettings);
        }
    }
    
    private readonly IRestSchemaProvider restSchemaProvider;
    private readonly ICalculationSchemaColumnGenerator calculationSchemaColumnGenerator;
}
