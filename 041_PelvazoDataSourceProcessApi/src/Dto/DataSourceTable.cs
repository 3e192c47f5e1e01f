/*
 * Holds a plain TableId and a company-qualified id for one table.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class DataSourceTable
    {
        public TableId TableId { get; set; }
        public CompanyTableId CompanyTableId { get; set; }
    }
}
