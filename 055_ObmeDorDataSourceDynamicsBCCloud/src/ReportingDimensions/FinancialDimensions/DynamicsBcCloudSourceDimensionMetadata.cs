using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// What a BC Cloud data source stores with its known source dimensions: the tables linked to
    /// the dimension set entries.
    /// </summary>
    public record DynamicsBcCloudSourceDimensionMetadata(string[] LinkedTables)
    {
        public IReadOnlyList<TableLink> Unpack()
            => LinkedTables.Select(m => new TableLink(new TableName(m))).ToArray();
    }
}
