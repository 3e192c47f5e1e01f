using System;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Enums;

/// <summary>
/// Tells which data types an enum pipeline's value and caption columns may have: values integers or
/// strings, captions strings only.
/// </summary>
public interface ISupportedEnumDataTypeHelper
{
	T MatchSupportedEnumValueTypes<T>(
		DataType dataType,
		Func<IntegerDataType, T> integerType,
		Func<StringDataType, T> stringType,
		Func<T> unsupportedType);

	T MatchSupportedEnumCaptionTypes<T>(
		DataType dataType,
		Func<StringDataType, T> stringType,
		Func<T> unsupportedType);
}
