/*
 * The eleven type names a DataType can carry.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public enum DataTypeName { Binary, Boolean, Date, DateTime, Integer, Long, String, Float, Double, Decimal, Guid }
}
