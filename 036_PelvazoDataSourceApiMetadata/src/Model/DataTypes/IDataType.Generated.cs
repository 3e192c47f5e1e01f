/*
 * Lets any data type hand itself to a typed visitor and return that visitor's result.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model.DataTypes
{
    public partial interface IDataType
    {
        T Accept<T>(ISourceDataTypeVisitor<T> visitor);
    }
}
