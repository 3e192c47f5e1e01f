/*
 * Long data type with no settings; Accept passes itself to the visitor.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model.DataTypes;

public sealed class LongDataType : IDataType
{
    public T Accept<T>(ISourceDataTypeVisitor<T> visitor)
    {
        return visitor.Visit(this);
    }
}
