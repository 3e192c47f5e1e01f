/*
 * Binary data type with a length limit. Max is one shared instance whose length is int.MaxValue.
 * Accept passes itself to the visitor.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model.DataTypes;

public sealed class BinaryDataType : IDataType
{
    public static readonly BinaryDataType Max = new BinaryDataType(int.MaxValue);

    public BinaryDataType(int length)
    {
        Length = length;
    }

    public int Length { get; }

    public T Accept<T>(ISourceDataTypeVisitor<T> visitor)
    {
        return visitor.Visit(this);
    }
}
