/*
 * Describes a value type by its type name, length and time zone id.
 */
namespace Pelvazo.DataSourceProcess.Host.Api.Dto
{
    public class DataType
    {
        public DataTypeName TypeName { get; set; }
        public int Length { get; set; }
        public string TimeZoneId { get; set; }
    }
}
