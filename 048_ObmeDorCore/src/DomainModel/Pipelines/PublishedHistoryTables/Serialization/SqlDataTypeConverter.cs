/*
 * Converts SQL data types between the domain model and the serialization model in both directions,
 * one case per primitive type. Only strings and binaries carry a length, and only date-times carry
 * a time zone id; the other cases carry just the primitive type. For example, a string type of
 * length 50 becomes an SDataType with PrimitiveType String and Length 50, and converts back to a
 * string type of length 50.
 */
using System;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization;

internal class SqlDataTypeConverter : ISerializationConverter<SqlDataType, SDataType>
{
    /// <summary>
    /// Match takes one handler for each of the seven domain data type cases, so each domain type
    /// maps to exactly one serialized primitive type.
    /// </summary>
    public SDataType ToSerializationModel(SqlDataType domain) => domain.Match(
        integer => new SDataType
            { PrimitiveType = SPrimitiveType.Integer },
        @string => new SDataType
        {
            PrimitiveType = SPrimitiveType.String,
            Length = @string.Length,
        },
        dateTime => new SDataType
        {
            PrimitiveType = SPrimitiveType.DateTime,
            TimeZoneId = dateTime.TimeZoneId,
        },
        numeric => new SDataType
            { PrimitiveType = SPrimitiveType.Numeric },
        binary => new SDataType
        {
            PrimitiveType = SPrimitiveType.Binary,
            Length = binary.Length,
        },
        boolean => new SDataType
            { PrimitiveType = SPrimitiveType.Boolean },
        date => new SDataType
            { PrimitiveType = SPrimitiveType.Date }
    );

    public SqlDataType ToDomainModel(SDataType serialization)
    {
        // Numeric maps back to the decimal data type, mirroring how the numeric case is written
        // out above. A PrimitiveType value outside the seven listed cases throws
        // ArgumentOutOfRangeException instead of producing a type.
        SqlDataType sqlDataType = serialization.PrimitiveType switch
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

        return sqlDataType;
    }
}
