/*
 * Builds a DataSourceSummary for a solution from one data source's resource properties.
 */
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution.SolutionUpdating
{
    public interface ISolutionDataSourceSummaryBuilder
    {
        DataSourceSummary BuildSummary(SolutionResource solution, ResourceProperties dataSourceProperties);
    }
}
