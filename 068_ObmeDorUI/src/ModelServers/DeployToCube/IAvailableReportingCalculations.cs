/*
 * Returns reporting calculations as OlapResource sequences, split into sub-resource and
 * history-pipeline groups.
 */
using System.Collections.Generic;
using Pelvazo.Query;

namespace ObmeDor.UI.ModelServers.DeployToCube
{
    public interface IAvailableReportingCalculations
    {
        IEnumerable<OlapResource> GetSubResourceCalculations();
        IEnumerable<OlapResource> GetHistoryPipelineCalculations();
    }
}
