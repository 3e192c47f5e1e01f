/*
 * Describes the fixed column layout of a forecasting result table and turns it into warehouse
 * table column definitions. Each column property builds a fresh Column with a display name and
 * data type. WarehouseColumns passes every column through ToWarehouseColumn, and the key ordinal
 * given for each one decides whether it is part of the key.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting
{
    public static class ForecastingResultSchema
    {
        public static string DefaultSeriesIdentifierColumn => string.Empty;

        /// <summary>
        /// Expression-bodied getters build a new Column on every access, so callers never share an
        /// instance.
        /// </summary>
        public static IColumn SeriesIdentifierColumn => new Column(
            new DisplayName("Series identifier"),
            StringDataType.Default);

        public static IColumn TimeColumn => new Column(
            new DisplayName("Time"),
            new DateTimeDataType());

        public static IColumn ValueColumn => new Column(
            new DisplayName("Value"),
            new NumericDataType());

        public static IColumn VersionColumn => new Column(
            new DisplayName("Forecast version"),
            new IntegerDataType());

        public static IColumn TimestampColumn => new Column(
            new DisplayName("Forecast timestamp"),
            new DateTimeDataType());

        /// <summary>
        /// The composite key is series identifier (0), time (1) and version (2), while value and
        /// timestamp are nullable, non-key columns; a new array is built on each read.
        /// </summary>
        public static IReadOnlyList<WarehouseTableColumn> WarehouseColumns => new[]
        {
            ToWarehouseColumn(SeriesIdentifierColumn, keyOrdinal: 0),
            ToWarehouseColumn(TimeColumn, keyOrdinal: 1),
            ToWarehouseColumn(ValueColumn, keyOrdinal: null),
            ToWarehouseColumn(VersionColumn, keyOrdinal: 2),
            ToWarehouseColumn(TimestampColumn, keyOrdinal: null),
        };

        private static WarehouseTableColumn ToWarehouseColumn(
            IColumn column,
            int? keyOrdinal)
        {
            // Key membership and nullability both come from keyOrdinal: TimeColumn with ordinal 1
            // is a non-nullable key column, and ValueColumn with null is a nullable non-key
            // column.
            return new WarehouseTableColumn(
                column.Name.Database.Value,
                column.DataType.ToSqlDataType(),
                keyOrdinal.HasValue,
                IsNullable: !keyOrdinal.HasValue,
                KeyOrdinal: keyOrdinal,
                Collation: null);
        }
    }
}
