/*
 * Lists the eleven type names a DataType can carry, from Binary to Guid.
 */
namespace Pelvazo.DataSourceProcess.Host.Api.Dto
{
    public enum DataTypeName
    {
        Binary,
        Boolean,
        Date,
        DateTime,
        Integer,
        Long,
        String,
        Float,
        Double,
        Decimal,
        Guid
    }
}
