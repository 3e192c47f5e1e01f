/*
 * Pairs a schema-and-table identifier with a company string.
 */
namespace Pelvazo.DataSourceProcess.Host.Api.Dto
{
    public class CompanyTableId
    {
        public TableId TableId { get; set; }
        public string Company { get; set; }
    }
}
