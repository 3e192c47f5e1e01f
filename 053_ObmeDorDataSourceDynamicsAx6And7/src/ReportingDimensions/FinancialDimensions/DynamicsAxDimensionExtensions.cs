/*
 * Tells whether a dimension reads its data from the shared financial tag table by comparing its
 * ViewName with that table's name, ignoring case.
 */
using System;
using Pelvazo.DataSource.DynamicsAx.Api;
using VirtualTables = Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions
{
    public static class DynamicsAxDimensionExtensions
    {
        public static bool IsFromFinancialTag(this IDynamicsAxDimension dimension)
        {
            return dimension.ViewName.Equals(VirtualTables.DynamicsAxDimensionFinancialTagTable.TableName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
