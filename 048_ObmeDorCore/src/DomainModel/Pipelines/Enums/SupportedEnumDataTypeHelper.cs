/*
 * Routes a DataType to one of the caller's callbacks, depending on whether it may serve as an enum
 * value or as an enum caption. Both methods pass eight handlers to DataType.Match, and every
 * handler after the second calls unsupportedType.
 */
using System;

using Autofac.AttributeExtensions;

using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Enums;

/// <summary>
/// A helper class for matching supported enum data types
/// </summary>
[SingleInstance]
// ReSharper disable once UnusedType.Global - Autofac
public class SupportedEnumDataTypeHelper : ISupportedEnumDataTypeHelper
{
	/// <inheritdoc />
	public T MatchSupportedEnumValueTypes<T>(
		DataType dataType,
		Func<IntegerDataType, T> integerType,
		Func<StringDataType, T> stringType,
		Func<T> unsupportedType)
	{
		// Values accept integer and string types. The first handler receives an IntegerDataType
		// and the second a StringDataType.
		return dataType.Match(
			integerDataType => integerType(integerDataType),
			stringDataType => stringType(stringDataType),
			_ => unsupportedType(),
			_ => unsupportedType(),
			_ => unsupportedType(),
			_ => unsupportedType(),
			_ => unsupportedType(),
			_ => unsupportedType());
	}

	/// <inheritdoc />
	public T MatchSupportedEnumCaptionTypes<T>(
		DataType dataType,
		Func<StringDataType, T> stringType,
		Func<T> unsupportedType)
	{
		// Captions accept only strings, so the integer handler also falls through to
		// unsupportedType.
		return dataType.Match(
			_ => unsupportedType(),
			stringDataType => stringType(stringDataType),
			_ => unsupportedType(),
			_ => unsupportedType(),
			_ => unsupportedType(),
			_ => unsupportedType(),
			_ => unsupportedType(),
			_ => unsupportedType());
	}
}
