/*
 * Converts data types between the modeller and the SQL graph, in both directions, through an
 * exhaustive Match with one lambda per kind. Only string and binary lengths and the date-time zone
 * id are carried over.
 */
namespace ObmeDor.SqlGraph.DataTypes;

/// <summary>
/// Converts between the modeller's column data types and the data types of the SQL graph; lengths and
/// time zones carry over.
/// </summary>
public static class SqlDataTypeConversions
{
    /// <summary>
    /// Numeric becomes SqlDecimalDataType. A string of length 450 stays 450, and a null TimeZoneId
    /// stays null.
    /// </summary>
    public static SqlDataType ToSqlDataType(this DataType dataType) => dataType.Match<SqlDataType>(
        integerDataType => new SqlIntegerDataType(),
        stringDataType => new SqlStringDataType(stringDataType.Length),
        dateTimeDataType => new SqlDateTimeDataType(dateTimeDataType.TimeZoneId),
        numericDataType => new SqlDecimalDataType(),
        binaryDataType => new SqlBinaryDataType(binaryDataType.Length),
        booleanDataType => new SqlBooleanDataType(),
        dateDataType => new SqlDateDataType());

    /// <summary>
    /// Mirrors ToSqlDataType lambda for lambda, so the order of the arguments must keep matching
    /// the order of the kinds.
    /// </summary>
    public static DataType ToModellerType(this SqlDataType dataType) => dataType.Match<DataType>(
        integerDataType => new IntegerDataType(),
        stringDataType => new StringDataType(stringDataType.Length),
        dateTimeDataType => new DateTimeDataType(dateTimeDataType.TimeZoneId),
        numericDataType => new NumericDataType(),
        binaryDataType => new BinaryDataType(binaryDataType.Length),
        booleanDataType => new BooleanDataType(),
        dateDataType => new DateDataType());
}
