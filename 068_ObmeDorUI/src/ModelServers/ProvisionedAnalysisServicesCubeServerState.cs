/*
 * Holds a provisioned Analysis Services cube server's editable options (query options, server
 * details and processing options) plus the last connection result. It stores no credentials, since
 * those come from the organization's provisioned setting, so CleanSensitiveInfo has nothing to
 * clear.
 */
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.Actions;

namespace ObmeDor.UI.ModelServers;

internal class ProvisionedAnalysisServicesCubeServerState : IProvisionedAnalysisServicesCubeServerState
{
    public ProvisionedAnalysisServicesCubeServerState(
        ProvisionedAnalysisServicesQueryOptions options, 
        AnalysisServicesServerDetails serverDetails,
        AnalysisServicesProcessingOptions processingOptions)
    {
        QueryOptions = options;
        ServerDetails = serverDetails;
        ProcessingOptions = processingOptions;
    }

    /// <summary>
    /// A new state gets empty server details and processing options; only the query timeout is
    /// taken from the setting.
    /// </summary>
    public ProvisionedAnalysisServicesCubeServerState(DefaultQueryTimeoutSeconds defaultQueryTimeout) 
        : this(new ProvisionedAnalysisServicesQueryOptions(defaultQueryTimeout), 
            new AnalysisServicesServerDetails(), new AnalysisServicesProcessingOptions())
    {
    }

    public void CleanSensitiveInfo()
    {
        //Non-Issue
    }

    public ActionResult LastKnownConnectionStatus { get; set; }
    public ProvisionedAnalysisServicesQueryOptions QueryOptions { get; }
    public AnalysisServicesServerDetails ServerDetails { get; }
    public AnalysisServicesProcessingOptions ProcessingOptions { get; }
    
    public StorageEngine StorageEngine => ServerDetails.StorageEngine;
}
