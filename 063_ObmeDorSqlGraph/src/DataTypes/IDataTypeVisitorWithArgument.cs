namespace ObmeDor.SqlGraph.DataTypes
{
  /// <summary>
  /// Visitor that passes one extra argument of type TIn to each overload, one per concrete data
  /// type.
  /// </summary>
  public interface IDataTypeVisitorWithArgument<in TIn, out TOut>
  {
    TOut Visit(IntegerDataType dataType, TIn value);

    TOut Visit(StringDataType dataType, TIn value);

    TOut Visit(DateTimeDataType dataType, TIn value);

    // ReSharper disable once UnusedMemberInSuper.Global
    TOut Visit(NumericDataType dataType, TIn value);

    // ReSharper disable once UnusedMemberInSuper.Global
    TOut Visit(BinaryDataType dataType, TIn value);

    TOut Visit(BooleanDataType dataType, TIn value);

    // ReSharper disable once UnusedMemberInSuper.Global
    TOut Visit(DateDataType dataType, TIn value);
  }
}
