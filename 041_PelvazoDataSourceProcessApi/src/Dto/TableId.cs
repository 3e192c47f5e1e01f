/*
 * Identifies a table by schema name and table name.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class TableId
    {
        public string Schema { get; set; }
        public string Table { get; set; }
    }
}
