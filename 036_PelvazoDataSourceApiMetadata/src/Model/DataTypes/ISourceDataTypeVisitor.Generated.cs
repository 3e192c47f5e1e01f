/*
 * A visitor that returns T with one Visit overload for each of eight concrete data types. Because
 * T is covariant, a visitor producing a derived result type can be used where a base result type
 * is expected.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model.DataTypes
{
    public partial interface ISourceDataTypeVisitor<out T>
    {
        T Visit(StringDataType dataType);
        T Visit(DateTimeDataType dataType);
        T Visit(DateDataType dataType);
        T Visit(BinaryDataType dataType);
        T Visit(BooleanDataType dataType);
        T Visit(DecimalDataType dataType);
        T Visit(IntegerDataType dataType);
        T Visit(LongDataType dataType);
    }
}
