/*
 * Two contracts: one deploys a list of reporting calculations to the cube, the other builds sync
 * jobs.
 */
using System.Collections.Generic;
using ObmeDor.Core.Cube;
using Pelvazo.Query;

namespace ObmeDor.UI.ModelServers.DeployToCube
{
    public interface ICanDeployReportingCalculations
    {
        /// <summary>
        /// Omitting scriptId passes null.
        /// </summary>
        void DeployCalculationsToCube(IReadOnlyList<OlapResource> reportingCalculations, string scriptId = null);
    }

    public interface ITabularSyncReportingCalculationsJobFactory
    {
        ISyncReportingCalculationsJob Create();
    }
}
