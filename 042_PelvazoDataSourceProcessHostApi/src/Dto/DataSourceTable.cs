/*
 * Holds a table identifier alongside a company-qualified table identifier.
 */
namespace Pelvazo.DataSourceProcess.Host.Api.Dto
{
    public class DataSourceTable
    {
        public TableId TableId { get; set; }
        public CompanyTableId CompanyTableId { get; set; }
    }
}
