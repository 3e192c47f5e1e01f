/*
 * Maps SQL data types to the flat SDataType record used in serialized history table snapshots, and
 * back again, keyed on the primitive type. Both directions cover the same seven kinds, so a value
 * written by ToSerializationModel reads back as the same kind of SqlDataType.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;

[SingleInstance(typeof(IDataTypeConverter))]
internal class DataTypeConverter : IDataTypeConverter
{
    public SDataType ToSerializationModel(SqlDataType domain)
    {
        // Fields a kind does not use get neutral values: Length is 0 except for string and binary,
        // and TimeZoneId is null except for datetime. For example, a string of length 50 becomes
        // PrimitiveType String, Length 50, TimeZoneId null.
        return domain.Match(
            integerDataType => new SDataType
            {
                PrimitiveType = SPrimitiveType.Integer,
                Length = 0,
                TimeZoneId = null
            },
            stringDataType => new SDataType
            {
                PrimitiveType = SPrimitiveType.String,
                Length = stringDataType.Length,
                TimeZoneId = null
            },
            dateTimeDataType => new SDataType
            {
                PrimitiveType = SPrimitiveType.DateTime,
                Length = 0,
                TimeZoneId = dateTimeDataType.TimeZoneId
            },
            numericDataType => new SDataType
            {
                PrimitiveType = SPrimitiveType.Numeric,
                Length = 0,
                TimeZoneId = null
            },
            binaryDataType => new SDataType
            {
                PrimitiveType = SPrimitiveType.Binary,
                Length = binaryDataType.Length,
                TimeZoneId = null
            },
            booleanDataType => new SDataType
            {
                PrimitiveType = SPrimitiveType.Boolean,
                Length = 0,
                TimeZoneId = null
            },
            dateDataType => new SDataType
            {
                PrimitiveType = SPrimitiveType.Date,
                Length = 0,
                TimeZoneId = null
            }
        );
    }

    public SqlDataType ToDomainModel(SDataType serialization)
    {
        // Numeric reads back as a SqlDecimalDataType with no further settings, because SDataType
        // holds nothing beyond kind, length and time zone. Unknown enum values throw
        // ArgumentOutOfRangeException.
        return serialization.PrimitiveType switch
        {
            SPrimitiveType.Boolean => new SqlBooleanDataType(),
            SPrimitiveType.Integer => new SqlIntegerDataType(),
            SPrimitiveType.Numeric => new SqlDecimalDataType(),
            SPrimitiveType.String => new SqlStringDataType(serialization.Length),
            SPrimitiveType.Date => new SqlDateDataType(),
            SPrimitiveType.DateTime => new SqlDateTimeDataType(serialization.TimeZoneId),
            SPrimitiveType.Binary => new SqlBinaryDataType(serialization.Length),
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}
