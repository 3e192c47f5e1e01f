using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

/// <summary>
/// Registered once; maps each kind of warehouse transform settings to the schema transforms that
/// shape a step's output columns.
/// </summary>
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
    
    /// <summary>
    /// The settings decide which schema transforms apply; most kinds yield exactly one transform.
    /// </summary>
    public IEnumerable<ISchemaTransform> BuildSchemaTransforms(
        IWarehouseTransformSettings settings, 
        ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater)
    {
        // Match has one handler per settings kind, so a new kind of settings needs a handler here.
        var transforms = settings.Match<IEnumerable<ISchemaTransform>>(
            aggregate: aggregateSettings => 
                [
                    new AggregateTransform(aggregateSettings),
                ],

            columnMapping: columnMappingTransformSettings => 
                [
                    new ColumnMappingTransform(columnMappingTransformSettings)
                ],
            filters: _ =>
            [
                new FilterSchemaTransform()
            ],
            history: historySettings =>
            [
                new HistorySchemaTransform(historySettings)
            ],

            calculation: calculationTransformSettings =>
                [
                    new CalculationSchemaTransform(calculationTransformSettings, calculationSchemaColumnGenerator)
                ],
            historyCompensating: historyCompensatingSettings =>
            [
                new HistoryCompensatingTransform(historyCompensatingSettings)
            ],
            historyScd: historyScdSettings =>
            [
                new HistoryScdTransform(historyScdSettings)
            ],
            historySnapshotting: historySnapshottingSettings =>
            [
                new HistorySnapshottingSchemaTransform(historySnapshottingSettings)
            ],
            lookup: lookupTransformSettings =>
                [
                    new LookupSchemaTransform(lookupTransformSettings)
                ],
            sql: SqlTransforms,
            union: unionSettings =>
            [
                new UnionSchemaTransform(unionSettings),
            ],
            unmap: unmapTransformSettings =>
            [
                new UnmapTransform(unmapTransformSettings)
            ],
            unpivot: unpivotSettings =>
            [
                new UnpivotSchemaTransform(unpivotSettings)
            ],
            commonOutputTransformSettingsState:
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
            forecastSettings:forecastSettings =>
            [
                new ForecastingTransform(forecastSettings),
            ]
        );
        return transforms;

        // A SQL step yields two transforms in order: the statement's own schema first, then column
        // mapping over it. The sequence is lazy and makes fresh transforms on each enumeration.
        static IEnumerable<ISchemaTransform> SqlTransforms(SqlStatementSettings sqlStatementSettings)
        {
            yield return new SqlSchemaTransform(sqlStatementSettings);
            yield return new ColumnMappingTransform(sqlStatementSettings);
        }
    }
    
    private readonly IRestSchemaProvider restSchemaProvider;
    private readonly ICalculationSchemaColumnGenerator calculationSchemaColumnGenerator;
}
