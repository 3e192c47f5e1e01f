/*
 * Column type: a DataTypeName plus optional length and time zone id.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class DataType
    {
        public DataTypeName TypeName { get; set; }
        public int? Length { get; set; }
        public string TimeZoneId { get; set; }
    }
}
