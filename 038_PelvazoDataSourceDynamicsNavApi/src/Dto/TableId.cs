/*
 * Mutable pair of schema and table name that identifies one table.
 */
namespace Pelvazo.DataSource.DynamicsNav.Api.Dto
{
    public class TableId
    {
        public string Schema { get; set; }
        public string Table { get; set; }
    }
}
