namespace ObmeDor.SqlGraph.DataTypes
{
  /// <summary>
  /// One overload per concrete data type; see <see cref="DataTypeExtensions.Accept{T}"/>.
  /// </summary>
  public interface IDataTypeVisitor<out T>
  {
    T Visit(IntegerDataType dataType);

    T Visit(StringDataType dataType);

    T Visit(DateTimeDataType dataType);

    T Visit(NumericDataType dataType);

    T Visit(BinaryDataType dataType);

    T Visit(BooleanDataType dataType);

    T Visit(DateDataType dataType);
  }
}
