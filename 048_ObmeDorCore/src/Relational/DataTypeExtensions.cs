#nullable enable
using System;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.Relational;

/// <summary>
/// Conversions between the model's data types and the SQL graph's, and the compatibility checks the
/// transforms make on them (written from their callers). A picklist is stored as its kind: string
/// picklists as the default string, integer picklists as integers.
/// </summary>
public static class DataTypeExtensions
{
	public static SqlDataType ToSqlDataType(this DataType dataType) => dataType.Match<SqlDataType>(
		integerDataType => new SqlIntegerDataType(),
		stringDataType => new SqlStringDataType(stringDataType.Length),
		dateTimeDataType => new SqlDateTimeDataType(dateTimeDataType.TimeZoneId),
		numericDataType => new SqlDecimalDataType(),
		binaryDataType => new SqlBinaryDataType(binaryDataType.Length),
		booleanDataType => new SqlBooleanDataType(),
		dateDataType => new SqlDateDataType(),
		picklistDataType => picklistDataType.MatchKind<SqlDataType>(() => SqlStringDataType.Default, () => new SqlIntegerDataType()));

	public static DataType ToModellerType(this SqlDataType dataType) => dataType.Match<DataType>(
		integerDataType => new IntegerDataType(),
		stringDataType => new StringDataType(stringDataType.Length),
		dateTimeDataType => new DateTimeDataType(dateTimeDataType.TimeZoneId),
		numericDataType => new NumericDataType(),
		binaryDataType => new BinaryDataType(binaryDataType.Length),
		booleanDataType => new BooleanDataType(),
		dateDataType => new DateDataType());

	/// <summary>
	/// The values of this type fit the other type: their common type is the other type (any two
	/// date-times count, whatever their zones).
	/// </summary>
	public static bool IsAssignableTo(this DataType dataType, DataType other) =>
		dataType == other || dataType.ToSqlDataType().IsAssignableTo(other.ToSqlDataType());

	/// <summary>
	/// The narrowest type both types convert to; equal types give themselves (so a picklist stays a
	/// picklist). Throws IncompatibleDataTypeConversionException when there is none.
	/// </summary>
	public static DataType GetCommonDataType(this DataType dataType, DataType other) =>
		dataType == other ? dataType : dataType.ToSqlDataType().GetCommonDataType(other.ToSqlDataType()).ToModellerType();

	/// <summary>
	/// SQL Server converts the value to the target without loss and without an explicit cast: the same
	/// kind with room for it (length at least as long, same time zone), or an integer into a numeric.
	/// </summary>
	public static bool CanImplicitCastSafelyTo(this DataType dataType, DataType target)
	{
		var source = dataType.ToSqlDataType();
		var sqlTarget = target.ToSqlDataType();
		return (source, sqlTarget) switch
		{
			(SqlStringDataType s, SqlStringDataType t) => s.Length <= t.Length,
			(SqlBinaryDataType s, SqlBinaryDataType t) => s.Length <= t.Length,
			(SqlDateTimeDataType s, SqlDateTimeDataType t) => s.TimeZoneId == t.TimeZoneId,
			(SqlIntegerDataType, SqlDecimalDataType) => true,
			_ => source == sqlTarget
		};
	}

	/// <summary>
	/// Values of the two types compare in SQL without a cast: the same kind (lengths aside), and
	/// date-times of the same zone.
	/// </summary>
	public static bool CanBeComparedSafely(this DataType dataType, DataType other)
	{
		var left = dataType.ToSqlDataType();
		var right = other.ToSqlDataType();
		return left is SqlDateTimeDataType l && right is SqlDateTimeDataType r
			? l.TimeZoneId == r.TimeZoneId
			: left.GetType() == right.GetType();
	}
}
