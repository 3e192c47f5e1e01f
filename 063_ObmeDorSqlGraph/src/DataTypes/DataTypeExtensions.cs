/*
 * Dispatches a DataType to one handler per concrete kind by testing its runtime type. Both Accept
 * overloads route visitor calls through Match, so Match is the single place that decides which
 * Visit runs. A kind with no case in Match fails the same way from every entry point.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.SqlGraph.DataTypes
{
  public static class DataTypeExtensions
  {
    [Pure]
    public static T Match<T>(this DataType dataType, [InstantHandle] Func<IntegerDataType, T> integerDataType,
      [InstantHandle] Func<StringDataType, T> stringDataType, [InstantHandle] Func<DateTimeDataType, T> dateTimeDataType,
      [InstantHandle] Func<NumericDataType, T> numericDataType, [InstantHandle] Func<BinaryDataType, T> binaryDataType,
      [InstantHandle] Func<BooleanDataType, T> booleanDataType, [InstantHandle] Func<DateDataType, T> dateDataType)
    {
      // A null dataType matches no type pattern and reaches the default branch. So does any
      // DataType subclass not listed here, including another VariableLengthDataType subclass.
      switch (dataType)
      {
        case IntegerDataType typ:
          return integerDataType(typ);
        case StringDataType typ:
          return stringDataType(typ);
        case DateTimeDataType typ:
          return dateTimeDataType(typ);
        case NumericDataType typ:
          return numericDataType(typ);
        case BinaryDataType typ:
          return binaryDataType(typ);
        case BooleanDataType typ:
          return booleanDataType(typ);
        case DateDataType typ:
          return dateDataType(typ);
        default:
          // Adding a new DataType kind needs a new case here and a new parameter, or this
          // exception is thrown for it.
          throw new ArgumentOutOfRangeException(nameof(dataType));
      }
    }

    public static T Accept<T>(this DataType dataType, IDataTypeVisitor<T> visitor)
    {
      // Each method group binds to the Visit overload whose parameter type matches that handler's
      // delegate, so overload resolution picks the right Visit for each of the seven kinds.
      return Match(dataType, visitor.Visit, visitor.Visit, visitor.Visit,
        visitor.Visit, visitor.Visit, visitor.Visit, visitor.Visit);
    }

    public static TOut Accept<TIn, TOut>(this DataType dataType, IDataTypeVisitorWithArgument<TIn, TOut> visitor, TIn value)
    {
      // The lambdas capture value so the same argument reaches whichever Visit overload the
      // runtime type selects.
      return Match(dataType, x => visitor.Visit(x, value), x => visitor.Visit(x, value),
        x => visitor.Visit(x, value), x => visitor.Visit(x, value), x => visitor.Visit(x, value),
        x => visitor.Visit(x, value), x => visitor.Visit(x, value));
    }
  }
}
