/*
 * Plain and company-qualified table ids, kept as two separate sequences.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class DataSourceTables
    {
        public System.Collections.Generic.IEnumerable<TableId> TableIds { get; set; }
        public System.Collections.Generic.IEnumerable<CompanyTableId> CompanyTableIds { get; set; }
    }
}
