/*
 * Maps a CLR type to a data type by its TypeCode, so only primitive codes, DateTime and String are
 * accepted.
 */
using System;

namespace ObmeDor.SqlGraph.DataTypes
{
  public static class SystemDataTypes
  {
    public static DataType GetDataType(this Type type)
    {
      // An enum reports its underlying integral type code, so enums land in the integer branch.
      var systemType = Type.GetTypeCode(type);

      switch (systemType)
      {
        case TypeCode.Boolean:
          return new BooleanDataType();

        case TypeCode.Char:
          // A char maps to a one-character string.
          return new StringDataType(1);

        case TypeCode.SByte:
        case TypeCode.Byte:
        case TypeCode.Int16:
        case TypeCode.UInt16:
        case TypeCode.Int32:
        case TypeCode.UInt32:
        case TypeCode.Int64:
        case TypeCode.UInt64:
          return new IntegerDataType();

        case TypeCode.Single:
        case TypeCode.Double:
        case TypeCode.Decimal:
          return new NumericDataType();

        case TypeCode.DateTime:
          return new DateTimeDataType();

        case TypeCode.String:
          // The shared Default instance is returned, whereas the other branches build new
          // instances.
          return StringDataType.Default;

        default:
          // Object-coded types, including nullable value types, arrays and DBNull, fall through to
          // this exception.
          throw new InvalidOperationException("The given type '" + type.Name + "' is not a primitive system type");
      }
    }
  }
}
