/*
 * Identifies a table by a schema string and a table string.
 */
namespace Pelvazo.DataSourceProcess.Host.Api.Dto
{
    public class TableId
    {
        public string Schema { get; set; }
        public string Table { get; set; }
    }
}
