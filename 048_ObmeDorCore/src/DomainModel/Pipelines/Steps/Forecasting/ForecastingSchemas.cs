/*
 * Defines two forecasting warehouse tables, the stored forecasts and the raw service results, from
 * one set of shared column objects, and turns each layout into warehouse column definitions with a
 * key order. It also builds the integer column, named after a granularity, that pipeline output
 * schemas use for the granularity.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;

public static class ForecastingSchemas
{
    /// <summary>
    /// Gets the column that describes the granularity in the shared forecasting pipeline schema.
    /// </summary>
    public static IColumn GetPipelineGranularity(this ForecastingGranularity granularity)
    {
        // Unknown enum values fall back to the generic name "Granularity" here, where
        // ToCalendarColumnType throws instead.
        string name = granularity switch
        {
            ForecastingGranularity.Year => "Year",
            ForecastingGranularity.Semester => "Semester",
            ForecastingGranularity.Quarter => "Quarter",
            ForecastingGranularity.Month => "Month",
            ForecastingGranularity.Week => "Week",
            _ => "Granularity",
        };
        return new Column(new DisplayName(name), new IntegerDataType());
    }

    /// <summary>
    /// Both nested tables expose the same Series identifier, Timestamp and Value instances, while
    /// Granularity belongs only to ForecastsTable and Time only to ServiceResultsTable.
    /// </summary>
    private static readonly IColumn SeriesIdentifier = new Column(new DisplayName("Series identifier"), StringDataType.Default);
    private static readonly IColumn Time = new Column(new DisplayName("Time"), new DateTimeDataType(null));
    private static readonly IColumn Granularity = new Column(new DisplayName("Granularity"), new IntegerDataType());
    private static readonly IColumn Value = new Column(new DisplayName("Value"), new NumericDataType());
    private static readonly IColumn Timestamp = new Column(new DisplayName("Forecast timestamp"), new DateTimeDataType(null));

    public static class ForecastsTable
    {
        public static IColumn SeriesIdentifierColumn => SeriesIdentifier;
        public static IColumn TimestampColumn => Timestamp;
        public static IColumn GranularityColumn => Granularity;
        public static IColumn ValueColumn => Value;

        /// <summary>
        /// A new list is built on each access: the first three columns form the key with ordinals 0
        /// to 2, and Value is the only non-key, nullable column.
        /// </summary>
        public static IReadOnlyList<WarehouseTableColumn> WarehouseSchema =>
        [
            ToWarehouseColumn(SeriesIdentifierColumn, 0),
            ToWarehouseColumn(TimestampColumn, 1),
            ToWarehouseColumn(GranularityColumn, 2),
            ToWarehouseColumn(ValueColumn)
        ];
    }

    public static class ServiceResultsTable
    {
        public static IColumn SeriesIdentifierColumn => SeriesIdentifier;
        public static IColumn TimestampColumn => Timestamp;
        public static IColumn TimeColumn => Time;
        public static IColumn ValueColumn => Value;

        public static IReadOnlyList<WarehouseTableColumn> WarehouseSchema =>
        [
            ToWarehouseColumn(SeriesIdentifierColumn, 0),
            ToWarehouseColumn(TimestampColumn, 1),
            ToWarehouseColumn(TimeColumn, 2),
            ToWarehouseColumn(ValueColumn)
        ];
    }
    
    /// <summary>
    /// A column is a key exactly when it gets an ordinal, and key columns are non-nullable. For
    /// example, (Timestamp, 1) gives IsKey true, IsNullable false and KeyOrdinal 1, while Value
    /// without an ordinal gives IsKey false and IsNullable true.
    /// </summary>
    private static WarehouseTableColumn ToWarehouseColumn(IColumn column, int? keyOrdinal = null)
    {
        return new WarehouseTableColumn(
            column.Name.Database!,
            column.DataType.ToSqlDataType(),
            IsKey: keyOrdinal != null,
            IsNullable: keyOrdinal == null,
            KeyOrdinal: keyOrdinal,
            Collation: null
        );
    }

}
