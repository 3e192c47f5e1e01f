/*
 * Decides whether the data source's schema must be refreshed before financial dimensions are
 * built. A refresh is needed only when a view-backed dimension's per-dimension view table is
 * missing from the source tables.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.DataSource.DynamicsAx.Api;
using VirtualTables = Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions
{
    public class ShouldRefreshDataSourceSchemaJudge
    {
        public bool ShouldRefreshSchema(IConfiguredDataSource dataSource, IEnumerable<IDynamicsAxDimension> dimensions)
        {
            // Any stops at the first dimension that needs a refresh, and an empty sequence yields
            // false. Tag-backed dimensions never trigger a refresh, because they read the shared
            // tag table.
            return dimensions.Any(d => DimensionNeedsSourceTableNotCurrentlyInSourceTables(dataSource, d));
        }

        private static bool DimensionNeedsSourceTableNotCurrentlyInSourceTables(IConfiguredDataSource dataSource, IDynamicsAxDimension dimension)
        {
            return !dimension.IsFromFinancialTag() &&
                   !dataSource.SourceTables.ContainsTable(VirtualTables.DynamicsAxDimensionFromViewDimensionTable.TableId(dimension.Name));
        }
    }
}
