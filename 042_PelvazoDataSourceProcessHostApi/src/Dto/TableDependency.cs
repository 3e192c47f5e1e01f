/*
 * Pairs a data source table with a sequence of source columns.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSourceProcess.Host.Api.Dto
{
    public class TableDependency
    {
        public IEnumerable<SourceColumn> SourceColumns { get; set; }
        public DataSourceTable DataSourceTable { get; set; }
    }
}
