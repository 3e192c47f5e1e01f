/*
 * A TableId qualified by the company string it belongs to.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class CompanyTableId
    {
        public TableId TableId { get; set; }
        public string Company { get; set; }
    }
}
