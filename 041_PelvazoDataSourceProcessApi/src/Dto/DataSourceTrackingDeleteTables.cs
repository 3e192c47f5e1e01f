/*
 * Plain and company tables with their delete-tracking timestamp type; both sequences are nullable,
 * so readers must handle null.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class DataSourceTrackingDeleteTables
    {
        public IEnumerable<DeleteTrackingTable>? DeleteTrackingTables { get; set; }
        public IEnumerable<DeleteTrackingCompanyTable>? DeleteTrackingCompanyTable { get; set; }
    }
}
