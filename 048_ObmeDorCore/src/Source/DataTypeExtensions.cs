/*
 * Converts a source column's data type into the modeller's relational DataType by matching on its
 * concrete kind. String and binary keep their Length, float, double and decimal all become a plain
 * NumericDataType, integer and long both become IntegerDataType, and a GUID maps to the shared
 * StringDataType.Guid value.
 */
using System;
using ObmeDor.Core.Relational;
using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.Core.Source
{
    public static class DataTypeExtensions
    {
        public static DataType ToModellerDataType(this ISourceDataType sourceDataType)
        {
            return sourceDataType.Match(
                stringDataType => new StringDataType(stringDataType.Length),
                dateTimeDataType =>
                    dateTimeDataType.TimeZoneId == null ? new DateTimeDataType() : new DateTimeDataType(dateTimeDataType.TimeZoneId),
                dateDataType => new DateDataType(),
                binaryDataType => new BinaryDataType(binaryDataType.Length),
                booleanDataType => new BooleanDataType(),
                guidDataType => StringDataType.Guid,
                floatDataType => new NumericDataType(),
                doubleDataType => new NumericDataType(),
                decimalDataType => new NumericDataType(),
                integerDataType => new IntegerDataType(),
                longDataType => (DataType) new IntegerDataType()
            );
        }
    }
}
