#nullable enable
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.Relational;

/// <summary>
/// A column's data type in the model: one record per kind (integer, string, date-time, numeric,
/// binary, boolean, date, picklist). Written from its callers: Match takes one function per kind in
/// that order; FriendlyName is the name shown to the user.
/// </summary>
public abstract record DataType
{
	public abstract string FriendlyName { get; }

	[Pure]
	public T Match<T>(
		[InstantHandle] Func<IntegerDataType, T> integerDataType,
		[InstantHandle] Func<StringDataType, T> stringDataType,
		[InstantHandle] Func<DateTimeDataType, T> dateTimeDataType,
		[InstantHandle] Func<NumericDataType, T> numericDataType,
		[InstantHandle] Func<BinaryDataType, T> binaryDataType,
		[InstantHandle] Func<BooleanDataType, T> booleanDataType,
		[InstantHandle] Func<DateDataType, T> dateDataType,
		[InstantHandle] Func<PicklistDataType, T> picklistDataType) => this switch
	{
		IntegerDataType i => integerDataType(i),
		StringDataType s => stringDataType(s),
		DateTimeDataType dt => dateTimeDataType(dt),
		NumericDataType n => numericDataType(n),
		BinaryDataType b => binaryDataType(b),
		BooleanDataType b => booleanDataType(b),
		DateDataType d => dateDataType(d),
		PicklistDataType p => picklistDataType(p),
		_ => throw new ArgumentOutOfRangeException(nameof(DataType), GetType().Name)
	};

	/// <summary>
	/// Same kind, whatever the length, time zone or picklist.
	/// </summary>
	public bool TypeEquals(DataType? other) => other is not null && GetType() == other.GetType();
}
