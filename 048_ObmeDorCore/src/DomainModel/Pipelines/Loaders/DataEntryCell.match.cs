/*
 * Routes a data entry cell to one of seven handlers chosen by its runtime type, so callers must
 * supply a handler for every cell kind.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Implementation of Match assistance methods for <see cref="DataEntryCell"/>.
/// </summary>
public static class DataEntryCellExtensions
{
	public static T Match<T>(this DataEntryCell cell,
		Func<StringCell, T> stringCell,
		Func<DateCell, T> dateCell,
		Func<IntegerCell, T> integerCell,
		Func<NumericCell, T> numericCell,
		Func<BooleanCell, T> booleanCell,
		Func<IncompatibleCell, T> incompatibleCell,
		Func<EmptyCell, T> emptyCell)
	{
		// Type patterns are tried in order, and a null cell or an unlisted subtype reaches the
		// last arm and throws ArgumentOutOfRangeException.
		return cell switch
		{
			StringCell string_ => stringCell(string_),
			DateCell date => dateCell(date),
			IntegerCell integer => integerCell(integer),
			NumericCell numeric => numericCell(numeric),
			BooleanCell boolean => booleanCell(boolean),
			IncompatibleCell incompatible => incompatibleCell(incompatible),
			EmptyCell empty => emptyCell(empty),
			_ => throw new ArgumentOutOfRangeException()
		};
	}
}
