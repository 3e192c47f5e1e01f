/*
 * Holds the persisted state of an Azure Analysis Services cube server: its connection info, plus
 * the result and settings summary of the last connection test. The configured cube server reads
 * and writes that state through these properties. The short constructor starts with default query
 * options, server details and connection state, and with no test recorded.
 */
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.Actions;

namespace ObmeDor.UI.ModelServers;

public partial class AzureAnalysisServicesCubeServerState :
    IAzureAnalysisServicesCubeServerState
{
    /// <summary>
    /// Connection info, the summary it was last tested with, then the last test result (the
    /// converter's order).
    /// </summary>
    public AzureAnalysisServicesCubeServerState(AzureAnalysisServicesServerConnectionInfo connectionInfo,
        AnalysisServicesServerConnectionInfoSettingSummary? lastCubeTestConnectionSettingSummary, ActionResult? lastKnownConnectionStatus)
    {
        ConnectionInfo = connectionInfo;
        LastCubeTestConnectionSettingSummary = lastCubeTestConnectionSettingSummary;
        LastKnownConnectionStatus = lastKnownConnectionStatus;
    }

    public AzureAnalysisServicesCubeServerState(DefaultQueryTimeoutSeconds defaultQueryTimeout) : this(
        new AzureAnalysisServicesServerConnectionInfo(new AnalysisServicesQueryOptions(defaultQueryTimeout),
            new AnalysisServicesServerDetails(),
            new AzureAnalysisServicesServerConnectionInfoState()), null, null)
    {
    }

    public void CleanSensitiveInfo()
    {
    }

    public ActionResult? LastKnownConnectionStatus { get; set; }
    public AnalysisServicesServerConnectionInfoSettingSummary? LastCubeTestConnectionSettingSummary { get; set; }
    public AzureAnalysisServicesServerConnectionInfo ConnectionInfo { get; set; }

    /// <summary>
    /// Always Tabular, because the Azure connection info's StorageEngine getter returns Tabular and
    /// ignores sets.
    /// </summary>
    public StorageEngine StorageEngine => ConnectionInfo.StorageEngine;
}
