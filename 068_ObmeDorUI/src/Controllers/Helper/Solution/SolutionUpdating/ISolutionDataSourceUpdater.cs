/*
 * Synchronously updates a solution's data sources from a sequence of data source resource
 * properties.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution.SolutionUpdating
{
    public interface ISolutionDataSourceUpdater
    {
        void UpdateDataSources(SolutionResource solution, IEnumerable<ResourceProperties> dataSourceProperties);
    }
}
