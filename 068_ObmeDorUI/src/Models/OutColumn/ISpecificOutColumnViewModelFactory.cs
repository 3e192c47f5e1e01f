/*
 * Holds one creation method per output column setting kind. Most take that kind's settings object,
 * and three take no arguments. Lookup, calculation and SQL statement columns take hydrated
 * settings interfaces. The union methods split by which side of the union supplies the column.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.UI.Models.OutColumn
{
    public interface ISpecificOutColumnViewModelFactory
    {
        /// <summary>
        /// Takes no arguments, so its result can draw only on the factory instance's own state.
        /// </summary>
        IOutColumnViewModel CreatePassthroughColumn();

        IOutColumnViewModel CreateColumnMappingTransform(ColumnMappingTransformSettings settings);

        /// <summary>
        /// These three union methods cover a column present on both sides, on the host side only,
        /// or on the union side only, and each has its own settings interface.
        /// </summary>
        IOutColumnViewModel CreateBothSideUnionMapping(IBothSideUnionMapping settings);

        IOutColumnViewModel CreateHostSideOnlyUnionMapping(IHostSideOnlyUnionMapping settings);

        IOutColumnViewModel CreateUnionSideOnlyUnionMapping(IUnionSideOnlyUnionMapping settings);

        /// <summary>
        /// Row count and primary key aggregation columns have their own settings types and methods,
        /// separate from the general aggregation column.
        /// </summary>
        IOutColumnViewModel CreateRowCountAggregationColumn(RowCountAggregationColumnSettings settings);

        IOutColumnViewModel CreatePrimaryKeyAggregationColumn(PrimaryKeyAggregationColumnSettings settings);

        IOutColumnViewModel CreateAggregationColumn(AggregationColumnSettings settings);

        IOutColumnViewModel CreateLookup(IHydratedLookupSettings settings);

        IOutColumnViewModel CreateCalculation(IHydratedCalculationSettings settings);

        IOutColumnViewModel CreateSqlStatement(IHydratedSqlStatementSettings settings);

        /// <summary>
        /// The three unpivot methods produce the measure, pass-through and pivot columns, each from
        /// concrete settings classes.
        /// </summary>
        IOutColumnViewModel CreateUnpivotMeasureColumn(UnpivotMeasureColumnSettings settings);

        IOutColumnViewModel CreateUnpivotPassThroughColumn(UnpivotPassThroughColumnSettings settings);

        IOutColumnViewModel CreateUnpivotPivotColumn(UnpivotPivotColumnSettings settings);

        /// <summary>
        /// There are five history methods. The snapshot date and creating-output variants take
        /// settings interfaces, while the other three take concrete settings classes.
        /// </summary>
        IOutColumnViewModel CreateHistoryColumn(HistoryColumnSettings settings);

        IOutColumnViewModel CreateHistoryCompensatingColumn(HistoryCompensatingColumnSettings settings);

        IOutColumnViewModel CreateHistorySnapshotDateColumn(IHistorySnapshotDateColumnSettings settings);

        IOutColumnViewModel CreateCreatingOutputHistoryColumn(ICreatingOutputHistoryColumnSettings settings);

        IOutColumnViewModel CreateRevisionDateColumn(HistoryRevisionDateColumnSettings settings);

        /// <summary>
        /// The mapped and unmapped common output columns take their own setting objects, while the
        /// common output pass-through method below takes none.
        /// </summary>
        IOutColumnViewModel CreateCommonOutputMappedColumn(MappedCommonOutputColumnSetting mappedColumnSetting);

        IOutColumnViewModel CreateCommonOutputUnmappedColumn(UnmappedCommonOutputColumnSetting unmappedCommonOutputColumnSetting);

        IOutColumnViewModel CreateCommonOutputPassThroughColumn();

        IOutColumnViewModel CreateClassificationOutputColumn(ClassificationSettings classificationSettings);

        IOutColumnViewModel CreateRestOutputColumn(RestSettings settings);

        /// <summary>
        /// Like the pass-through methods, this takes no arguments and relies only on the factory
        /// instance.
        /// </summary>
        IOutColumnViewModel CreateForecastingPredictionTimestampOutputColumn();
    }
}
