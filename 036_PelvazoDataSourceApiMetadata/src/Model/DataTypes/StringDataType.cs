/*
 * String data type with a length. There are two shared instances: Max, whose length is
 * int.MaxValue, and Default, whose length is 450. Accept passes itself to the visitor.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model.DataTypes;

public sealed class StringDataType : IDataType
{
    public static readonly StringDataType Max = new StringDataType(int.MaxValue);
    public static readonly StringDataType Default = new StringDataType(450);

    public StringDataType(int length)
    {
        Length = length;
    }

    public int Length { get; }

    public T Accept<T>(ISourceDataTypeVisitor<T> visitor)
    {
        return visitor.Visit(this);
    }
}
